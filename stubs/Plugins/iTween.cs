// Stand-in for the iTween animation library: ValueTo and MoveTo, each run by an iTween component on the
// target that eases over scaled time, sends its messages by name, then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInSine,
        easeOutSine,
        easeOutBack,
        easeInOutQuart,
        easeOutExpo,
    }

    /// <summary>How close to the end the clock must be to count as done, so 1/60 s steps land on the time.</summary>
    const float Epsilon = 1e-4f;

    bool move;
    float duration;
    float elapsed;
    EaseType ease;
    string onComplete;
    GameObject onCompleteTarget;
    bool finished;

    // ValueTo
    float from, to;
    bool whole;
    string onUpdate;
    GameObject onUpdateTarget;

    // MoveTo: a move without "position" changes the height alone; the start is read at the first step
    bool heightOnly;
    bool begun;
    Vector3 start, end;

    /// <summary>A table from key, value pairs; its keys match without regard to case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs key, value pairs");
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2)
            table[args[i].ToString()] = args[i + 1];
        return table;
    }

    /// <summary>
    /// Eases a number from "from" to "to" over "time" seconds, sending "onupdate" with the value each
    /// frame (an int when both ends are ints) to "onupdatetarget", then "oncomplete" to "oncompletetarget".
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Hashtable a = IgnoringCase(args);
        iTween tween = Add(target, a, EaseType.easeOutExpo);
        tween.from = Convert.ToSingle(a["from"]);
        tween.to = Convert.ToSingle(a["to"]);
        tween.whole = a["from"] is int && a["to"] is int;
        tween.onUpdate = a["onupdate"] as string;
        tween.onUpdateTarget = a["onupdatetarget"] as GameObject ?? target;
    }

    /// <summary>
    /// Eases the target's world position to "position", or only its height to "y", over
    /// "time" seconds, then sends "oncomplete" to "oncompletetarget".
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Hashtable a = IgnoringCase(args);
        iTween tween = Add(target, a, EaseType.easeOutExpo);
        tween.move = true;
        if (a["position"] is Vector3 position) tween.end = position;
        else tween.heightOnly = true;
        if (a.ContainsKey("y")) tween.end.y = Convert.ToSingle(a["y"]);
    }

    /// <summary>Draws a path in the editor's scene view; nothing is drawn here.</summary>
    public static void DrawPath(Transform[] path)
    {
    }

    /// <summary>The same pairs in a table whose keys match without regard to case.</summary>
    static Hashtable IgnoringCase(Hashtable args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in args)
            table[e.Key.ToString()] = e.Value;
        return table;
    }

    /// <summary>A new tween component on the target with the settings both kinds share.</summary>
    static iTween Add(GameObject target, Hashtable a, EaseType defaultEase)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.duration = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1;
        tween.ease = a["easetype"] is EaseType e ? e : defaultEase;
        tween.onComplete = a["oncomplete"] as string;
        tween.onCompleteTarget = a["oncompletetarget"] as GameObject ?? target;
        return tween;
    }

    void Update()
    {
        if (finished) return;
        elapsed += Time.deltaTime;
        bool done = elapsed >= duration - Epsilon;
        float k = done ? 1 : Ease(ease, elapsed / duration);
        if (move) Move(done, k);
        else Send(onUpdateTarget, onUpdate, done ? to : from + (to - from) * k);
        if (!done) return;
        finished = true;
        if (onComplete != null && onCompleteTarget) onCompleteTarget.SendMessage(onComplete);
        Destroy(this);
    }

    void Move(bool done, float k)
    {
        if (!begun)
        {
            begun = true;
            start = transform.position;
        }
        Vector3 p = done ? end : start + (end - start) * k;
        transform.position = heightOnly ? new Vector3(transform.position.x, p.y, transform.position.z) : p;
    }

    void Send(GameObject target, string method, float value)
    {
        if (method == null || !target) return;
        if (whole) target.SendMessage(method, (int)Math.Round(value));
        else target.SendMessage(method, value);
    }

    /// <summary>The eased share of the way for a share t of the time (0 to 1); easeOutBack overshoots past 1.</summary>
    static float Ease(EaseType type, float t)
    {
        const float back = 1.70158f;
        switch (type)
        {
            case EaseType.easeInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
            case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeOutBack: return 1 + (back + 1) * (float)Math.Pow(t - 1, 3) + back * (float)Math.Pow(t - 1, 2);
            case EaseType.easeInOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 4) / 2;
            default: return 1 - (float)Math.Pow(2, -10 * t);   // easeOutExpo
        }
    }
}
