using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Contains installation information to an OptionData instance.
    /// </summary>
    public class OptionInstallationInfo
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionInstallationInfo"/> class.
        /// </summary>
        /// <param name="optionData">
        /// The option data.
        /// </param>
        /// <param name="installationAction">
        /// The <see cref="InstallationAction"/> for this option.
        /// </param>
        public OptionInstallationInfo(OptionData optionData, InstallationAction installationAction)
        {
            // Neither argument is checked, so OptionData may be null here; the values cannot be
            // changed after construction.
            OptionData = optionData;
            InstallationAction = installationAction;
        }
        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets the option data.
        /// </summary>
        public OptionData OptionData { get; private set; }

        /// <summary>
        /// Gets the <see cref="InstallationAction"/> for this option.
        /// </summary>
        public InstallationAction InstallationAction { get; private set; }

        #endregion Public Properties
    }
}
