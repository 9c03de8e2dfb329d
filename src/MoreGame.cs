/*
 * A scene helper that stores itself as instance in Awake and offers button actions that open the
 * more-games page and show a bottom-aligned banner.
 */
using UnityEngine;

public class MoreGame : MonoBehaviour
{
    public static MoreGame instance { get; private set; }
    void Awake()
    {
        instance = this;
    }
    public void MoreGameLink()
    {
        Application.OpenURL("http://zenbetix.example");
    }
    public void ShowBanner()
    {
        AdsManager.instance().showADBanner(BannerAlign.BOTTOM_Y_0);
    }
}
