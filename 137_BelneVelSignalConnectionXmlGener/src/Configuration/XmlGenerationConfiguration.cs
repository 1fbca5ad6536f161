/*
 * Root element of the XML generation configuration, adding the device-controller section and
 * per-adapter options to the shared component configuration base.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    [XmlRoot("XmlGenerationConfiguration")]
    [System.CLSCompliant(false)]
    public class XmlGenerationConfiguration : SyritiaComponentConfiguration
    {
        [XmlElement("DeviceController")]
        public DeviceControllerConfiguration DeviceController { get; set; }
        [XmlArray("Options")]
        [XmlArrayItem("Option")]
        public Collection<Option> Options { get; set; }

        /// <summary>
        /// Returns the name of the first Option whose adapter equals systemName exactly. With no
        /// Options or no match, systemName itself is returned, so an adapter without an option
        /// passes through unchanged.
        /// </summary>
        internal string GetOptionForAdapter(string systemName)
        {
            if (Options != null)
            {
                foreach (Option option in Options)
                {
                    if (option.AdapterSystemName == systemName)
                    {
                        return option.Name;
                    }
                }
            }
            return systemName;
        }
    }
}
