using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace BelneVel.WorkVisual.Trace.Config.View
{
    /// <summary>
    /// Image that shows a grayscale copy of its source while disabled and switches back to the
    /// original bitmap when enabled again.
    /// </summary>
    public class AutoGrayScaleImage : Image
    {
        static AutoGrayScaleImage()
        {
            IsEnabledProperty.OverrideMetadata(typeof(AutoGrayScaleImage),
                new FrameworkPropertyMetadata(
                    true, OnIsEnabledPropertyChanged));
        }

        private static void OnIsEnabledPropertyChanged(DependencyObject source, 
            DependencyPropertyChangedEventArgs args)
        {

            AutoGrayScaleImage agsi = source as AutoGrayScaleImage;
            Boolean isEnabled = System.Convert.ToBoolean(args.NewValue);

            if (agsi != null)
            {
                if (!isEnabled)
                {
                    // Gray32Float carries no alpha, so the original bitmap is reused as opacity
                    // mask to keep transparent areas transparent.
                    BitmapImage bmp = new BitmapImage(new Uri(agsi.Source.ToString()));
                    agsi.Source = new FormatConvertedBitmap(bmp, 
                        PixelFormats.Gray32Float, null, 0);

                    agsi.OpacityMask = new ImageBrush(bmp);
                }
                else
                {
                    // Enabling expects the source to be the converted bitmap built above and
                    // unwraps the bitmap it was made from.
                    agsi.Source = ((FormatConvertedBitmap)agsi.Source).Source;
                    agsi.OpacityMask = null;
                }
            }
        }
    }
}
