namespace BelneVel.RuntimeTools.ControllerComponent
{
    /// <summary>
    /// The image file kinds an image selection dialog can offer; All offers every image file.
    /// </summary>
    public enum ImageFileExtensions
    {
        PNG,
        JPG,
        BMP,
        TIFF,
        GIF,
        WMP,
        All,
    }
}
