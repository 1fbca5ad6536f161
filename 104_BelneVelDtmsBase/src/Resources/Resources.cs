/*
 * Exposes the assembly's embedded texts and icons as static properties, each read under its own
 * name through one shared ResourceManager in the culture held by Culture. Nothing is cached: every
 * property access asks the manager again, so a change of Culture takes effect on the next read.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace BelneVel.Dtms.Base.Resources
{
    /// <summary>
    /// The base texts and icons of the DTMs.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Stays null until the ResourceManager getter is first read; every property goes through
        /// that getter, so the manager is created on first use.
        /// </summary>
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            // The base name must match the name of the embedded resources in this assembly; a key
            // missing in the chosen culture falls back to the neutral resources.
            get { return resourceManager ?? (resourceManager = new ResourceManager("BelneVel.Dtms.Base.Resources.Resources", typeof(Resources).Assembly)); }
        }

        /// <summary>
        /// Left null, lookups use the current UI culture of the calling thread; set, it applies to
        /// every later read of every property.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// GetObject returns null for an unknown key, which the cast passes through as a null Icon;
        /// a resource of another type makes the cast throw.
        /// </summary>
        public static Icon icon_pencil => (Icon)ResourceManager.GetObject("icon_pencil", Culture);

        public static Icon icon_exclamationMark => (Icon)ResourceManager.GetObject("icon_exclamationMark", Culture);

        public static Icon icon_DEFAULTDEVICE => (Icon)ResourceManager.GetObject("icon_DEFAULTDEVICE", Culture);

        public static Icon icon_PROFINET => (Icon)ResourceManager.GetObject("icon_PROFINET", Culture);

        public static Icon Communication_ArcLink => (Icon)ResourceManager.GetObject("Communication_ArcLink", Culture);

        public static Icon Communication_DEFAULT => (Icon)ResourceManager.GetObject("Communication_DEFAULT", Culture);

        public static Icon Communication_DEVICENET => (Icon)ResourceManager.GetObject("Communication_DEVICENET", Culture);

        public static Icon Communication_ETHERCAT => (Icon)ResourceManager.GetObject("Communication_ETHERCAT", Culture);

        public static Icon Communication_INTERBUS => (Icon)ResourceManager.GetObject("Communication_INTERBUS", Culture);

        public static Icon Communication_PROFIBUS => (Icon)ResourceManager.GetObject("Communication_PROFIBUS", Culture);

        public static Icon Communication_PROFINET => (Icon)ResourceManager.GetObject("Communication_PROFINET", Culture);

        public static Icon Communication_ProgrammableFocusing => (Icon)ResourceManager.GetObject("Communication_ProgrammableFocusing", Culture);

        public static Icon OrangeIntelligenze => (Icon)ResourceManager.GetObject("OrangeIntelligenze", Culture);

        /// <summary>
        /// GetString returns null when the key is found in no culture, so callers may receive null
        /// text.
        /// </summary>
        public static string Base_UnsupportedReasonKBus => ResourceManager.GetString("Base_UnsupportedReasonKBus", Culture);

        public static string Base_UnhandeledException => ResourceManager.GetString("Base_UnhandeledException", Culture);

        public static string Copy => ResourceManager.GetString("Copy", Culture);

        public static string DeviceDtm_UsableSubmodules => ResourceManager.GetString("DeviceDtm_UsableSubmodules", Culture);

        public static string Cut => ResourceManager.GetString("Cut", Culture);

        public static string Delete => ResourceManager.GetString("Delete", Culture);

        public static string Paste => ResourceManager.GetString("Paste", Culture);

        public static string Miscellaneous => ResourceManager.GetString("Miscellaneous", Culture);

        public static string UI_RemoveModuleWithConnections => ResourceManager.GetString("UI_RemoveModuleWithConnections", Culture);

        public static string UI_CloseDialogYesNoCancel => ResourceManager.GetString("UI_CloseDialogYesNoCancel", Culture);

        public static string UI_CloseDialogOkCancel => ResourceManager.GetString("UI_CloseDialogOkCancel", Culture);

        public static string UI_CloseDialogAdoptChanges => ResourceManager.GetString("UI_CloseDialogAdoptChanges", Culture);

        public static string UI_Apply => ResourceManager.GetString("UI_Apply", Culture);
    }
}
