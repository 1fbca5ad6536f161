/*
 * Turns a bound tree item into a WPF image. Archive folders get one shared folder icon. Domain
 * objects get the image from their DefaultImageAttribute, which is converted from a GDI icon or
 * bitmap into an ImageSource. The attribute lookup first uses the object instance; if that throws,
 * it tries again with the object's interface type.
 */
namespace BelneVel.Diff.ViewModels.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Data;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.AFApplicationCore;
    using BelneVel.Diff.DataContracts;

    public class DomainObjectIconConverter : IValueConverter
    {
        private static BitmapImage folderImage;

        public static BitmapImage FolderImage
        {
            get
            {
                // The folder image is created on first access and then reused for every later
                // call, by all converter instances.
                if (folderImage == null)
                {
                    folderImage = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Diff;component/Resources/TreeFolder.ico"));
                }

                return folderImage;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Type is Casted to it's interface type - DefaultImageAttribute.GetValue will swallow the exception if this attribute is not set.")]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is IArchiveFolder)
            {
                return FolderImage;
            }

            var domainObject = value as IDomainObject;

            // Values that are not domain objects, and the NoItems placeholder, skip the attribute
            // lookup. A value that is already an ImageSource passes through unchanged; anything
            // else becomes null.
            if (domainObject == null || domainObject is NoItemsIDomainObject)
            {
                return value as ImageSource;
            }

            object imageObj;
            try
            {
                imageObj = DefaultImageAttribute.GetValue(domainObject);
            }
            catch (Exception ex)
            {
                // Falls back to the attribute on the interface type when the instance lookup
                // throws. An exception thrown by this second lookup goes on to the binding.
                imageObj = DefaultImageAttribute.GetValue(domainObject.InterfaceType);
            }

            var icon = imageObj as Icon;
            if (icon != null)
            {
                return GetImageSourceFormIcon(icon);
            }

            var image = imageObj as Image;
            if (image != null)
            {
                return GetImageSourceFormImage(image);
            }

            // A lookup result that is neither an Icon nor an Image, including null, gives no
            // image.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        internal static ImageSource GetImageSourceFormIcon(Icon icon)
        {
            // Int32Rect.Empty takes the whole icon at its native size.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        internal static ImageSource GetImageSourceFormImage(Image image)
        {
            var returnValue = new BitmapImage();
            returnValue.BeginInit();
            var memoryStream = new MemoryStream();
            // The image is re-encoded as BMP into memory and rewound to position 0, so the
            // BitmapImage reads from the start during EndInit. The stream stays referenced through
            // StreamSource.
            image.Save(memoryStream, ImageFormat.Bmp);
            memoryStream.Seek(0, SeekOrigin.Begin);
            returnValue.StreamSource = memoryStream;
            returnValue.EndInit();
            return returnValue;
        }
    }
}
