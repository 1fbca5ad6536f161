/*
 * Static helpers that extend a UX site configuration. Three of them add menu entries for the
 * safety creation commands, and one adds a nested Safety Configuration site. Each entry copies the
 * command's Identifier, Text and IconKey, so its ItemId matches the id of the exported action item
 * it launches.
 */
using LanviTix.SafetyConfiguration._3D.Commands;
using LanviTix.SafetyConfiguration._3D.Properties;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration._3D.Modeling
{
    public static class UxConfigurationCustomPatcher
    {
        public static void AddCreateSafetySpaceCartesianItem(UXSiteConfigElement parent)
        {
            // All three command entries use Priority 2, and CaptionKey receives the command's
            // Text, which is read from Resources.
            var element = new UXSiteEntryConfigElement
            {
                ItemId = CreateSafetySpaceCartesianCommand.Identifier,
                CaptionKey = CreateSafetySpaceCartesianCommand.Text,
                Priority = 2,
                IconKey = CreateSafetySpaceCartesianCommand.IconKey
            };
            parent.UXSiteEntries.Add(element);
        }

        /// <summary>
        /// Adds the create safety tool sphere item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public static void AddCreateSafetyToolSphereItem(UXSiteConfigElement parent)
        {
            var element = new UXSiteEntryConfigElement()
            {
                ItemId = CreateSafetyToolSphereCommand.Identifier,
                CaptionKey = CreateSafetyToolSphereCommand.Text,
                Priority = 2,
                IconKey = CreateSafetyToolSphereCommand.IconKey
            };
            parent.UXSiteEntries.Add(element);
        }

        /// <summary>
        /// Adds the create safety tool TCP item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public static void AddCreateSafetyToolTcpItem(UXSiteConfigElement parent)
        {
            // This has the same shape as the sphere and cartesian entries; only the command that
            // supplies the id, text and icon differs.
            var element = new UXSiteEntryConfigElement()
            {
                ItemId = CreateSafetyToolTcpCommand.Identifier,
                CaptionKey = CreateSafetyToolTcpCommand.Text,
                Priority = 2,
                IconKey = CreateSafetyToolTcpCommand.IconKey
            };
            parent.UXSiteEntries.Add(element);
        }

        /// <summary>
        /// Adds the section for safety configuration.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public static void AddSafetyConfigSite(UXSiteConfigElement parent)
        {
            // Unlike the entry helpers, this adds a child site to UXSites rather than an entry,
            // with a fixed ItemId and a title taken from Resources.
            var element = new UXSiteConfigElement()
            {
                ItemId = "SafetyConfigurationSite",
                TitleKey = Resources.SafetyConfiguration,
            };
            parent.UXSites.Add(element);
        }
    }
}
