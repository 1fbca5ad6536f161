using System;
using System.Xml.Serialization;

namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    /// <summary>
    /// Contains the registry file configuration 
    /// </summary>
    public class RegistryFileConfiguration : ICloneable
    {
        /// <summary>
        /// Gets and sets the registry file configuration path
        /// </summary>
        [XmlAttribute("FilePath")]
        public string RegistryFilePath { get; set; }

        /// <summary>
        /// Gets and sets the forcing 64-bit value to the registry file
        /// </summary>
        [XmlAttribute("Forced64Bit")]
        public bool Forced64BitRegistry { get; set; }

        /// <inheritdoc />
        public object Clone()
        {
            // A shallow copy is enough here because both members are a string and a bool, so the
            // clone shares no mutable state with the original.
            return this.MemberwiseClone();
        }
    }
}
