using System;
using System.Windows.Media.Imaging;

namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// Interface class to set certain position related information before an area layer instance is either rendered or used.
  /// </summary>
  public interface ILayoutedArea {
    /// <summary>
    /// Sets the text layer based on the <see cref="LayoutPosition"/> using the text provided.
    /// </summary>
    /// <param name="position">Position for the text layout</param>
    /// <param name="text">Text to accommodate</param>
    void SetText(LayoutPosition position, String text);
    
    /// <summary>
    /// Gets the text based on the <see cref="LayoutPosition"/>
    /// </summary>
    /// <param name="position">Position for the text layout</param>
    /// <param name="text">The text to true the position</param>
    /// <returns>Returns a value that determines if the text for a position could be found</returns>
    Boolean TryGetText(LayoutPosition position, out String text);
    
    /// <summary>
    /// Sets the image based on the <see cref="LayoutPosition"/> using the image provided.
    /// </summary>
    /// <param name="position">Position for the text layout</param>
    /// <param name="source">An URI of the image source</param>
    void SetImage(LayoutPosition position, Uri source);

    /// <summary>
    /// Sets the image based on the <see cref="LayoutPosition"/> using the bitmap provided.
    /// </summary>
    /// <param name="position">Position for the text layout</param>
    /// <param name="source">Bitmap of the image</param>
    void SetImage(LayoutPosition position, BitmapImage source);

    /// <summary>
    /// Sets the led on the layer based on the <see cref="LayoutPosition"/>.
    /// </summary>
    /// <param name="position">Position for the text layout</param>
    /// <param name="ledType">The type of the led</param>
    /// <param name="size">The size of the led</param>
    void SetLed(LayoutPosition position, LedType ledType, LedSize size);

    /// <summary>
    /// clears all layers in this view.
    /// </summary>
    void ClearAll();
  }
}
