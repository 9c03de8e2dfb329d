/*
 * Calls an Android plugin's static share method to open the system share action. Start looks up
 * the plugin class and the current Unity activity once. ShareToAndroid passes the title and text
 * with an empty subject, so it works only after Start has run.
 */
using UnityEngine;

public class GPShare : MonoBehaviour {

    private static AndroidJavaClass sharePluginClass;
    private static AndroidJavaClass unityPlayer;
    private static AndroidJavaObject currActivity;

    public static GPShare instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        sharePluginClass = new AndroidJavaClass("com.ari.tool.UnityAndroidTool");
        if (sharePluginClass == null)
        {
            Debug.Log("sharePluginClass is null");
        }
        else
        {
            Debug.Log("sharePluginClass is not null");
        }
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void ShareToAndroid(string title, string msgText)
    {
        CallShare(title, string.Empty, msgText);
    }

    public static void CallShare(string handline, string subject, string text)
    {
        sharePluginClass.CallStatic("share", handline, subject, text);
    }
}
