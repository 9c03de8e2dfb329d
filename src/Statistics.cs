/*
 * Starts a statistics tracker in Awake by calling methods on the current Android activity through
 * the Unity player class. It needs the Android player and an activity defining both called
 * methods.
 */
using UnityEngine;

public class Statistics : MonoBehaviour
{
    public static Statistics instance { get; private set; }
    void Awake()
    {
        instance = this;
        initStatTracker();
    }


    void initStatTracker()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        int retval = jo.Call<int>("baiduStatStart", "YOUR_STAT_APP_KEY");
        // testAdd is called with 1 and 1, and its result and the start call's result are only
        // logged.
        int res = jo.Call<int>("testAdd", 1, 1);
        Debug.LogFormat("--call java test sum {0},stat result {1}", res, retval);
    }
}
