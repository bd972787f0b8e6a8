// Stand-in for the Unity player: the host's frame loop and scene-building helpers (no Unity counterpart); not Unity's code.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly string[] wireNamespaces = { "UnityEngine", "UnityEngine.UI", "UnityEngine.U2D" };

        /// <summary>Destroys every object (scene, kept and prefab), clears coroutines, invokes, time, PlayerPrefs, scenes and assets.</summary>
        public static void Reset()
        {
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) Engine.Destroy(go);
            Engine.objects.Clear();
            Engine.routines.Clear();
            Engine.invokes.Clear();
            Engine.frame = 0;
            Time.scaled = Time.unscaled = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager.Clear();
            Resources.assets.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>One frame of 0.1 s: advance time, Start, Update, LateUpdate, then coroutines and invokes that are due.</summary>
        public static void Step()
        {
            const float seconds = 0.1f;
            Engine.frame++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.unscaled += seconds;
            Time.scaled += Time.deltaTime;
            var live = Engine.objects.Where(g => g.Live).SelectMany(g => g.components).Where(c => c.live).ToArray();
            foreach (var c in live)
                if (c.live && !c.started)
                {
                    c.started = true;
                    if (Engine.Send(c, "Start") is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
                }
            foreach (var c in live) if (c.live && c.started) Engine.Send(c, "Update");
            foreach (var c in live) if (c.live && c.started) Engine.Send(c, "LateUpdate");
            Engine.RunRoutines();
            Engine.RunInvokes();
        }

        /// <summary>Steps frames until <paramref name="seconds"/> have passed.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / 0.1f));
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>The first live, active object of that type in the scene.</summary>
        public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

        /// <summary>Sets a field (any visibility, also inherited) as the inspector would; throws if there is none.</summary>
        public static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, All) ?? t.GetField("<" + field + ">k__BackingField", All);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
                var p = t.GetProperty(field, All);
                if (p != null && p.GetSetMethod(true) != null) { p.SetValue(target, Convert(value, p.PropertyType)); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, value);
            return System.Convert.ChangeType(value, type);
        }

        /// <summary>Fills each null engine-typed serialized field of c with a blank object (a child named after the field);
        /// other null serialized fields get what Unity's loader gives them (empty list, array, string, event, data object).</summary>
        public static void Wire(Component c)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    if (!Engine.IsSerialized(f) || f.GetValue(c) is object v && !(v is Object o && !o)) continue;
                    var ft = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if (ft.IsAbstract || ft.Assembly != typeof(Object).Assembly || !wireNamespaces.Contains(ft.Namespace) || ft == typeof(Object)
                            || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour) || ft == typeof(ScriptableObject)) continue;
                        f.SetValue(c, Blank(ft, f.Name, c.transform));
                    }
                    else if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (!ft.IsValueType && !ft.IsAbstract) f.SetValue(c, Engine.New(ft));
                }
        }

        static Object Blank(Type type, string name, Transform parent)
        {
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                var go = new GameObject(name);
                go.transform.SetParent(parent, false);
                if (type == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
                return go.AddComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        /// <summary>A prefab asset: outside every scene, gets no messages, survives scene loads; Instantiate clones it.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.isPrefab = true;
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>Puts an asset where Resources.Load finds it (path as the game asks for it).</summary>
        public static void Asset(string path, Object asset) { Resources.assets[path] = asset; }
    }
}
