// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;

namespace EcCore
{
    /// <summary>The master's EMI (EtherCAT master information): property groups by name.</summary>
    public class EcEmi
    {
        /// <summary>The master group (process image options ...).</summary>
        public EcEmiGroup MasterGrp { get; } = new EcEmiGroup();

        /// <summary>The remote system group (IPAddress, Port, MasterInstance of a remote master).</summary>
        public EcEmiGroup RemoteSystemGrp { get; } = new EcEmiGroup();
    }

    /// <summary>A group of EMI properties; an unknown name gives a new empty property.</summary>
    public class EcEmiGroup
    {
        private readonly Dictionary<string, EcEmiProperty> properties = new Dictionary<string, EcEmiProperty>();

        /// <summary>The property of the name.</summary>
        public EcEmiProperty this[string name]
        {
            get
            {
                if (!this.properties.TryGetValue(name, out var property))
                {
                    property = new EcEmiProperty();
                    this.properties[name] = property;
                }

                return property;
            }
        }
    }
}
