/*
 * Supplies a package's icon as a stream opened on demand through a stored delegate. A path-based
 * icon looks for Icon.png in a directory, extracts the shell icon of an .msi file, or reads the
 * icon from any other file as a zip container. Each of these falls back to an optional default
 * stream. Each OpenRead call opens a new stream, which the caller must dispose.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace BelneVel.Update.PackageUtils
{
    /// <summary>
    ///     A stream providing access to a packages icon.
    /// </summary>
    public class PackageIcon : IPackageIcon
    {
        private readonly Func<Stream> openStream;

        /// <summary>
        /// Shared empty instance, created on first access of None.
        /// </summary>
        private static IPackageIcon none;

        /// <summary>
        /// The last extracted MSI icon, kept on the instance.
        /// </summary>
        private Icon iconInstance;

        private PackageIcon()
        {
        }

        private PackageIcon(Func<Stream> openStream)
        {
            this.openStream = openStream;
        }

        private PackageIcon(string path)
            : this(path, null)
        {
        }

        private PackageIcon(string path, Func<Stream> defaultIcon)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }
            // The path is captured, and its existence is not checked until the stream is opened.
            this.openStream = () => OpenIcon(path, defaultIcon);
        }

        public Stream OpenRead()
        {
            // None has no delegate, so OpenRead returns null for it.
            return this.openStream?.Invoke();
        }

        /// <summary>
        ///     An empty icon.
        /// </summary>
        public static IPackageIcon None => none ?? (none = new PackageIcon());

        public static IPackageIcon FromFunc(Func<Stream> func)
        {
            return new PackageIcon(func);
        }

        public static PackageIcon FromPath(string directoryOrZipfile)
        {
            return new PackageIcon(directoryOrZipfile);
        }

        public static PackageIcon FromPath(string directoryOrZipfile, Func<Stream> defaultIcon)
        {
            return new PackageIcon(directoryOrZipfile, defaultIcon);
        }

        private Icon GetOrCreateIcon(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            var fileInfo = new FileInfo(path);
            // Only .msi files get an associated icon; for any other path the previously stored
            // value is returned.
            if (string.Equals(fileInfo.Extension, ".msi", StringComparison.InvariantCultureIgnoreCase))
            {
                this.iconInstance = System.Drawing.Icon.ExtractAssociatedIcon(path);
            }

            return this.iconInstance;
        }

        private Stream OpenIcon(string path, Func<Stream> defaultStream)
        {
            // Checks for a directory, then an existing file, then uses the default. Each branch
            // falls back to the default stream, and with no default the result is null.
            if (Directory.Exists(path))
            {
                var stream = ReadIconFromDirectory(path);
                if (stream == null)
                {
                    if (defaultStream == null)
                    {
                        return null;
                    }
                    stream = defaultStream.Invoke();
                }
                return stream;
            }
            if (File.Exists(path))
            {
                var stream = ReadIconFromFile(path);
                if (stream == null)
                {
                    if (defaultStream == null)
                    {
                        return null;
                    }
                    stream = defaultStream.Invoke();
                }
                return stream;
            }
            if (defaultStream == null)
            {
                return null;
            }
            return defaultStream.Invoke();
        }

        private Stream ReadIconFromDirectory(string directory)
        {
            // Searches only the directory itself, not its subdirectories, for a file named
            // Icon.png.
            var iconFiles = Directory.GetFiles(directory, "Icon.png").FirstOrDefault();

            if (iconFiles == null)
            {
                return null;
            }


            return File.OpenRead(iconFiles);
        }

        private Stream ReadIconFromFile(string path)
        {
            if (string.Equals(".msi", Path.GetExtension(path), StringComparison.InvariantCultureIgnoreCase))
            {
                try
                {
                    var icon = this.GetOrCreateIcon(path);
                    if (icon == null)
                    {
                        return null;
                    }

                    // The icon is written into memory and rewound so the caller reads from the
                    // start.
                    var memoryStream = new MemoryStream();
                    icon.Save(memoryStream);
                    memoryStream.Position = 0L;
                    return memoryStream;
                }
                catch (Exception)
                {
                    // Any error while extracting or saving yields null, so OpenIcon uses the
                    // default stream.
                    return null;
                }
            }

            // Every non-MSI file is treated as a package container, and its icon is read from
            // there.
            return LandaliaZipContainer.ReadIcon(path);
        }
    }
}
