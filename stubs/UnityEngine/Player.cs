// Stand-in for Unity's player: the host's side of the engine. It loads a scene with the host's builder,
// runs the frames (Start, FixedUpdate with the physics step, Update, coroutines, scene loads, destroys),
// passes the user's input in (button clicks, pointer presses and drags, keys) and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static float fixedTime;

        /// <summary>Names a scene and the host's code that builds it.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>A fresh start of the player: nothing loaded, the clock at zero, preferences from the file (memory only for null).</summary>
        public static void Launch(string prefsPath)
        {
            Clear();
            loads.Clear();
            Time.time = Time.unscaledTime = fixedTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.pending = Input.current = KeyCode.None;
            Physics2D.gravity = new Vector2(0, -9.81f);
            PlayerPrefs.Open(prefsPath);
        }

        static void Clear()
        {
            foreach (GameObject go in World.Objects.Where(g => g.transform.parent == null).ToList())
                World.DestroyNow(go);
            World.FlushDestroys();
            World.Coroutines.Clear();
            Physics2D.Reset();
        }

        /// <summary>Replaces the current scene with the named one; Awake runs once the whole scene is built.</summary>
        public static void LoadScene(string name)
        {
            Clear();
            World.Loading = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                World.EndLoad();
            }
        }

        /// <summary>Keeps a built object out of the scene as a prefab for Instantiate.</summary>
        public static void MakePrefab(GameObject go) => World.MakeAsset(go);

        /// <summary>One frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = Time.FrameTime;
            Time.deltaTime = Time.FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Time.FrameTime;
            Input.current = Input.pending;
            Input.pending = KeyCode.None;

            foreach (MonoBehaviour mb in World.Running().Where(b => !b.started).ToList())
            {
                if (!mb.isActiveAndEnabled || mb.destroyed) continue;
                mb.started = true;
                World.Invoke(mb, "Start", null);
            }

            fixedTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in World.Running().Where(b => b.started).ToList())
                    World.Invoke(mb, "FixedUpdate", null);
                Physics2D.Step(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }

            foreach (MonoBehaviour mb in World.Running().Where(b => b.started).ToList())
                if (mb.isActiveAndEnabled) World.Invoke(mb, "Update", null);
            World.RunCoroutines();
            Input.current = KeyCode.None;
            World.FlushDestroys();

            foreach (AsyncOperation op in loads.ToList())
            {
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.sceneName);
                    op.progress = 1;
                }
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.FrameTime); i > 0; i--) Frame();
        }

        /// <summary>Clicks the active Button of that name; false when there is none.</summary>
        public static bool Click(string name)
        {
            Button button = Active(name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled);
            button?.onClick.Invoke();
            return button != null;
        }

        /// <summary>Presses the pointer on the active object of that name, holds it one frame, and releases it.</summary>
        public static bool Press(string name)
        {
            GameObject go = Active(name).FirstOrDefault();
            if (go == null) return false;
            var data = new PointerEventData { position = Center, pressPosition = Center };
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Frame();
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            return true;
        }

        /// <summary>Drags on the active object of that name by dx pixels, spread evenly over the given frames, then lets go.</summary>
        public static bool Drag(string name, float dx, int frames = 10)
        {
            GameObject go = Active(name).FirstOrDefault();
            if (go == null) return false;
            var data = new PointerEventData { position = Center, pressPosition = Center };
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            for (int i = 1; i <= frames; i++)
            {
                data.position = new Vector2(Center.x + dx * i / frames, Center.y);
                Send<IDragHandler>(go, h => h.OnDrag(data));
                Frame();
            }
            Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            return true;
        }

        /// <summary>The key reads as pressed (Input.GetKeyDown) during the next frame.</summary>
        public static void Key(KeyCode key) => Input.pending = key;

        static Vector2 Center => new Vector2(Screen.width / 2, Screen.height / 2);

        static IEnumerable<GameObject> Active(string name) =>
            World.Objects.Where(g => g.name == name && g.activeInHierarchy && !g.destroying);

        static void Send<T>(GameObject go, Action<T> call)
        {
            foreach (T handler in go.GetComponents<T>()) call(handler);
        }

        /// <summary>The screen: every active object that shows something, with its text, sprite, fill, colour, position and last animator trigger.</summary>
        public static string Look()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in World.Objects.Where(g => g.activeInHierarchy && OnScreen(g.transform)))
            {
                var parts = new List<string>();
                if (go.GetComponent<Text>() is Text text) parts.Add("text \"" + text.text + "\"" + (text.color.a < 1 ? $" alpha {text.color.a:0.##}" : ""));
                if (go.GetComponent<Image>() is Image image)
                    parts.Add("image " + (image.sprite?.name ?? "none") + (image.fillAmount < 1 ? $" fill {image.fillAmount:0.##}" : "") + Tint(image.color));
                if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sr) parts.Add("sprite " + (sr.sprite?.name ?? "none") + Tint(sr.color));
                if (go.GetComponent<ParticleSystem>() is ParticleSystem ps) parts.Add("particles played " + ps.playCount);
                if (parts.Count == 0) continue;
                if (go.GetComponent<Button>() != null) parts.Add("button");
                if (go.GetComponent<Animator>()?.lastTrigger is string trigger) parts.Add("trigger " + trigger);
                parts.Add("at " + go.transform.position);
                sb.AppendLine(Path(go.transform) + ": " + string.Join(" | ", parts));
            }
            return sb.ToString();
        }

        /// <summary>UI elements (canvas pixels, centred) count as on screen inside the screen's size; world objects always do.</summary>
        static bool OnScreen(Transform t) =>
            !(t is RectTransform) || Math.Abs(t.position.x) <= Screen.width / 2 && Math.Abs(t.position.y) <= Screen.height / 2;

        static string Tint(Color c) => c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : " color " + c;

        static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
    }
}
