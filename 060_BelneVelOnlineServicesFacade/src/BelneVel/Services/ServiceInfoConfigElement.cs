/*
 * Exposes one configuration entry through the ConfigurationElement indexer, with each property
 * backed by the attribute name given in its ConfigurationProperty.
 */
using System.Configuration;

namespace BelneVel.Services
{
    /// <summary>
    /// One service of the "servicesConfiguration" section: the protocol, port and endpoint name a
    /// client uses to reach it.
    /// </summary>
    public class ServiceInfoConfigElement : ConfigurationElement
    {
        /// <summary>
        /// The configuration system needs a parameterless constructor to create elements while
        /// reading the file.
        /// </summary>
        public ServiceInfoConfigElement()
        {
        }

        /// <summary>
        /// Builds an element in code, storing values under the same keys that the properties read.
        /// </summary>
        public ServiceInfoConfigElement(string name, string protocol, int port, string endpointName)
        {
            this["name"] = name;
            this["protocol"] = protocol;
            this["port"] = port;
            this["endpointName"] = endpointName;
        }

        /// <summary>
        /// Name is the key, so a collection of these elements is looked up by name.
        /// </summary>
        [ConfigurationProperty("name", IsKey = true, IsRequired = true)]
        public string Name => (string)this["name"];

        /// <summary>
        /// This is the only optional attribute; when it is absent, the value read is "net.tcp".
        /// </summary>
        [ConfigurationProperty("protocol", DefaultValue = "net.tcp")]
        public string Protocol => (string)this["protocol"];

        [ConfigurationProperty("port", IsRequired = true)]
        public int Port => (int)this["port"];

        [ConfigurationProperty("endpointName", IsRequired = true)]
        public string EndpointName => (string)this["endpointName"];
    }
}
