/*
 * Shows an animated GIF by decoding the file named by GifSource and animating the FrameIndex
 * dependency property. FrameIndex's change callback sets Source to the decoded frame with that
 * index. Load runs whenever GifSource changes: it stops any running animation, decodes the file,
 * shows the first frame and builds a forever-repeating animation of FrameIndex. StartAnimation and
 * StopAnimation apply and remove that animation. AutoStart starts it whether it is set before or
 * after the source.
 */
namespace BelneVel.Controls.Common
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// An image that shows an animated GIF, stepping through its frames at 10 frames per second.
    /// </summary>
    public class GifImage : Image
    {
        public static readonly DependencyProperty FrameIndexProperty =
            DependencyProperty.Register("FrameIndex", typeof(int), typeof(GifImage), new UIPropertyMetadata(0, OnFrameIndexChanged));

        public static readonly DependencyProperty AutoStartProperty =
            DependencyProperty.Register("AutoStart", typeof(bool), typeof(GifImage), new UIPropertyMetadata(false, OnAutoStartChanged));

        public static readonly DependencyProperty GifSourceProperty =
            DependencyProperty.Register("GifSource", typeof(string), typeof(GifImage), new UIPropertyMetadata(string.Empty, OnGifSourceChanged));

        /// <summary>
        /// Null while no source is loaded; OnFrameIndexChanged and StartAnimation do nothing then.
        /// </summary>
        private GifBitmapDecoder decoder;
        private Int32Animation animation;
        /// <summary>
        /// Keeps StartAnimation from applying the animation again, which would restart it at frame
        /// 0.
        /// </summary>
        private bool isAnimating;

        public int FrameIndex
        {
            get { return (int)GetValue(FrameIndexProperty); }
            set { SetValue(FrameIndexProperty, value); }
        }

        /// <summary>
        /// Starts the animation as soon as the source is loaded.
        /// </summary>
        public bool AutoStart
        {
            get { return (bool)GetValue(AutoStartProperty); }
            set { SetValue(AutoStartProperty, value); }
        }

        /// <summary>
        /// The URI of the GIF file.
        /// </summary>
        public string GifSource
        {
            get { return (string)GetValue(GifSourceProperty); }
            set { SetValue(GifSourceProperty, value); }
        }

        public void StartAnimation()
        {
            if (decoder == null || isAnimating)
            {
                return;
            }
            BeginAnimation(FrameIndexProperty, animation);
            isAnimating = true;
        }

        public void StopAnimation()
        {
            // Passing null removes the animation, so FrameIndex falls back to its non-animated
            // value.
            BeginAnimation(FrameIndexProperty, null);
            isAnimating = false;
        }

        private void Load()
        {
            // Stopped before the decoder is replaced, so the old animation cannot pick a frame
            // index that belongs to the previous file.
            StopAnimation();
            decoder = null;
            if (string.IsNullOrEmpty(GifSource))
            {
                Source = null;
                return;
            }
            decoder = new GifBitmapDecoder(new Uri(GifSource, UriKind.RelativeOrAbsolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            var frames = decoder.Frames.Count;
            // Runs from 0 to the last frame at 100 ms per frame; with 5 frames it counts 0 to 4
            // over 500 ms and then repeats.
            animation = new Int32Animation(0, frames - 1, new Duration(TimeSpan.FromMilliseconds(frames * 100))) { RepeatBehavior = RepeatBehavior.Forever };
            Source = decoder.Frames[0];
            if (AutoStart)
            {
                StartAnimation();
            }
        }

        private static void OnFrameIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var image = (GifImage)d;
            if (image.decoder != null)
            {
                image.Source = image.decoder.Frames[(int)e.NewValue];
            }
        }

        private static void OnAutoStartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true acts; setting AutoStart to false leaves a running animation
            // going, and StopAnimation is what stops it.
            if ((bool)e.NewValue)
            {
                ((GifImage)d).StartAnimation();
            }
        }

        private static void OnGifSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GifImage)d).Load();
        }
    }
}
