using System;
using System.Xml.Serialization;

using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    /// <summary>Provides additional information about controller version.</summary>
    public class ControllerVersionAdapter : CanExecuteEnabledPropertyChangedNotifier
    {
        #region Fields

        private ControllerType controllerType;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="ControllerVersionAdapter"/> class.</summary>
        public ControllerVersionAdapter()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ControllerVersionAdapter" /> class.</summary>
        /// <param name="controllerType">Type of the controller.</param>
        /// <param name="displayVersion">The version.</param>
        public ControllerVersionAdapter(ControllerType controllerType, string displayVersion)
        {
            // The backing field is set directly, so construction raises no change notification.
            this.controllerType = controllerType;
            this.DisplayVersion = displayVersion;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the type of the controller.</summary>
        /// <value>The type of the controller.</value>
        public ControllerType ControllerType
        {
            get
            {
                return this.controllerType;
            }

            set
            {
                this.controllerType = value;
                this.FirePropertyChanged(() => this.ControllerType);
            }
        }

        /// <summary>Gets the version as sort criteria.</summary>
        /// <value>The version as sort criteria.</value>
        [XmlIgnore]
        public Version VersionAsSortCriteria
        {
            get
            {
                // This throws if DisplayVersion is null or not in the form System.Version accepts,
                // for example "8.3.1".
                return new Version(this.DisplayVersion);
            }
        }

        /// <summary>Gets or sets the display version.</summary>
        /// <value>The display version.</value>
        public string DisplayVersion { get; set; }

        #endregion

        #region methods

        /// <summary>Returns a <see cref="System.String"/> that represents this instance.</summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // This gives the controller type, a space and the display version, formatted with the
            // invariant culture.
            return "{0} {1}".FormatInvariant(this.ControllerType, this.DisplayVersion);
        }
        #endregion
    }
}
