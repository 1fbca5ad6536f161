using JetBrains.Annotations;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.DeviceInfo
{
    /// <summary>
	/// Informations about dependent packages.
	/// </summary>
	[DataContract(Namespace = "BelneVel.Contracts"), DebuggerDisplay("Type = {DependencyType} Identifier = {Identifier}")]
    public class Dependency
    {
        /// <summary>
        /// Parameterless CTOR
        /// </summary>
        public Dependency()
        {
            Versions = new List<DependencyVersion>();
        }

        /// <summary>
        /// CTOR, uses copy
        /// </summary>
        /// <param name="source">The Source to copy from.</param>
        public Dependency([NotNull] Dependency source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            DependencyType = source.DependencyType;
            Identifier = source.Identifier;
            IgnoreDependencyInWoVOptionManagement = source.IgnoreDependencyInWoVOptionManagement;
            // Deep copy of the version list; a null list becomes empty, so copies never share
            // version entries with the source.
            Versions = source.Versions != null
                ? (from v in source.Versions select new DependencyVersion(v)).ToList()
                : new List<DependencyVersion>();
        }

        /// <summary>Type of the group the dependency belongs to.</summary>
        [DataMember]
        public DependencyType DependencyType { get; set; }

        /// <summary>
        /// Unique ID of the dependency. 
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Collection of supported and not supported versions of the dependency
        /// </summary>
        [DataMember]
        public List<DependencyVersion> Versions { get; set; }

		/// <summary>
		/// Flag indicating whether this dependency should be checked in the WoV option activation mechanism
        /// </summary>
		[DataMember]
        public bool IgnoreDependencyInWoVOptionManagement { get; set; }
		/// <summary>
		/// The data contract serializer does not run constructors, so a payload without Versions
		/// would otherwise leave the list null.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext c)
		{
			if (Versions == null)
			{
				Versions = new List<DependencyVersion>();
			}
		}
    }
}
