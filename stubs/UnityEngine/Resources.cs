// Stand-in for Unity's asset loading and asset types (Resources, Sprite, Material, RuntimeAnimatorController): blank placeholders; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The asset the host put at that path, else a blank placeholder of that type named after the request.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out var a) && a is T found && a) return found;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            T blank = typeof(ScriptableObject).IsAssignableFrom(typeof(T)) ? (T)(Object)ScriptableObject.CreateInstance(typeof(T)) : (T)Activator.CreateInstance(typeof(T), true);
            blank.name = name;
            assets[path] = blank;
            return blank;
        }
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class RuntimeAnimatorController : Object { }
}
