/*
 * Keeps a process-wide cache of option package icons as decoded bitmaps, keyed by an id of the
 * form "name_version". Callers get the lazily created Instance, then use GetOrAdd or TryAdd to
 * load an icon file, with a bundled default icon used when the file is missing, and TryRemove to
 * drop an entry. Before decoding, the raw bytes are compared with the bytes of every cached entry.
 * Packages whose icons are byte-identical therefore share one BitmapSource under separate ids, and
 * so do all packages that fall back to the default icon.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    using Resources = BelneVel.BrisaLio.Properties.Resources;
    public class OptionPackageIconCache
    {
        /// <summary>
        /// Guards only the creation of singletonInstance inside Instance.
        /// </summary>
        [NotNull]
        private static readonly object SingletonLockObject = new object();
        /// <summary>
        /// Holds one entry per id, but several entries may share the same BitmapSource and byte
        /// array when their icon bytes matched; 8 is only the starting capacity.
        /// </summary>
        private readonly List<IconCacheEntry> cachedImages;
        /// <summary>
        /// PNG encoding of the default icon resource, used as the icon bytes whenever the given
        /// image path does not exist.
        /// </summary>
        private readonly byte[] defaultIconBytes;
        private readonly IFileSystemAccess fileSystemAccess;

        private static OptionPackageIconCache singletonInstance;

        private OptionPackageIconCache
        (
            [NotNull]   IFileSystemAccess fileSystemAccess,
            [NotNull]   byte[] defaultIconBytes
        )
        {
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.defaultIconBytes = defaultIconBytes ?? throw new ArgumentNullException(nameof(defaultIconBytes));
            cachedImages          = new List<IconCacheEntry>(8);
        }

        /// <summary>
        /// Double-checked creation: the outer check skips the lock once the instance exists, and
        /// the inner check stops two threads that both saw null from building two caches.
        /// </summary>
        public static OptionPackageIconCache Instance
        {
            get
            {
                if (singletonInstance != null)
                {
                    return singletonInstance;
                }

                lock (SingletonLockObject)
                {
                    if (singletonInstance != null)
                    {
                        return singletonInstance;
                    }

                    // 100 * 1024 is only the starting buffer size and the stream grows if the PNG
                    // is larger; the resource is encoded once here and the array is reused for
                    // every missing icon.
                    using (var defaultIconStream = new MemoryStream(100 * 1024))
                    {
                        Resources.DefaultOptionPackageIcon.Save(defaultIconStream, ImageFormat.Png);
                        return singletonInstance = new OptionPackageIconCache
                                                   (
                                                       new FileSystemAccess(),
                                                       defaultIconStream.ToArray()
                                                   );
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached bitmap for name and version, loading imagePath only on the first
        /// request for that id; name and version are not checked, and a null one becomes an empty
        /// part of the id, so null and null give "_".
        /// </summary>
        public BitmapSource GetOrAdd
        (
            [NotNull] string imagePath,
                      LandaliaOptionPackageName name,
                      Version version
        )
        {
            if (imagePath == null)
            {
                throw new ArgumentNullException(nameof(imagePath));
            }

            return GetOrAddPrivate(imagePath, name, version, out var _);
        }

        /// <summary>
        /// Returns true only when this call decoded a new bitmap; it returns false when the id was
        /// already cached, and also when the bytes matched another entry, though in that case a new
        /// entry under this id is still added.
        /// </summary>
        public bool TryAdd
        (
            [NotNull] string imagePath,
            [NotNull] LandaliaOptionPackageName name,
            [NotNull] Version version
        )
        {
            if (imagePath == null)
            {
                throw new ArgumentNullException(nameof(imagePath));
            }

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            GetOrAddPrivate(imagePath, name, version, out var imageWasAdded);
            return imageWasAdded;
        }

        public bool TryRemove
        (
            [NotNull] LandaliaOptionPackageName name,
            [NotNull] Version version
        )
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            // Must match the id format in GetOrAddPrivate, or the entry is never found; other ids
            // sharing the same bitmap stay cached.
            var id    = $"{name}_{version}";
            var index = cachedImages.FindIndex(x => x.Id == id);
            var found = index >= 0;
            if (found)
            {
                cachedImages.RemoveAt(index);
            }

            return found;
        }

        private BitmapSource GetOrAddPrivate
        (
            string                     imagePath,
            LandaliaOptionPackageName      name,
            Version                    version,
            out bool                   newImageWasAdded
        )
        {
            newImageWasAdded = false;

            // For example name "Foo" and version 1.2.0 give the id "Foo_1.2.0".
            var id = $"{name}_{version}";
            var cacheEntry = cachedImages.FirstOrDefault(x => x.Id == id);

            if (cacheEntry == null)
            {
                var imageBytes = fileSystemAccess.FileExists(imagePath)
                                     ? File.ReadAllBytes(imagePath)
                                     : defaultIconBytes;

                // Linear search comparing whole byte arrays with each cached entry; a hit avoids
                // decoding the same image a second time.
                cacheEntry = cachedImages.FirstOrDefault(x => x.ImageBytes.SequenceEqualsTo(imageBytes));

                var memoryStream = new MemoryStream(imageBytes);

                if (cacheEntry == null)
                {
                    // NOTE: BitmapCacheOption.OnLoad is mandatory here otherwise the memory stream could be closed before the image is loaded
                    var result = BitmapFrame.Create(memoryStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    var cacheItem = new IconCacheEntry(result, imageBytes, id);

                    cachedImages.Add(cacheItem);
                    newImageWasAdded = true;
                    return result;
                }
                else
                {
                    // Keeps the matched bitmap and bytes under the new id, so the next request for
                    // this id is served by the first lookup.
                    var copy = cacheEntry.Copy(null, null, id);
                    cachedImages.Add(copy);
                    return copy.BitmapSource;
                }
            }

            // On a hit imagePath is ignored, so a changed file on disk is not reread until
            // TryRemove drops the entry.
            return cacheEntry.BitmapSource;
        }

        /// <summary>
        /// Immutable triple of decoded bitmap, the bytes it was decoded from and the id it is
        /// stored under.
        /// </summary>
        private class IconCacheEntry
        {
            public IconCacheEntry
            (
                [NotNull]   BitmapSource bitmapSource,
                [NotNull]   byte[]       imageBytes,
                [NotNull]   string       id
            )
            {
                BitmapSource = bitmapSource ?? throw new ArgumentNullException(nameof(bitmapSource));
                ImageBytes   = imageBytes   ?? throw new ArgumentNullException(nameof(imageBytes));
                Id           = id           ?? throw new ArgumentNullException(nameof(id));
            }

            public BitmapSource BitmapSource { get; }

            public string Id { get; }

            public byte[] ImageBytes { get; }

            public IconCacheEntry Copy
            (
                [CanBeNull] BitmapSource bitmapSource,
                [CanBeNull] byte[]       imageBytes,
                [CanBeNull] string       id
            )
            {
                // Only the non-null arguments replace the current values, so Copy(null, null, id)
                // changes just the id.
                return new IconCacheEntry(bitmapSource ?? BitmapSource, imageBytes ?? ImageBytes, id ?? Id);
            }
        }
    }
}
