using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;

namespace BelneVel.DeploymentPackage.Installer
{
	using Syritia.Components;
	using BelneVel.Contracts.DeviceInfoService;
	using BelneVel.Contracts.Properties;
	using System;
	using System.Xml.Serialization;

    /// <summary>
    /// Represents a DP component configuration for the installer strategy.
    /// </summary>
    [XmlRootAttribute("InstallerStrategy")]
    public class InstallerStrategyConfiguration : SyritiaComponentConfiguration
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallerStrategyConfiguration"/> class.
        /// </summary>
		public InstallerStrategyConfiguration() {
			// These defaults match the DefaultValue attributes below, so a configuration that
			// leaves these attributes out gets true for both.
			this.DeleteSurplusFiles = true;
			this.IgnoreExternalFiles = true;
		}
        #endregion
        #region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether surplus files within a synchronized directory should be deleted.
		/// </summary>
		/// <value>
		/// <c>true</c> if surplus files should be deleted; otherwise, <c>false</c>.
		/// </value>
		[XmlAttribute]
        [ConfigurationProperty("DeleteSurplusFiles", IsRequired = false)]
        [DefaultValue(true)]
        [Description("")]
		[Category("Installation")]
        public bool DeleteSurplusFiles { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether external files should be ignored.
        /// </summary>
        /// <value>
        /// <c>true</c> if external files should be ignored; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        [ConfigurationProperty("IgnoreExternalFiles", IsRequired = false)]
        [DefaultValue(true)]
        [Description("")]
		[Category("Installation")]
		public bool IgnoreExternalFiles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating add filter array.
        /// </summary>
        [XmlArrayItem(typeof(AddFilter))]
        [ConfigurationProperty("IgnoreFilter", IsRequired = false)]
        [Description("All declared files will be ignored during installation!")]
		[Category("Installation")]
		public AddFilter[] IgnoreFilter { get; set; }
        #endregion
    }

    /// <summary>
    /// Filter entries compare by Path, ignoring case.
    /// </summary>
    [Serializable]
    public class AddFilter : IEqualityComparer<AddFilter>
    {
        /// <summary>
        /// Gets or sets the AddInfoFile path.
        /// </summary>
        [XmlAttribute]
        public string Path { get; set; }

        #region Implementation of IEqualityComparer<in AddFilter>

        /// <inheritdoc cref="IEqualityComparer{T}.Equals(T, T)"/>
        public bool Equals(AddFilter x, AddFilter y)
        {
            if (x == null && y == null)
                return true;
            if (x == null || y == null)
                return false;

            return string.Equals(x.Path, y.Path, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <inheritdoc cref="IEqualityComparer{T}.GetHashCode(T)"/>
        public int GetHashCode(AddFilter obj)
        {
            // Lower-casing keeps the hash consistent with the case-insensitive Equals. A filter
            // with a null Path hashes by its comparer instance instead.
            if (obj == null)
                return 0;
            else if (obj.Path != null)
                return obj.Path.ToLowerInvariant().GetHashCode();
            else
                return GetHashCode();
        }

        #endregion
    }
}
