using System.Collections.Generic;
using System.Drawing;

namespace BelneVel.Dtms.Common.IconConversion
{
    /// <summary>
    /// Shares loaded icons by key, so each icon file takes its GDI handles only once.
    /// </summary>
    public static class GdiObjectCache
    {
        private static readonly Dictionary<string, Icon> Icons = new Dictionary<string, Icon>();

        public static Icon GetCachedIcon(string key)
        {
            lock (Icons)
            {
                Icon icon;
                return Icons.TryGetValue(key, out icon) ? icon : null;
            }
        }

        public static void AddIconCacheEntry(string key, Icon icon)
        {
            lock (Icons)
            {
                Icons[key] = icon;
            }
        }

        /// <summary>Frees the GDI handles of all cached icons and empties the cache.</summary>
        public static void Dispose()
        {
            lock (Icons)
            {
                foreach (var icon in Icons.Values)
                {
                    icon?.Dispose();
                }
                Icons.Clear();
            }
        }
    }
}
