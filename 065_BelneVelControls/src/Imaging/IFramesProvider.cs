using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace BelneVel.Controls.Imaging
{
    /// <summary>
    /// Provides access to image frames.
    /// </summary>
    internal interface IFramesProvider
    {
        /// <summary>
        /// Gets frames inside the file.
        /// </summary>
        IList<BitmapFrame> Frames { get; }

        /// <summary>
        /// Gets maximum size of available bitmaps.
        /// </summary>
        Size MaximumSizeAvailable { get; }
    }
}
