// Stand-in for the device's side of a fullscreen ad: the screen an ad SDK opens over the game, where
// its rewarded video plays for VideoSeconds of real time before the SDK reports how it ended. Its
// CloseAd button lets the user close it sooner, and the SDK then reports a video not played to its end.
using System;
using UnityEngine;
using UnityEngine.UI;

class FullscreenAd : MonoBehaviour
{
    public const float VideoSeconds = 15;

    float end;
    bool closed;
    Action<bool> ended;

    /// <summary>Opens the ad now; ended runs with true on the frame its video has played to its end, with false on the frame after CloseAd.</summary>
    public static void Play(string name, Action<bool> ended)
    {
        var ad = new GameObject(name).AddComponent<FullscreenAd>();
        ad.end = Time.unscaledTime + VideoSeconds;
        ad.ended = ended;
        Button close = new GameObject("CloseAd").AddComponent<Button>();
        close.transform.SetParent(ad.transform);
        close.onClick.AddListener(() => ad.closed = true);
    }

    void Update()
    {
        if (!closed && Time.unscaledTime < end) return;
        Destroy(gameObject);
        ended(!closed);
    }
}
