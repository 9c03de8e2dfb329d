using UnityEngine;

/// <summary>
/// A countdown that lives on a GameObject of its own. Destroying that object cancels it, which is how
/// the game stops a pending timer it finds by name.
/// </summary>
public class Timer : MonoBehaviour
{
    private float duration;
    private float elapsed;
    private CompleteEvent onComplete;
    private UpdateEvent onUpdate;
    private bool ignoreTimeScale;
    private bool repeat;
    private bool destroyWhenDone;
    private bool running;

    public static Timer createTimer(string name)
    {
        GameObject timerObject = new GameObject(name);
        return timerObject.AddComponent<Timer>();
    }

    /// <summary>
    /// Counts unscaled time when ignoreTimeScale, so it runs while timeScale is 0. onUpdate gets the
    /// progress from 0 to 1 each frame.
    /// </summary>
    public void startTiming(float seconds, CompleteEvent onComplete, UpdateEvent onUpdate, bool ignoreTimeScale, bool repeat, bool destroyWhenDone)
    {
        duration = seconds;
        elapsed = 0;
        this.onComplete = onComplete;
        this.onUpdate = onUpdate;
        this.ignoreTimeScale = ignoreTimeScale;
        this.repeat = repeat;
        this.destroyWhenDone = destroyWhenDone;
        running = true;
    }

    void Update()
    {
        if (!running) return;
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (onUpdate != null)
        {
            onUpdate(duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1);
        }
        if (elapsed < duration) return;

        if (repeat)
        {
            elapsed -= duration;
        }
        else
        {
            running = false;
        }
        if (onComplete != null)
        {
            onComplete();
        }
        if (!repeat && destroyWhenDone)
        {
            Destroy(gameObject);
        }
    }
}
