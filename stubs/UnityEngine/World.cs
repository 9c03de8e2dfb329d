// Stand-in for the engine's scene bookkeeping: the objects of the loaded scene, the lifecycle messages
// (Awake, OnEnable, Start, OnDisable, OnDestroy), message dispatch by name, Instantiate's cloning,
// deferred destruction and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> Coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>True while a scene is being built: Awake waits for the build to end.</summary>
        internal static bool Loading;

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour mb && !Loading && component.gameObject.activeInHierarchy && !component.gameObject.isAsset)
                Wake(new[] { mb });
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Hierarchy(child.gameObject))
                    yield return g;
        }

        static List<MonoBehaviour> ActiveBehaviours(GameObject root) =>
            Hierarchy(root).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Awake (once in an object's life), then OnEnable for the enabled ones.</summary>
        internal static void Wake(IList<MonoBehaviour> behaviours)
        {
            // Every Awake of the batch runs before any OnEnable, while Unity calls each script's
            // OnEnable right after its own Awake.
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    Invoke(mb, "Awake", null);
                }
            foreach (MonoBehaviour mb in behaviours)
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", null);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (Loading || go.isAsset || go.destroyed) return;
            if (active)
            {
                Wake(ActiveBehaviours(go));
                return;
            }
            foreach (MonoBehaviour mb in Hierarchy(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (mb.awoken && mb.enabled) Invoke(mb, "OnDisable", null);
        }

        /// <summary>Ends a scene build: the active objects get Awake, then OnEnable.</summary>
        internal static void EndLoad()
        {
            Loading = false;
            Wake(Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList());
        }

        internal static GameObject Find(string name) =>
            Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !Dying(g));

        static bool Dying(GameObject g) => g.destroying || (g.transform.parent != null && Dying(g.transform.parent.gameObject));

        internal static IEnumerable<MonoBehaviour> Running() =>
            Objects.ToList().Where(g => g.activeInHierarchy && !g.destroyed)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(mb => mb.awoken && mb.enabled && !mb.destroyed);

        /// <summary>Calls a message method by name on one behaviour, whatever its access, with the value when it takes one.</summary>
        internal static bool Invoke(MonoBehaviour target, string methodName, object value)
        {
            MethodInfo method = Method(target.GetType(), methodName);
            if (method == null) return false;
            ParameterInfo[] ps = method.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { ps[0].ParameterType.IsInstanceOfType(value) || value == null ? value : Convert.ChangeType(value, ps[0].ParameterType) };
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        /// <summary>
        /// Each live coroutine is advanced once per call, whatever it yielded, while Unity waits
        /// out yield instructions such as WaitForSeconds.
        /// </summary>
        internal static void RunCoroutines()
        {
            foreach (var entry in Coroutines.ToList())
            {
                if (!Coroutines.Contains(entry)) continue;
                if (!entry.owner || !entry.owner.gameObject.activeInHierarchy || !entry.routine.MoveNext())
                    Coroutines.Remove(entry);
            }
        }

        /// <summary>Instantiate: the whole hierarchy with its components' field values; references inside it point at the copies.</summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(source, map);
            root.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                Remap(c, map);
            foreach (GameObject g in Hierarchy(root)) Register(g);
            if (parent != null) root.transform.SetParent(parent, false);
            if (!Loading && root.activeInHierarchy) Wake(ActiveBehaviours(root));
            return root;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var transform = (Transform)source.transform.CloneFor(null);
            var clone = new GameObject(source.name, transform) { tag = source.tag, activeSelfValue = source.activeSelfValue };
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                Component copy = c == source.transform ? transform : c.CloneFor(clone);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            map[source] = clone;
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = Copy(child.gameObject, map);
                childCopy.transform.parentValue = transform;
                transform.children.Add(childCopy.transform);
            }
            return clone;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (!(c is MonoBehaviour)) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static void MarkDestroy(Object obj)
        {
            if (obj.destroying) return;
            obj.destroying = true;
            pendingDestroy.Add(obj);
        }

        /// <summary>The deferred destroys, at the end of the frame: OnDisable, OnDestroy, then the object is gone with its children.</summary>
        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c) DestroyComponent(c);
                else obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Invoke(mb, "OnDisable", null);
                Invoke(mb, "OnDestroy", null);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static void DestroyNow(GameObject go)
        {
            List<GameObject> all = Hierarchy(go).ToList();
            foreach (GameObject g in all)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (mb.awoken)
                    {
                        if (mb.enabled && g.activeInHierarchy) Invoke(mb, "OnDisable", null);
                        Invoke(mb, "OnDestroy", null);
                    }
            go.transform.parentValue?.children.Remove(go.transform);
            go.transform.parentValue = null;
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                Objects.Remove(g);
            }
            Coroutines.RemoveAll(e => e.owner.destroyed);
        }

        /// <summary>Takes an object out of the scene and keeps it as an asset (a prefab) that Instantiate copies.</summary>
        internal static void MakeAsset(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go))
            {
                g.isAsset = true;
                Objects.Remove(g);
            }
        }
    }
}
