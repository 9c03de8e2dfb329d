// Stand-in for Unity's plain rendering, sound and UI components (SpriteRenderer, Animator, AudioSource,
// ParticleSystem, UI Text, Image, Button with UnityEvent) and the EventSystems pointer interfaces:
// they hold their state, log what is heard, and the host's screen print shows what is seen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>An animator controller. No clip is played here: its animation's end, when one is given, is where it leaves the object.</summary>
    public class RuntimeAnimatorController : Object
    {
        public Vector3? endPosition;
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set
            {
                controller = value;
                // Assigning a controller here moves the object at once to its endPosition, unlike
                // Unity, which moves it only as the animation plays over frames.
                if (value?.endPosition is Vector3 end) transform.localPosition = end;
            }
        }

        /// <summary>The last trigger set, shown in the screen print.</summary>
        public string lastTrigger { get; private set; }

        /// <summary>
        /// Only the name is kept, unlike Unity, where a trigger drives state transitions.
        /// </summary>
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // A second Play while playing does nothing here, unlike Unity, which restarts the
            // clip.
            if (!isPlaying) Debug.Log("[audio] music " + clip?.name + " playing");
            isPlaying = true;
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("[audio] music " + clip?.name + " stopped");
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip sound) => Debug.Log("[audio] sound " + sound?.name);
    }

    public class ParticleSystem : Component
    {
        public int playCount { get; private set; }

        /// <summary>
        /// Play only counts calls here, unlike Unity, which emits particles.
        /// </summary>
        public void Play() => playCount++;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
