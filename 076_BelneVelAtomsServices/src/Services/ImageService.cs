/*
 * Supplies 16x16 icons for file names or extensions and caches each result per extension, ignoring
 * case. A lookup tries the resource service, then the shell icon table, and then falls back to the
 * resource service's ".unknownfile" icon.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Syritia.Components;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil;

namespace BelneVel.AtomsServices.Services
{
    public class ImageService : IImageService
    {
        private readonly Dictionary<string, Icon> cachedImages;
        private readonly ICommonResourceService2 resourceService;

        public ImageService(ICommonResourceService2 resourceService)
        {
            this.resourceService = resourceService;
            this.cachedImages = new Dictionary<string, Icon>(10, System.StringComparer.OrdinalIgnoreCase);
        }

        public Icon GetIconForFile(string name)
        {
            string fileEx = Path.GetExtension(name);

            // A name without an extension maps to ".unknownfile", and extensions are lowercased,
            // so "Report.TXT" becomes ".txt".
            fileEx = string.IsNullOrEmpty(fileEx) ? ".unknownfile" : fileEx.ToLowerInvariant();

            return this.GetIconForFileExtension(fileEx);
        }

        public Icon GetIconForFileExtension(string extension)
        {
            if (this.cachedImages.TryGetValue(extension, out var icon))
            {
                return icon;
            }

            icon = this.resourceService.GetIcon(extension, 16, 16, false);
            if (icon == null)
            {
                try
                {
                    icon = ShellIcons.Icons[extension];
                }
                catch (System.Collections.Generic.KeyNotFoundException)
                {
                    // A missing shell entry is recorded as null, so later lookups of that
                    // extension in the shell table find the key instead of throwing.
                    ShellIcons.Icons.Add(extension, null);
                }
            }

            if (icon == null)
            {
                icon = this.resourceService.GetIcon(".unknownfile", 16, 16, false);
            }

            // The final icon is cached even if it is null, so each extension is resolved only once
            // per instance. The TryGetValue above keeps this Add from seeing a duplicate key.
            this.cachedImages.Add(extension, icon);

            return icon;
        }
    }
}
