/*
 * Turns an image path string into a 16×16 WPF Image for one-way data binding. The path is appended
 * to "Images" under the application startup folder. For .ico files the frame 16 pixels wide is
 * picked; other files are read into memory and loaded as a BitmapImage. Results are cached per
 * path in a static, case-insensitive dictionary shared by all instances. A cache hit returns a new
 * Image over the cached source, because one WPF element can be shown in only one place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using BelneVel.AFApplicationCore;

namespace BelneVel.RuntimeTools.TelnetClient
{
    public class FileToIconConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var path = value as string;

            if (path == null)
            {
                return null;
            }

            // Keys compare case-insensitively, so "\Run.png" and "\run.png" share one entry.
            if(icons.ContainsKey(path))
            {
                var cached = icons[path];
                return new Image { Source = cached.Source, Stretch = cached.Stretch, Width = cached.Width, Height = cached.Height };
            }

            // The value is appended directly with no separator added, so it should start with one:
            // "\Icons\run.png" becomes Images\Icons\run.png under the startup path.
            var fullPath = Path.Combine(TheApplication.ApplicationStartupPath, string.Format(CultureInfo.InvariantCulture, "Images{0}", path));

            // A missing file returns null and caches nothing, so the next call checks the disk
            // again.
            if(!File.Exists(fullPath))
            {
                return null;
            }

            var image = new Image();

            if (Path.GetExtension(fullPath).Equals(".ico", StringComparison.InvariantCultureIgnoreCase))
            {
                using (var stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
                {
                    // OnLoad decodes the frames fully before the stream is disposed at the end of
                    // the using block.
                    var decoder = new IconBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);

                    foreach (var frame in decoder.Frames)
                    {
                        // The first frame 16 pixels wide wins; if there is none, the first frame
                        // of any size is used.
                        if (frame.PixelWidth == 16)
                        {
                            image.Source = frame;
                            break;
                        }
                    }

                    if (image.Source == null)
                    {
                        image.Source = decoder.Frames[0];
                    }
                }
            }
            else
            {
                using (var memory = new MemoryStream())
                {
                    using (var stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
                    {
                        memory.SetLength(stream.Length);
                        stream.Read(memory.GetBuffer(), 0, (int)stream.Length);
                        memory.Flush();

                        stream.Close();

                        BitmapImage x = new BitmapImage();
                        x.BeginInit();
                        x.StreamSource = memory;
                        x.EndInit();

                        image.Source = x;
                    }
                }
            }

            // Uniform stretch fits the picture into the 16×16 box and keeps its aspect ratio.
            image.Stretch = System.Windows.Media.Stretch.Uniform;
            image.Width = 16;
            image.Height = 16;

            // One Image per path is cached for all converter instances; later calls get a new Image with its source.
            icons.Add(path, image);

            return image;
        }

        /// <summary>
        /// Binding back from an image to a path is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Shared by every converter instance; the shown code only adds entries, one for each
        /// distinct path that was found.
        /// </summary>
        private static Dictionary<string, Image> icons = new Dictionary<string, Image>(StringComparer.InvariantCultureIgnoreCase);

        #endregion
    }
}
