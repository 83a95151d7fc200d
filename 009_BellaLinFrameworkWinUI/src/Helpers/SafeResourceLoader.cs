using Microsoft.Windows.ApplicationModel.Resources;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace BellaLin.Framework.WinUI.Helpers
{
    /// <summary>
    /// Wraps ResourceLoader / ResourceMap so callers can blindly fetch a string by key
    /// without crashing when the actual application supplies a different resource-map
    /// name than this library expects.
    /// 
    /// Strategy (cascade, first non-null wins):
    ///  1. The default ResourceLoader, checked against the application's "Resources" map.
    ///  2. Each library-owned map that we ship with the framework.
    ///  3. Pass through the source key.
    /// 
    /// Results are cached, including keys that were not found, so the cascade
    /// is not re-walked on every call.
    /// 
    /// Lookup logic is thread-safe.
    /// </summary>
    public class SafeResourceLoader
    {
        private const string ApplicationResourceMap = "Resources";

        private static readonly string[] LibraryResourceMaps = new[]
        {
            "BellaLin.Framework.WinUI/Resources",
        };

        private static SafeResourceLoader _instance = null;

        /// <summary> Singleton  access. </summary>
        static public SafeResourceLoader Instance
        {
            get
            {
                // Not locked: two threads on first access can each build an instance, and the last
                // one written wins.
                return _instance ?? (_instance = new SafeResourceLoader()); 
            }
        }
        /// <summary>
        /// These counters are process-wide and only ever grow; ThrownCount counts loader exceptions
        /// that were swallowed.
        /// </summary>
        private static long _lookupCount;
        private static long _thrownCount;
        public static long LookupCount => Interlocked.Read(ref _lookupCount);
        public static long ThrownCount => Interlocked.Read(ref _thrownCount);

        private readonly List<(ResourceLoader Loader, ResourceMap Map)> _sources = new();
        private readonly ConcurrentDictionary<string, string> _cache = new();

        private SafeResourceLoader()
        {
            string resPath = ResourceLoader.GetDefaultResourceFilePath();

            ResourceMap root = null;
            // If the resource file cannot be read, root stays null and every source has a null
            // map, so lookups skip the map check.
            try { root = new ResourceManager(resPath).MainResourceMap; } catch { }

            // Default loader (no map specified)
            _sources.Add((new ResourceLoader(), root?.TryGetSubtree(ApplicationResourceMap)));

            // Named maps shipped with this library
            foreach (var name in LibraryResourceMaps)
            {
                try
                {
                    _sources.Add((new ResourceLoader(resPath, name), root?.TryGetSubtree(name)));
                }
                catch
                { /* map not present — silently skip */
                }
            }
        }

        /// <summary> Resolve a key; returns key itself if nothing was found anywhere. </summary>
        public string GetString(string resourceId)
        {
            Interlocked.Increment(ref _lookupCount);
            // A null key is not cached, because ConcurrentDictionary rejects null keys. Load may
            // run more than once for the same key when calls race, but only one result is stored.
            return resourceId == null ? null
                : _cache.GetOrAdd(resourceId, Load);
        }

        /// <summary>
        /// The key itself is cached as the result for misses, so a resource added later is never
        /// seen by this instance. For example, a missing "Foo" is cached as "Foo".
        /// </summary>
        private string Load(string resourceId)
        {
            // First pass: skip loaders whose map is known and does not hold the key.
            return TryLoad(resourceId, askMapFirst: true)
                // Fallback: ask every loader regardless of its map.
                ?? TryLoad(resourceId, askMapFirst: false)
                // Last resort: return the key itself so the UI shows something legible.
                ?? resourceId;
        }

        private string TryLoad(string resourceId, bool askMapFirst)
        {
            foreach (var (loader, map) in _sources)
            {
                // A map that exists but lacks the key means this loader would fail; a null map
                // gives no answer, so the loader is still asked.
                if(askMapFirst && map != null && map.TryGetValue(resourceId) == null)
                {
                    continue;
                }

                try
                {
                    var s = loader.GetString(resourceId);
                    // An empty string counts as not found, so a resource deliberately set to empty
                    // falls through to the next source or to the key.
                    if (!String.IsNullOrEmpty(s)) return s;
                }
                catch
                {
                    Interlocked.Increment(ref _thrownCount);
                }
            }
            return null;
        }
    }
}
