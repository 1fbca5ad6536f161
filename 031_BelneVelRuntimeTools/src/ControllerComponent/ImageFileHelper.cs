/*
 * Lets the user choose one image file through an open-file dialog whose filter is built from a
 * list of allowed types. It then returns the image re-encoded as a Base64 string, or null if the
 * dialog was cancelled. SelectImage builds an instance, takes its dialog from GetOpenFileDialog
 * and shows it. It then maps the chosen file's extension to an ImageFormat for encoding. GetFilter
 * and AppendFilter produce the standard "label|pattern" filter string, always in the fixed order
 * PNG, JPG, BMP, TIFF, GIF, All, whatever order the list is in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FileSelectionDialog = Microsoft.Win32.OpenFileDialog;
using System.Drawing;
using System.Drawing.Imaging;
using BelneVel.CoreUtil;

namespace BelneVel.RuntimeTools.ControllerComponent
{
    /// <summary>
    /// Helper of Selecting image file
    /// </summary>
    public sealed class ImageFileHelper
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ImageFileHelper()
        {
            // An empty but non-null list yields an empty filter string, whereas a null list would
            // allow every type in GetFilter.
            AllowedExtensions = new List<ImageFileExtensions>();
        }

        #region public static methods

        /// <summary>
        /// Select the image file to be uploaded.
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <param name="allowedExtensions"></param>
        /// <returns></returns>
        public static String SelectImage(String initialDirectory, params ImageFileExtensions[] allowedExtensions)
        {
            // InitialFileName is left unset here, so the dialog opens with no preselected name.
            FileSelectionDialog openFileDialog = new ImageFileHelper()
            {
                AllowedExtensions = new List<ImageFileExtensions>(allowedExtensions),
                InitialDirectory = initialDirectory
            }.GetOpenFileDialog();

            bool? dialogResult = openFileDialog.ShowDialog();
            // A null dialog result is treated the same as cancel.
            if (dialogResult.GetValueOrDefault(false))
            {              
                // The output format follows the file's extension, not the image's actual contents.
                string extension = Path.GetExtension(openFileDialog.FileName);
                // Image.FromFile throws if the file is missing or is not a readable image. The
                // using block disposes the image once the string is built, which releases its hold
                // on the file.
                using (Image image = Bitmap.FromFile(openFileDialog.FileName))
                {
                    return image.ToBase64String(GetTypeByExtension(extension));
                }
            }
            else
            {
                return null;
            }
        }

        private static ImageFormat GetTypeByExtension(string extension)
        {
            // The comparison is case-insensitive, so ".PNG" maps like ".png". Any extension not
            // listed, for example ".jpeg" or ".tiff", falls through to null.
            switch (extension.ToLower())
            {
                case ".bmp":
                    return ImageFormat.Bmp;

                case ".emf":
                    return ImageFormat.Emf;

                case ".exif":
                    return ImageFormat.Exif;

                case ".gif":
                    return ImageFormat.Gif;

                case ".ico":
                    return ImageFormat.Icon;

                case ".jpg":
                    return ImageFormat.Jpeg;

                case ".png":
                    return ImageFormat.Png;

                case ".tif":
                    return ImageFormat.Tiff;

                case ".wmf":
                    return ImageFormat.Wmf;

                default:
                    break;
            }
            return null;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets / sets the initial directory
        /// </summary>
        public String InitialDirectory { get; set; }

        /// <summary>
        /// Gets / sets the initial filename
        /// </summary>
        public String InitialFileName { get; set; }

        /// <summary>
        /// Gets / sets the extensions which are allowed to be opened
        /// </summary>
        public List<ImageFileExtensions> AllowedExtensions { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// Generates a new OpenFileDialog
        /// </summary>
        /// <returns></returns>
        public FileSelectionDialog GetOpenFileDialog()
        {
            // Multiselect is off, so only FileName ever carries the selection.
            return new FileSelectionDialog()
            {
                Filter = GetFilter(AllowedExtensions),
                InitialDirectory = InitialDirectory,
                Multiselect = false,
                FileName = InitialFileName
            };
        }

        /// <summary>
        /// 取得 filter by 種類
        /// </summary>
        /// <param name="allowedExtensions"></param>
        /// <returns></returns>
        public static string GetFilter(List<ImageFileExtensions> allowedExtensions)
        {
            var builder = new StringBuilder();

            // Each check passes when the list is null, so a null list produces all six entries.
            if (allowedExtensions == null || allowedExtensions.Contains(ImageFileExtensions.PNG))
            {
                AppendFilter(builder, ImageFileExtensions.PNG);
            }

            if (allowedExtensions == null || allowedExtensions.Contains(ImageFileExtensions.JPG))
            {
                AppendFilter(builder, ImageFileExtensions.JPG);
            }

            if (allowedExtensions == null || allowedExtensions.Contains(ImageFileExtensions.BMP))
            {
                AppendFilter(builder, ImageFileExtensions.BMP);
            }

            if (allowedExtensions == null || allowedExtensions.Contains(ImageFileExtensions.TIFF))
            {
                AppendFilter(builder, ImageFileExtensions.TIFF);
            }

            if (allowedExtensions == null || allowedExtensions.Contains(ImageFileExtensions.GIF))
            {
                AppendFilter(builder, ImageFileExtensions.GIF);
            }

            // ALL 要放在最後面
            if (allowedExtensions == null || allowedExtensions.Contains(ImageFileExtensions.All))
            {
                AppendFilter(builder, ImageFileExtensions.All);
            }

            return builder.ToString();
        }

        private static void AppendFilter(StringBuilder filterBuilder, ImageFileExtensions extension)
        {
            // The separator goes only between entries, which avoids a leading '|'. For example,
            // PNG then All gives "Portable Network Graphic (*.PNG)|*.png|All Files|*.*".
            if (filterBuilder.Length != 0)
            {
                filterBuilder.Append("|");
            }

            switch (extension)
            {
                case ImageFileExtensions.PNG:

                    // Each entry appends a display label, then '|', then its semicolon-separated
                    // wildcard patterns, which is the pair format the dialog's Filter expects.
                    filterBuilder.Append("Portable Network Graphic (*.PNG)|*.png");

                    break;

                case ImageFileExtensions.JPG:

                    filterBuilder.Append("JPEG (*.JPEG;*.JPG)|*.jpeg;*.jpg");

                    break;

                case ImageFileExtensions.BMP:

                    filterBuilder.Append("Bitmap (*.BMP)|*.bmp");

                    break;

                case ImageFileExtensions.TIFF:

                    filterBuilder.Append("TIFF (*.TIFF;*.TIF)|*.tiff;*.tif");

                    break;

                case ImageFileExtensions.GIF:

                    filterBuilder.Append("GIF (*.GIF)|*.gif");

                    break;

                case ImageFileExtensions.WMP:

                    filterBuilder.Append("Windows Media Photo (*.WMP)|*.wmp");

                    break;

                case ImageFileExtensions.All:

                    filterBuilder.Append("All Files|*.*");

                    break;

                // Values that are not listed append nothing, but the separator added above has
                // already been written.
                default:
                    break;
            }
        }

        #endregion
    }
}
