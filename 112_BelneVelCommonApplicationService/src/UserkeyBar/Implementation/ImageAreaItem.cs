using System;
using System.IO;
using System.Windows.Media.Imaging;


namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    /// Represents an item on the layouted area. The mediator between kukavarproxy
    /// and layouted area. This class respresents a imageitem on the layouted area.
    /// </summary>
    public class ImageAreaItem : AreaItem
    {
        BitmapImage source;

        public ImageAreaItem(Uri source)
            : this(new BitmapImage(source))
        {
        }

        /// <summary>
        /// Accepts both relative and absolute paths.
        /// </summary>
        public ImageAreaItem(string path)
            : this(new Uri(path, UriKind.RelativeOrAbsolute))
        {
        }

        public ImageAreaItem(BitmapImage source)
        {
            this.source = source;
        }

        /// <summary>
        /// Gets the source to display.
        /// </summary>
        public BitmapImage Source
        {
            get
            {
                return source;
            }
        }

        public override string ToString()
        {
            // Shows the file name without its extension. For example, "Images/Start.png" gives
            // Img: "Start".
            return string.Format("Img: \"{0}\"", Path.GetFileNameWithoutExtension(source.ToString()) );
        }
    }
}
