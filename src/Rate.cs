/*
 * Stores itself as instance in Awake, and when RateStar is called opens the game's store listing
 * through Application.OpenURL.
 */
using UnityEngine;

public class Rate : MonoBehaviour
{
    public static Rate instance { get; private set; }
    void Awake()
    {
        instance = this;
    }
    public void RateStar()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.zenbetix.linktrack");
    }
}
