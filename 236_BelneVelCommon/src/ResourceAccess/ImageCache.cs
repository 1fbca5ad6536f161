using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// Loads images by name and keeps each once loaded: the name fills the path format given to the
    /// constructor (e.g. <c>..\..\Resources\Images\Symbol{0}.png</c>), read as a URI relative to the application.
    /// </summary>
    public class ImageCache
    {
        private readonly string format;
        private readonly Dictionary<string, ImageSource> images = new Dictionary<string, ImageSource>();

        /// <param name="format">Path of the image files with <c>{0}</c> in place of the image name.</param>
        public ImageCache(string format)
        {
            this.format = format ?? throw new ArgumentNullException(nameof(format));
        }

        /// <summary>
        /// The image named <paramref name="name"/>, loaded on first use.
        /// </summary>
        public ImageSource GetImage(string name)
        {
            lock (this.images)
            {
                ImageSource image;
                if (!this.images.TryGetValue(name, out image))
                {
                    string path = string.Format(CultureInfo.InvariantCulture, this.format, name);
                    image = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
                    this.images.Add(name, image);
                }
                return image;
            }
        }
    }
}
