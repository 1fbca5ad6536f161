/*
 * Gives typed access to the strings of the BaseWrapperDtmResources resource set in this assembly.
 * The strings cover PROFINET station states and names, alarms, and the topology table and visual
 * editors. Each property looks up its key, which equals the property name, on every read, so a
 * change to Culture takes effect at once.
 */
using System.Globalization;
using System.Resources;

namespace BelneVel.Dtms.Base.Resources
{
    /// <summary>
    /// Texts of the topology editors.
    /// </summary>
    public static class BaseWrapperDtmResources
    {
        /// <summary>
        /// Created on first use through the ResourceManager getter and reused after that.
        /// </summary>
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            // The base name must match the full name of the embedded resource, or lookups throw
            // MissingManifestResourceException.
            get { return resourceManager ?? (resourceManager = new ResourceManager("BelneVel.Dtms.Base.Resources.BaseWrapperDtmResources", typeof(BaseWrapperDtmResources).Assembly)); }
        }

        /// <summary>
        /// While this is null, the ResourceManager looks strings up in the current UI culture.
        /// Setting it changes the culture for all properties at once.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Returns null when the key is missing from every culture, including the neutral one.
        /// </summary>
        public static string ProfinetStateConfiguredDevice => ResourceManager.GetString("ProfinetStateConfiguredDevice", Culture);

        public static string ProfinetStateConfiguredDeviceOffline => ResourceManager.GetString("ProfinetStateConfiguredDeviceOffline", Culture);

        public static string ProfinetStateConfiguredDeviceOnline => ResourceManager.GetString("ProfinetStateConfiguredDeviceOnline", Culture);

        public static string ProfinetStateLookingForConfiguredDevice => ResourceManager.GetString("ProfinetStateLookingForConfiguredDevice", Culture);

        public static string ProfinetStateLookingForVirtualDevice => ResourceManager.GetString("ProfinetStateLookingForVirtualDevice", Culture);

        public static string ProfinetStateVirtualDevice => ResourceManager.GetString("ProfinetStateVirtualDevice", Culture);

        public static string ProfinetStateVirtualDeviceOffline => ResourceManager.GetString("ProfinetStateVirtualDeviceOffline", Culture);

        public static string ProfinetStateVirtualDeviceOnline => ResourceManager.GetString("ProfinetStateVirtualDeviceOnline", Culture);

        public static string ProfinetStationName_MustBeUnique => ResourceManager.GetString("ProfinetStationName_MustBeUnique", Culture);

        public static string ProfinetStationName_AllowedUnicodeCharacters => ResourceManager.GetString("ProfinetStationName_AllowedUnicodeCharacters", Culture);

        public static string Profinet_Alarm_Header => ResourceManager.GetString("Profinet_Alarm_Header", Culture);

        public static string TopologyTableEditor_AlternatingPartner => ResourceManager.GetString("TopologyTableEditor_AlternatingPartner", Culture);

        public static string TopologyTableEditor_PartnerPortFullNameSynchronizationFailed => ResourceManager.GetString("TopologyTableEditor_PartnerPortFullNameSynchronizationFailed", Culture);

        public static string TopologyTableEditor_WrongPartnerPortFullNameFormat => ResourceManager.GetString("TopologyTableEditor_WrongPartnerPortFullNameFormat", Culture);

        public static string TopologyVisualEditor_ConnectionStatusCorrect => ResourceManager.GetString("TopologyVisualEditor_ConnectionStatusCorrect", Culture);

        public static string TopologyVisualEditor_ConnectionStatusOnlyConfigured => ResourceManager.GetString("TopologyVisualEditor_ConnectionStatusOnlyConfigured", Culture);

        public static string TopologyVisualEditor_ConnectionStatusOnlyOnline => ResourceManager.GetString("TopologyVisualEditor_ConnectionStatusOnlyOnline", Culture);
    }
}
