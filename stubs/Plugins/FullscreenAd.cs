// Stand-in for the device's side of a fullscreen ad: the screen an ad SDK opens over the game, where
// its rewarded video plays for VideoSeconds of real time before the SDK reports how it ended.
using System;
using UnityEngine;

class FullscreenAd : MonoBehaviour
{
    public const float VideoSeconds = 15;

    float end;
    Action ended;

    /// <summary>Opens the ad now; ended runs on the frame its video has played to its end.</summary>
    public static void Play(string name, Action ended)
    {
        var ad = new GameObject(name).AddComponent<FullscreenAd>();
        ad.end = Time.unscaledTime + VideoSeconds;
        ad.ended = ended;
    }

    void Update()
    {
        if (Time.unscaledTime < end) return;
        Destroy(gameObject);
        ended();
    }
}
