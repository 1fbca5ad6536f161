using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.DeviceInfo
{
    /// <summary>
    /// Dependent version with additional informations
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class DependencyVersion
    {
        /// <summary>
        /// Empty CTOR
        /// </summary>
        public DependencyVersion()
        {
        }

        /// <summary>
        /// CTOR with copy
        /// </summary>
        /// <param name="dependencyVersion"></param>
        public DependencyVersion([NotNull] DependencyVersion dependencyVersion)
        {
            if (dependencyVersion == null)
            {
                throw new ArgumentNullException(nameof(dependencyVersion));
            }

            IsSupported = dependencyVersion.IsSupported;
            // The version is kept as a string and is neither parsed nor validated.
            Version = dependencyVersion.Version;
        }
        
        /// <summary>
        /// indicator whether the specified version is supported or shall be blocked
        /// </summary>
        [DataMember]
        public bool IsSupported { get; set; }

        /// <summary>
        /// Version-String
        /// </summary>
        [DataMember]
        public string Version { get; set; }
    }
}
