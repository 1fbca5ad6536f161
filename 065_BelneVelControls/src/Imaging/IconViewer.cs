using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelneVel.Controls.Imaging
{
    /// <summary>
    /// Shows an icon given as an <see cref="ImageSource"/>, an <see cref="IconSource"/> or a
    /// <see cref="System.Drawing.Icon"/>; anything else shows nothing.
    /// </summary>
    public class IconViewer : Image
    {
        /// <summary>
        /// The icon to show.
        /// </summary>
        public static readonly DependencyProperty SourceObjectProperty = DependencyProperty.Register(
            nameof(SourceObject), typeof(object), typeof(IconViewer), new PropertyMetadata(null, OnSourceObjectChanged));

        /// <summary>
        /// Gets or sets the icon to show.
        /// </summary>
        public object SourceObject
        {
            get => GetValue(SourceObjectProperty);
            set => SetValue(SourceObjectProperty, value);
        }

        private static void OnSourceObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (IconViewer)d;
            switch (e.NewValue)
            {
                case ImageSource imageSource:
                    viewer.Source = imageSource;
                    break;
                case IconSource iconSource:
                    viewer.Source = iconSource.ImageSource;
                    break;
                case System.Drawing.Icon icon:
                    viewer.Source = new IconSource(icon).ImageSource;
                    break;
                default:
                    viewer.Source = null;
                    break;
            }
        }
    }
}
