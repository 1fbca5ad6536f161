using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

using JetBrains.Annotations;

using BelneVel.CoreUtil;
using BelneVel.WorkOnline.Contracts;

using Resource = global::BelneVel.WorkOnline.Properties.Resources;

namespace BelneVel.WorkOnline
{
    internal class IconManager : IWorkOnlineIconManager
    {
        /// <summary>
        /// Extension keys are stored without their leading dot and compared without regard to case,
        /// so "SRC" and ".src" land on one entry.
        /// </summary>
        private readonly Dictionary<string, ImageSource> registeredExtensions = new Dictionary<string, ImageSource>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Dictionary value order is not guaranteed. When several patterns match one path,
        /// GetImageForPattern may return any one of them.
        /// </summary>
        private readonly Dictionary<string, Pattern> registeredPatterns = new Dictionary<string, Pattern>();

        /// <summary>
        /// This method will return the <see cref="ImageSource"/> for the 
        /// the provided extension. 
        /// </summary>
        /// <param name="extension">The extension of the file. The extension may start with a 
        /// dot, but the dot is not necessary.</param>
        /// <remarks>The return value is never null.</remarks>
        [NotNull]
        public ImageSource GetImageForExtension([NotNull] string extension)
        {
            if (extension == null) throw new ArgumentNullException("extension");

            ImageSource customIcon;
            // Registered images take priority over resource icons and shell icons. Only leading
            // dots are removed from the key, so "..src" and "src" share the same key.
            if (this.registeredExtensions.TryGetValue(extension.TrimStart('.'), out customIcon))
                return customIcon;

            // Search for a known icon. If no known icon can be found, use the 
            // icon associated with the extension
            Icon icon = GetKnownIcon(extension);
            if (icon != null)
                return icon.ToBitmapSource();

            // This is the last fallback: the icon the system associates with the extension, at
            // small size. It is used when neither a registered image nor a "DefaultIcon..."
            // resource exists.
            return IconHandler
                .IconFromExtension(extension, IconSize.Small)
                .ToBitmapSource();
        }

        /// <summary>
        /// Gets the image for the pattern. This is for items in this tree that does not have a special icon. 
        /// For example in the software upgrade there are needed xml files to describe a new software upgrade. 
        /// In this case maybe an TXT-Icon is not the best look, so here is a method to fit the icon and handle 
        /// the xml files in the correct way.
        /// </summary>
        /// <param name="path">The path to the file</param>
        /// <returns>An image source, which represents the tree item.</returns>
        public ImageSource GetImageForPattern([NotNull] string path)
        {
            if (path == null) throw new ArgumentNullException("path");

            foreach (Pattern pattern in this.registeredPatterns.Values)
            {
                if (pattern.Regex.IsMatch(path))
                    return pattern.Image;
            }

            // Returns null when no pattern matches, unlike GetImageForExtension. Callers must
            // handle that case.
            return null;
        }

        /// <summary>
        /// Registers a new image source for the given extension.
        /// </summary>
        /// <param name="extension">The extension for the file (e.g. ".src"). The dot is optional.</param>
        /// <param name="image">The image to use for the specified extension.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown when the given extension was already registered.
        /// </exception>
        public void RegisterImageForExtension([NotNull] string extension, [NotNull] ImageSource image)
        {
            if (extension == null) throw new ArgumentNullException("extension");
            if (image == null) throw new ArgumentNullException("image");

            var key = extension.TrimStart('.');
            // The check runs on the trimmed key, so registering ".src" after "src" also throws.
            if (this.registeredExtensions.ContainsKey(key))
                throw new InvalidOperationException("The extension " + extension + " was allready registered");

            this.registeredExtensions[key] = image;
        }

        /// <summary>
        /// Registers a new icon for the given extension.
        /// </summary>
        /// <param name="extension">The extension for the file (e.g. ".src"). The dot is optional.</param>
        /// <param name="icon">The image to use for the extension.</param>
        public void RegisterIconForExtension([NotNull] string extension, [NotNull] Icon icon)
        {
            // The icon is converted once at registration time, so later changes to the Icon object
            // have no effect.
            this.RegisterImageForExtension(extension, icon.ToBitmapSource());
        }

        /// <summary>
        /// Registers an image source for a regular expression pattern. This method should be used when the icon
        /// is only used for a singe file. For common extension, use <see cref="RegisterImageForExtension"/>.
        /// </summary>
        /// <param name="pattern">The regular expression pattern used to determine if the image should apply.</param>
        /// <param name="image">The image source to register.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown when the specified pattern was allready registered.
        /// </exception>
        public void RegisterImageForPattern([NotNull] String pattern, [NotNull] ImageSource image)
        {
            if (pattern == null) throw new ArgumentNullException("pattern");
            if (image == null) throw new ArgumentNullException("image");

            // Duplicates are detected by exact pattern text only. Two patterns with different text
            // that match the same paths are both accepted.
            if (this.registeredPatterns.ContainsKey(pattern))
                throw new InvalidOperationException("The pattern " + pattern + " was allready registered");

            // RegexOptions.Compiled costs time at registration in exchange for faster matching on
            // every tree item. Invalid pattern text throws here, before anything is stored.
            this.registeredPatterns[pattern] = new Pattern
            {
                Regex = new Regex(pattern, RegexOptions.Compiled),
                Image = image,
            };
        }

        /// <summary>
        /// Returns the icon that is defined in the ressource file for the file type, or null it isn't found.
        /// The icon is looked up by filename-convention (e.g. DefaultIconSrc).
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        private static Icon GetKnownIcon(string extension)
        {
            // Only one leading dot is removed here, while the lookup above trims every leading
            // dot.
            if (extension.StartsWith("."))
            {
                extension = extension.Substring(1);
            }

            // The resource name is "DefaultIcon" plus the extension with its first letter upper
            // case and the rest lower case. For example, ".SRC" and "src" both become
            // "DefaultIconSrc".
            var iconName = new StringBuilder("DefaultIcon");
            for (int i = 0; i < extension.Length; ++i)
            {
                // The first letter should be a capital letter, the others should be lower case
                if (i == 0)
                    iconName.Append(char.ToUpper(extension[i]));
                else
                    iconName.Append(char.ToLower(extension[i]));
            }

            // A missing resource, or one that is not an Icon, yields null, and the caller then
            // falls through to the shell icon.
            return Resource.ResourceManager.GetObject(iconName.ToString()) as Icon;
        }

        /// <summary>
        /// The icon and symbols for the different patterns.
        /// </summary>
        private class Pattern
        {
            public ImageSource Image { get; set; }
            public Regex Regex { get; set; }
        }
    }
}
