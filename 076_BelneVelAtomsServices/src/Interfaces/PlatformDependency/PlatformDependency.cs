using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.Interfaces.PlatformDependency
{
    /// <summary>
    /// Class to provide platform depended information.
    /// </summary>
    public class PlatformDependency
    {
        /// <summary>
        /// Dependencies starts as an empty list so callers can add to it at once; the setter is
        /// private, so the list itself is never swapped.
        /// </summary>
        public PlatformDependency()
        {
            Dependencies = new List<Dependency>();
        }

        /// <summary>
        /// This uniquely identifies a platform type, for example like KS8_MFW.
        /// </summary>
        public String TargetPlatform { get; set; }

        /// <summary>
        /// This is the version of the TargetPlatform, to which the dependencies applies.
        /// </summary>
        [DataMember]
        public String TargetVersion { get; set; }

        /// <summary>
        /// This collection stores version dependencies of options and the platform.
        /// </summary>
        [DataMember]
        public IList<Dependency> Dependencies { get; private set; }

    }
}
