/*
 * Holds the updater's stored settings, the startup-check flag and the version names the user chose
 * to ignore. It loads and saves them as one object under a fixed key through the configuration
 * service.
 */
using Syritia.Components;

using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.WorkVisualUpdaterComponent.Configuration
{
   public class UpdateSettingsConfiguration : SyritiaComponentConfiguration
   {
      [XmlAttribute]
      public bool CheckForUpdatesOnStartup { get; set; }

      [XmlArrayItem("Version")]
      public List<string> IgnoredVersions { get; set; } = new List<string>();

      public static UpdateSettingsConfiguration Read(ISyritiaConfigurationService configurationService)
      {
         var value = configurationService.ReadConfiguration("BelneVel.UpdateSettings");

         // Returns a fresh default object, with the flag false and an empty list, when nothing is
         // stored or the stored value has another type.
         return value as UpdateSettingsConfiguration ?? new UpdateSettingsConfiguration();
      }

      public void Save(ISyritiaConfigurationService configurationService)
      {
         configurationService.WriteConfiguration("BelneVel.UpdateSettings", this);
      }
   }
}
