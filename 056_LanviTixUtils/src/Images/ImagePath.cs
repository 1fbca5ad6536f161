namespace LanviTix.Utils.Images
{
    /// <summary>
    /// Describes an image by its path and format. SVG is the only format the enum allows.
    /// </summary>
    public class ImagePath
    {

        /// <summary>
        /// The path of the image.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// The type of the image.
        /// </summary>
        public ImageType Type { get; set; }

        /// <summary>
        /// Enums for the allowed image types
        /// </summary>
        public enum ImageType
        {
            SVG
        }
    }
}
