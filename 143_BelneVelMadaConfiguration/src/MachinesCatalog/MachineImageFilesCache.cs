/*
 * Loads machine image files from a files catalog on demand as icons or WPF image sources, keeping
 * one decoded object per id. Requests for other types return null. Dispose only empties the
 * caches, so later requests load the files from the catalog again.
 */
namespace BelneVel.MadaConfiguration.MachinesCatalog
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using CoreUtil.IO;
    using JetBrains.Annotations;
    using Landalia.MachineConfig.Catalogs;

    internal sealed class MachineImageFilesCache : IDisposable
    {
        private readonly IFilesCatalog filesCatalog;
        private readonly IDictionary<string, Icon> iconDictionary;
        private readonly IDictionary<string, ImageSource> imageDictionary;

        public MachineImageFilesCache([NotNull] IFilesCatalog filesCatalog)
        {
            this.filesCatalog = filesCatalog ?? throw new ArgumentNullException(nameof(filesCatalog));
            iconDictionary = new Dictionary<string, Icon>();
            imageDictionary = new Dictionary<string, ImageSource>();
        }

        public void Dispose()
        {
            iconDictionary.Clear();
            imageDictionary.Clear();
        }

        /// <summary>
        /// Only Icon and ImageSource are served, each from its own dictionary. An id missing from
        /// the catalog returns null and is not remembered, so it is checked again on the next call.
        /// A present id is decoded once and then reused.
        /// </summary>
        public T GetFile<T>(string id) where T : class
        {
            if (typeof(T) == typeof(Icon))
            {
                if (!iconDictionary.ContainsKey(id))
                {
                    if (!filesCatalog.Exists(id))
                    {
                        return null;
                    }

                    iconDictionary.Add(id, GetIcon(id));
                }

                return iconDictionary[id] as T;
            }

            if (typeof(T) == typeof(ImageSource))
            {
                if (!imageDictionary.ContainsKey(id))
                {
                    if (!filesCatalog.Exists(id))
                    {
                        return null;
                    }

                    imageDictionary.Add(id, GetImage(id));
                }

                return imageDictionary[id] as T;
            }

            return null;
        }

        /// <summary>
        /// The catalog stream is copied into memory and rewound to position 0, so the Icon is read
        /// from the start of the copied data.
        /// </summary>
        private Icon GetIcon(string id)
        {
            using (var stream = filesCatalog.Open(id))
            {
                using (var memoryStream = new MemoryStream())
                {
                    StreamCopy.CopyStream(stream, memoryStream);
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    return new Icon(memoryStream);
                }
            }
        }

        /// <summary>
        /// The data is copied into a memory stream and rewound to position 0 before it is given to
        /// BitmapImage as StreamSource.
        /// </summary>
        private ImageSource GetImage(string id)
        {
            var ms = new MemoryStream();
            filesCatalog.Open(id).CopyTo(ms);
            ms.Seek(0, SeekOrigin.Begin);

            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = ms;
            bitmapImage.EndInit();

            return bitmapImage;
        }
    }
}
