using System.Windows.Media;

namespace BelneVel.Merge.UI
{
    /// <summary>
    ///     Provides a set of predefined brushes that are useful for the merge tool.
    /// </summary>
    public class MergeBrushes
    {
        /// <summary>
        /// These are created on first read, and the same instance is then returned to every caller,
        /// so all rows share one brush resource.
        /// </summary>
        private static Brush lightAddBrush;
        private static SolidColorBrush lightDeleteBrush;
        private static SolidColorBrush lightChangeBrush;

        /// <summary>
        ///     Gets a brush that can be used to paint a background for resources which should be added.
        /// </summary>
        /// 
        /// <value>
        ///     A brush that can be used to paint a background for resources which should be added.
        /// </value>
        public static Brush AddBrush { get; } = Brushes.MediumSeaGreen;

        /// <summary>
        ///     Gets a brush that can be used to paint a background for resources which should be changed.
        /// </summary>
        /// 
        /// <value>
        ///     A brush that can be used to paint a background for resources which should be changed.
        /// </value>
        public static Brush ChangeBrush { get; } = Brushes.CornflowerBlue;

        /// <summary>
        ///     Gets a brush that can be used to paint a background for resources which should be deleted.
        /// </summary>
        /// 
        /// <value>
        ///     A brush that can be used to paint a background for resources which should be deleted.
        /// </value>
        public static Brush DeleteBrush { get; } = Brushes.IndianRed;

        /// <summary>
        ///     Gets a brush that can be used to paint a background for header text.
        /// </summary>
        /// 
        /// <value>
        ///     A brush that can be used to paint a background for header text.
        /// </value>
        public static Brush HeaderBrush { get; } = Brushes.LightGray;

        /// <summary>
        ///     Gets a brush that can be used to paint a background for resources having no change.
        /// </summary>
        /// 
        /// <value>
        ///     A brush that can be used to paint a background for resources having no change.
        /// </value>
        public static Brush NoneBrush { get; } = Brushes.Gray;

        /// <summary>
        ///     Gets a brush for painting <see cref="AddBrush" /> brush in a lighter tone.
        /// </summary>
        /// 
        /// <value>
        ///     The light add brush.
        /// </value>
        /// 
        /// <remarks>
        ///     This brush is reused to avoid flooding the GPU with lots of small brush resources.
        /// </remarks>
        public static Brush LightAddBrush
        {
            get
            {
                if (lightAddBrush == null)
                {
                    // Same colour as AddBrush at 40% opacity. The light variants differ only in
                    // opacity: add 0.4, change 0.5, delete 0.3.
                    lightAddBrush = new SolidColorBrush(Colors.MediumSeaGreen) { Opacity = 0.4 };
                    // Freezing makes the shared instance immutable: a write to it throws
                    // InvalidOperationException instead of recolouring every user. A frozen brush
                    // can also be used from any thread.
                    lightAddBrush.Freeze();
                }

                return lightAddBrush;
            }
        }

        /// <summary>
        ///     Gets a brush for painting <see cref="ChangeBrush" /> brush in a lighter tone.
        /// </summary>
        /// 
        /// <value>
        ///     The light change brush.
        /// </value>
        /// 
        /// <remarks>
        ///     This brush is reused to avoid flooding the GPU with lots of small brush resources.
        /// </remarks>
        public static Brush LightChangeBrush
        {
            get
            {
                if (lightChangeBrush == null)
                {
                    // CornflowerBlue at 50% opacity, the strongest of the three light brushes.
                    lightChangeBrush = new SolidColorBrush(Colors.CornflowerBlue) { Opacity = 0.5 };
                    lightChangeBrush.Freeze();
                }

                return lightChangeBrush;
            }
        }

        /// <summary>
        ///     Gets a brush for painting <see cref="DeleteBrush" /> brush in a lighter tone.
        /// </summary>
        /// 
        /// <value>
        ///     The light delete brush.
        /// </value>
        /// 
        /// <remarks>
        ///     This brush is reused to avoid flooding the GPU with lots of small brush resources.
        /// </remarks>
        public static Brush LightDeleteBrush
        {
            get
            {
                if (lightDeleteBrush == null)
                {
                    // IndianRed at 30% opacity, the faintest of the three light brushes.
                    lightDeleteBrush = new SolidColorBrush(Colors.IndianRed) { Opacity = 0.3 };
                    lightDeleteBrush.Freeze();
                }

                return lightDeleteBrush;
            }
        }
    }
}
