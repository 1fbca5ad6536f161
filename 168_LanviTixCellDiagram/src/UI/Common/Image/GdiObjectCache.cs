/*
 * Keeps process-wide caches of bitmaps and icons keyed by a content hash string, so the same image
 * bytes map to one shared object. Each dictionary is guarded by locking on itself, so adds and
 * lookups on one dictionary from different threads do not interleave. Adding is first-wins: if the
 * key is already present, the stored object stays and the call returns false. A lookup that misses
 * returns null. Nothing in this class removes or disposes entries.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LanviTix.CellDiagram.UI.Common.Image
{
    public static class GdiObjectCache
    {
        #region Private Fields

        private static readonly Dictionary<string, Bitmap> BitmapCache;
        private static readonly Dictionary<string, Icon> IconCache;

        #endregion Private Fields

        #region Public Constructors

        static GdiObjectCache()
        {
            IconCache = new Dictionary<string, Icon>();
            BitmapCache = new Dictionary<string, Bitmap>();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// A null key makes Dictionary throw ArgumentNullException, and the lock is released as the
        /// exception leaves the block.
        /// </summary>
        public static bool AddBitmapCacheEntry(string md5HashKey, Bitmap bitmap)
        {
            lock (BitmapCache)
            {
                if (BitmapCache.ContainsKey(md5HashKey))
                {
                    return false;
                }

                BitmapCache.Add(md5HashKey, bitmap);
                return true;
            }
        }

        public static bool AddIconCacheEntry(string md5HashKey, Icon icon)
        {
            lock (IconCache)
            {
                if (IconCache.ContainsKey(md5HashKey))
                {
                    return false;
                }

                IconCache.Add(md5HashKey, icon);
                return true;
            }
        }

        public static Bitmap GetCachedBitmap(string md5HashCode)
        {
            lock (BitmapCache)
            {
                return BitmapCache.TryGetValue(md5HashCode, out Bitmap bitmap) ? bitmap : null;
            }
        }

        public static Icon GetCachedIcon(string md5HashCode)
        {
            lock (IconCache)
            {
                return IconCache.TryGetValue(md5HashCode, out Icon icon) ? icon : null;
            }
        }

        #endregion Public Methods
    }
}
