/*
 * Supplies cached icons for archive folders and files. Folder icons come from image resources
 * inside the diff assembly, and file icons come from the resource service by extension. Both kinds
 * share one dictionary keyed, ignoring case, by resource name or extension, so each icon is
 * created once per loader.
 */
namespace BelneVel.Diff.ContextMerge.Files.IO
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Syritia.Components;

    using JetBrains.Annotations;

    using BelneVel.Controls.Imaging;

    internal class IconLoader
    {
        private const string RootImageUri = "pack://application:,,,/BelneVel.Diff;component/Resources/";

        private readonly Dictionary<string, IconSource> cachedImages;

        private readonly ICommonResourceService2 resourceService;

        public IconLoader(ICommonResourceService2 resourceService)
        {
            this.resourceService = resourceService;

            // Resource names such as TreeFolder.ico and extensions such as .ico don't collide as
            // keys, because extensions start with a dot.
            this.cachedImages = new Dictionary<string, IconSource>(10, StringComparer.OrdinalIgnoreCase);
        }

        internal object GetIconForDirectory()
        {
            return this.GetIconFromDiffResources("TreeFolder.ico");
        }

        internal object GetIconForFile(string name)
        {
            var extension = Path.GetExtension(name);
            // "Main.SRC" gives ".src"; a name without an extension uses the .unknownfile key.
            extension = string.IsNullOrEmpty(extension) ? ".unknownfile" : extension.ToLowerInvariant();
            return this.GetIconForFileExtension(extension);
        }

        /// <summary>
        /// Loads icons specific to handling folder of specific names in an archive.
        /// </summary>
        /// <param name="name">
        /// Name of the folder for which an icon should be loaded.
        /// </param>
        /// <returns>
        ///  <see cref="object"/>
        /// </returns>
        internal object GetIconForRootDirectory(string name)
        {
            // Names are compared ignoring case, so "C" and "c" both get the drive icon; any other
            // name gets the plain folder icon.
            if ("c".Equals(name, System.StringComparison.CurrentCultureIgnoreCase)
                || "d".Equals(name, System.StringComparison.CurrentCultureIgnoreCase))
                return this.GetIconFromDiffResources("TreeDrive.ico");

            if ("krc".Equals(name, System.StringComparison.CurrentCultureIgnoreCase))
                return this.GetIconFromDiffResources("TreeKRCDrive.ico");

            if ("config".Equals(name, System.StringComparison.CurrentCultureIgnoreCase))
                return this.GetIconFromDiffResources("TreeConfigDrive.ico");

            if ("proconos".Equals(name, System.StringComparison.CurrentCultureIgnoreCase))
                return this.GetIconFromDiffResources("TreeMP.ico");
            return this.GetIconForDirectory();
        }

        private object GetIconForFileExtension([NotNull] string extension)
        {
            IconSource iconImage;
            if (this.cachedImages.TryGetValue(extension, out iconImage))
            {
                return iconImage;
            }

            // Icons are requested at 16 by 16. When the service has none for the extension, the
            // .unknownfile icon is used but cached under the requested extension.
            var icon = this.resourceService.GetIcon(extension, 16, 16, false);
            if (icon == null)
            {
                icon = this.resourceService.GetIcon(".unknownfile", 16, 16, false);
            }

            iconImage = new IconSource(icon);
            this.cachedImages.Add(extension, iconImage);
            return iconImage;
        }

        private object GetIconFromDiffResources(string iconName)
        {
            IconSource iconImage;
            if (this.cachedImages.TryGetValue(iconName, out iconImage)) return iconImage;

            // Builds a pack URI into the BelneVel.Diff assembly's Resources folder.
            iconImage = new IconSource(new Uri(RootImageUri + iconName));
            this.cachedImages.Add(iconName, iconImage);
            return iconImage;
        }
    }
}
