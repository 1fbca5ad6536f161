using System.Collections.Generic;

using BelneVel.AFApplicationCore.OptionHandling.DataContracts;

using Profile = BelneVel.AFApplicationCore.OptionHandling.DataContracts.OptionProfile;


namespace BelneVel.DeploymentPackage.OptionPackage.OptionProfile
{
    /// <summary>
    /// Provides additional properties about an option profile
    /// </summary>
    public class ExtendedOptionProfile : Profile
    {
        #region Fields

        /// <summary>
        /// A list of all Option packages in the profile
        /// </summary>
        private readonly IList<LandaliaOptionPackage> options;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedOptionProfile"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        /// <param name="isDefault">Indicates whether this is the default profile.</param>
        /// <param name="options">The options.</param>
        internal ExtendedOptionProfile(string name, string path, bool isDefault, IList<LandaliaOptionPackage> options)
            : base(name, path, isDefault)
        {
            // The list is kept by reference, so changes made through Options, such as the path
            // rewrite after a rename, show up in every holder of the same list.
            this.options = options;
        }

        #endregion

        #region

        /// <summary>
        /// Gets all option packages that are part of this profile.
        /// </summary>
        /// <value>
        /// All option packages that are part of this profile.
        /// </value>
        public IList<LandaliaOptionPackage> Options => this.options;

        /// <summary>
        /// Gets a value indicating whether this instance is the active profile.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is the active profile; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive { get; internal set; }

        #endregion
    }
}
