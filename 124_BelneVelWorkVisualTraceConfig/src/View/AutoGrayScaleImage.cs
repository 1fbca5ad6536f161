/*
 * Shows its image in gray while disabled and in its own colors while enabled, by reacting to
 * changes of the inherited IsEnabled property. Disabling reloads the bitmap from the source's URI
 * text, wraps it in a gray format conversion and uses the colored bitmap as opacity mask; enabling
 * unwraps the conversion and drops the mask.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace BelneVel.WorkVisual.Trace.Config.View
{
    public class AutoGrayScaleImage : Image
    {
        static AutoGrayScaleImage()
        {
            // The override keeps true as the default value and attaches the change callback for
            // this type only.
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
                    // With no source there is no bitmap to convert, and the mask stays unset.
                    if (agsi.Source == null) return;
                    BitmapImage bmp = new BitmapImage(new Uri(agsi.Source.ToString()));
                    // Gray32Float has no alpha channel, so transparent pixels would turn solid;
                    // the mask below uses the colored bitmap's alpha to cut them out again.
                    agsi.Source = new FormatConvertedBitmap(bmp, 
                        PixelFormats.Gray32Float, null, 0);

                    agsi.OpacityMask = new ImageBrush(bmp);
                }
                else
                {
                    // Enabling unwraps the bitmap that the converted source above was made from;
                    // a source replaced meanwhile is kept.
                    FormatConvertedBitmap fcb = agsi.Source as FormatConvertedBitmap;
                    if (fcb != null) agsi.Source = fcb.Source;
                    agsi.OpacityMask = null;
                }
            }
        }
    }
}
