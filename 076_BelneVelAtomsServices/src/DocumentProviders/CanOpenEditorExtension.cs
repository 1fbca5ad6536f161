/*
 * Reports whether any document provider configured under "Syritia.Documents.DocumentProviders"
 * lists the given file extension. An absent or empty configuration yields false.
 */
using System;
using System.Linq;
using Syritia.Documents;
using Syritia.UIFramework;

namespace BelneVel.AtomsServices.DocumentProviders
{
    public static class CanOpenEditorExtension
    {
        public static bool CanOpenEditor(this IUIFramework2 uiFramework, string fileExtension)
        {
            // The framework must be an SyritiaComponent, or the cast throws.
            var config =
                ((Syritia.Components.SyritiaComponent)uiFramework).ConfigurationService.ReadConfiguration(
                    "Syritia.Documents.DocumentProviders") as DocumentProviderConfiguration[];

            if (config == null || config.Length < 1)
                return false;

            foreach (var pc in config)
            {
                // DocumentTypes holds space-separated entries compared case-insensitively, so "txt
                // XML" matches "xml".
                if (pc.DocumentTypes.Split(' ').Any(x => x.ToLower() == fileExtension.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
