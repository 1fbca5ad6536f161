/*
 * Holds one editable update instruction for the bundle editor and exposes it through IInstruction;
 * each setter stores its value and raises a property-change notification through the base class.
 * Three constructors fill the fields from different sources: a blank user-defined entry, a package
 * offered by a provider, or an instruction read back from a loaded bundle. Each source sets its
 * own defaults for action, error handling and provider label, so changing a default means picking
 * the matching constructor. Package, Icon, ProviderName and Size are set only at construction and
 * have no setters.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.Core;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.Contracts;

namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
    public class InstructionViewModel : NotifyPropertyChanged, IInstruction
    {
        /// <summary>
        /// Pack URI of an icon resource in this assembly, used whenever no package icon is
        /// available; PackageViewModel carries the same value.
        /// </summary>
        private const string DefaultIcon = "pack://application:,,,/BelneVel.UpdateManager;component/Resources/BoxUpdate.ico";

        private string checksum;
        private ChecksumType checksumType;
        private string condition;
        private InstallationAction desiredAction;
        private string downloadUrl;
        private ErrorBehaviour errorBehaviour;
        private RestartBehaviour restartBehaviour;
        private string packageFormat;
        private string packageName;
        private string packageType;
        private UpgradeStrategy upgradeStrategy;
        private string version;

        /// <summary>
        /// Builds an empty instruction for the user to fill in. No package is attached, text fields
        /// start empty, the format defaults to zip and the type to option, and Size is 0. Its
        /// action is Enable with StopExecuting on error, unlike the package constructor's Install
        /// with RollBack.
        /// </summary>
        public InstructionViewModel()
        {
            Package = null;
            packageName = string.Empty;
            checksum = string.Empty;
            checksumType = ChecksumType.None;
            downloadUrl = string.Empty;
            packageFormat = "zip";
            version = string.Empty;

            condition = "IsInstalled";
            desiredAction = InstallationAction.Enable;
            errorBehaviour = ErrorBehaviour.StopExecuting;
            restartBehaviour = RestartBehaviour.Automatic;
            packageType = "option";
            upgradeStrategy = UpgradeStrategy.KeepExistingData;
            Icon = DefaultIcon;
            ProviderName = BundleManagerResources.InstructionViewModel_ProviderName_UserDefined;
            Size = 0L;
        }

        /// <summary>
        /// Seeds the instruction from a provider package. Download details come from
        /// package.DownloadInfo, and name, type and version come from the package itself; the
        /// action defaults to Install with RollBack on error.
        /// </summary>
        public InstructionViewModel([NotNull] IPackage package, string providerName)
        {
            Package = package ?? throw new ArgumentNullException(nameof(package));
            checksum = package.DownloadInfo.Checksum;
            // ChecksumType arrives as text and is parsed ignoring case, so text that differs from
            // a member name only in letter case still matches. When parsing fails, the out
            // argument leaves checksumType at the enum's default value, and because the result is
            // discarded no error is raised.
            _ = Enum.TryParse(package.DownloadInfo.ChecksumType, true, out checksumType);
            downloadUrl = package.DownloadInfo.DownloadUrl;
            packageFormat = package.DownloadInfo.PackageFormat;
            packageName = package.Name;
            packageType = package.Type;
            version = package.Version;
            // A package without its own icon falls back to the resource pack URI.
            Icon = package.Icon ?? DefaultIcon;
            ProviderName = providerName;
            Size = package.DownloadInfo.Size;

            condition = "IsInstalled";
            desiredAction = InstallationAction.Install;
            errorBehaviour = ErrorBehaviour.RollBack;
            restartBehaviour = RestartBehaviour.Automatic;
            upgradeStrategy = UpgradeStrategy.KeepExistingData;
        }

        /// <summary>
        /// Rebuilds an instruction read back from a saved bundle. Package stays null here, Icon
        /// uses the default, Size is 0, and the provider label marks the entry as loaded.
        /// </summary>
        public InstructionViewModel([NotNull] IUpdateInstruction updateInstruction)
        {
            if (updateInstruction == null)
            {
                throw new ArgumentNullException(nameof(updateInstruction));
            }

            // Package may be null on a loaded instruction; the null-conditional reads then leave
            // checksum, URL, format and version null and the checksum type None.
            checksum = updateInstruction.Package?.Checksum;
            checksumType = updateInstruction.Package?.ChecksumType ?? ChecksumType.None;
            downloadUrl = updateInstruction.Package?.DownloadUrl;
            packageFormat = updateInstruction.Package?.PackageFormat;
            version = updateInstruction.Package?.Version;
            packageName = updateInstruction.PackageName;
            packageType = updateInstruction.PackageType;
            // A null or empty condition is replaced by BundleViewModel.ForceInstallString, so a
            // loaded instruction never shows a blank condition.
            condition = string.IsNullOrEmpty(updateInstruction.Condition) ? BundleViewModel.ForceInstallString : updateInstruction.Condition;
            desiredAction = updateInstruction.DesiredAction;
            errorBehaviour = updateInstruction.ErrorBehaviour;
            restartBehaviour = updateInstruction.RestartBehaviour;
            upgradeStrategy = updateInstruction.UpgradeStrategy;
            Icon = DefaultIcon;
            ProviderName = BundleManagerResources.InstructionViewModel_ProviderName_Loaded;
            Size = 0L;
        }

        [ExcludeFromCodeCoverage]
        public string Checksum
        {
            get { return checksum; }

            set
            {
                checksum = value;

                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public ChecksumType ChecksumType
        {
            get { return checksumType; }

            set
            {
                checksumType = value;

                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public string Condition
        {
            get { return condition; }

            set
            {
                condition = value;

                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public InstallationAction DesiredAction
        {
            get { return desiredAction; }

            set
            {
                desiredAction = value;

                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public string DownloadUrl
        {
            get { return downloadUrl; }

            set
            {
                downloadUrl = value;

                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public ErrorBehaviour ErrorBehaviour
        {
            get { return errorBehaviour; }

            set
            {
                errorBehaviour = value;

                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public RestartBehaviour RestartBehaviour
        {
            get { return restartBehaviour; }

            set
            {
                restartBehaviour = value;

                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public string PackageName
        {
            get { return packageName; }

            set
            {
                // Only this setter skips the notification when the value is unchanged (ordinal
                // string equality); the other setters raise PropertyChanged on every assignment,
                // even of the same value.
                if (packageName == value)
                {
                    return;
                }

                packageName = value;
                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public string PackageFormat
        {
            get { return packageFormat; }

            set
            {
                packageFormat = value;

                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public string PackageType
        {
            get { return packageType; }

            set
            {
                packageType = value;

                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public UpgradeStrategy UpgradeStrategy
        {
            get { return upgradeStrategy; }

            set
            {
                upgradeStrategy = value;

                FirePropertyChanged();
            }
        }

        [ExcludeFromCodeCoverage]
        public string Version
        {
            get { return version; }

            set
            {
                version = value;

                FirePropertyChanged();
            }
        }

        /// <summary>
        /// Set only by the package constructor; it is null for blank and loaded instructions.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public IPackage Package { get; }
        [ExcludeFromCodeCoverage]
        public object Icon { get; }
        [ExcludeFromCodeCoverage]
        public string ProviderName { get; }
        [ExcludeFromCodeCoverage]
        public ulong Size { get; }
    }
}
