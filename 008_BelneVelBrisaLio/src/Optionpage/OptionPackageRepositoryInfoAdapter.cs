/*
 * Wraps one stored repository entry for editing on the option profile page. RepositoryPath writes
 * straight through to the wrapped OptionPackageRepositoryInfo, so the stored entry changes with
 * each edit. Each path change then asks the owning view model to validate all repositories.
 * HasInvalidPath is a flag set from outside with notification. User name and password live only in
 * this adapter and are never written to the entry.
 */
using BelneVel.CoreUtil.Windows;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;

namespace BelneVel.BrisaLio.Optionpage
{
    /// <summary>
    /// One option package repository as the option profile page edits it: the stored repository entry and
    /// the credentials typed for it. Changing the path validates the page's repositories again.
    /// </summary>
    public class OptionPackageRepositoryInfoAdapter : NotifyPropertyChanged
    {
        /// <summary>
        /// The page view model that is told about path changes. The path setter calls it without a
        /// null check, so it must be given.
        /// </summary>
        private readonly OptionProfileOptionsViewModel owner;
        private bool hasInvalidPath;
        private string serverUserName;
        private string serverPassword;

        public OptionPackageRepositoryInfoAdapter(OptionProfileOptionsViewModel owner, OptionPackageRepositoryInfo optionPackageRepositoryInfo,
            ICredentialsProviderFactory credentialsProviderFactory, int index)
        {
            this.owner = owner;
            this.OptionPackageRepositoryInfo = optionPackageRepositoryInfo;
        }

        public OptionPackageRepositoryInfo OptionPackageRepositoryInfo { get; }

        /// <summary>
        /// Read-only, because the name comes from the wrapped entry.
        /// </summary>
        public string RepositoryName => this.OptionPackageRepositoryInfo.RepositoryName;

        public string RepositoryPath
        {
            get => this.OptionPackageRepositoryInfo.RepositoryPath;
            set
            {
                this.OptionPackageRepositoryInfo.RepositoryPath = value;
                // Notification happens before validation, so handlers of the path change still see
                // the old HasInvalidPath values.
                this.FirePropertyChanged();
                this.owner.ValidateRepositoryInfos();
            }
        }

        public bool HasInvalidPath
        {
            get => this.hasInvalidPath;
            set
            {
                this.hasInvalidPath = value;
                this.FirePropertyChanged();
            }
        }

        public string ServerUserName
        {
            get => this.serverUserName;
            set
            {
                this.serverUserName = value;
                this.FirePropertyChanged();
            }
        }

        public string ServerPassword
        {
            get => this.serverPassword;
            set
            {
                this.serverPassword = value;
                this.FirePropertyChanged();
            }
        }
    }
}
