// Stand-in for the Unity engine's UnityEngine.Resources, not the real thing: what UnityHost.AddResource registered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Resources
    {
        /// <summary>The asset registered at that path; for a component type, that component of a registered GameObject.</summary>
        public static T Load<T>(string path) where T : Object => Find<T>(p => p == path.Trim('/')).FirstOrDefault();

        /// <summary>The assets registered in that folder and below it.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = path.Trim('/');
            return Find<T>(p => folder.Length == 0 || p == folder || p.StartsWith(folder + "/")).ToArray();
        }

        static IEnumerable<T> Find<T>(System.Func<string, bool> matches) where T : Object
        {
            foreach (var resource in UnityHost.resources)
            {
                if (!matches(resource.Key))
                {
                    continue;
                }
                var asset = resource.Value as T ?? (typeof(Component).IsAssignableFrom(typeof(T)) ? (resource.Value as GameObject)?.GetComponent<T>() : null);
                if (asset != null)
                {
                    yield return asset;
                }
            }
        }
    }
}
