/*
 * Immutable install or uninstall instruction for one package, with the condition and the upgrade,
 * error and restart behaviour it runs under. The static factories fix the action and fill in
 * defaults, and JSON reading goes through the attributed constructor and the converter on Package.
 */
using BelneVel.Update.Core.Converters;
using Newtonsoft.Json;

namespace BelneVel.Update.Core
{
    public class UpdateInstruction : IUpdateInstruction
    {
        /// <summary>
        /// Json.NET builds instructions through this constructor; its concrete UpdatePackage
        /// parameter gives the deserializer a type it can create, which an interface cannot be.
        /// </summary>
        [JsonConstructor]
        public UpdateInstruction(string packageName, string packageType, InstallationAction desiredAction, string condition,
            UpgradeStrategy upgradeStrategy, ErrorBehaviour errorBehaviour, RestartBehaviour restartBehaviour, UpdatePackage package)
        {
            PackageName = packageName;
            PackageType = packageType;
            DesiredAction = desiredAction;
            Condition = condition;
            UpgradeStrategy = upgradeStrategy;
            ErrorBehaviour = errorBehaviour;
            RestartBehaviour = restartBehaviour;
            Package = package;
        }

        /// <summary>
        /// An instruction on a package known only through its interface (the bundle manager builds its packages so).
        /// </summary>
        public UpdateInstruction(string packageName, string packageType, InstallationAction desiredAction, string condition,
            UpgradeStrategy upgradeStrategy, ErrorBehaviour errorBehaviour, RestartBehaviour restartBehaviour, IUpdatePackage package)
        {
            PackageName = packageName;
            PackageType = packageType;
            DesiredAction = desiredAction;
            Condition = condition;
            UpgradeStrategy = upgradeStrategy;
            ErrorBehaviour = errorBehaviour;
            RestartBehaviour = restartBehaviour;
            Package = package;
        }

        public string PackageName { get; }

        public string PackageType { get; }

        public InstallationAction DesiredAction { get; }

        public string Condition { get; }

        public UpgradeStrategy UpgradeStrategy { get; }

        public ErrorBehaviour ErrorBehaviour { get; }

        public RestartBehaviour RestartBehaviour { get; }

        /// <summary>
        /// Json.NET hands this property to UpdatePackageJsonConverter instead of its default
        /// handling.
        /// </summary>
        [JsonConverter(typeof(UpdatePackageJsonConverter))]
        public IUpdatePackage Package { get; }

        /// <summary>
        /// Install with the defaults: keep existing data, stop on error, automatic restart.
        /// </summary>
        public static IUpdateInstruction CreateInstalledInstruction(string packageName, string packageType, string condition,
            UpdatePackage package)
        {
            // These are the same defaults that LoadFromXml in UpdateInstructionSet falls back to
            // when an instruction element lacks these attributes.
            return CreateInstalledInstruction(packageName, packageType, condition, UpgradeStrategy.KeepExistingData,
                ErrorBehaviour.StopExecuting, RestartBehaviour.Automatic, package);
        }

        public static IUpdateInstruction CreateInstalledInstruction(string packageName, string packageType, string condition,
            UpgradeStrategy upgradeStrategy, ErrorBehaviour errorBehaviour, RestartBehaviour restartBehaviour, UpdatePackage package)
        {
            // The action is fixed to Install; only the other settings come from the caller.
            return new UpdateInstruction(packageName, packageType, InstallationAction.Install, condition, upgradeStrategy,
                errorBehaviour, restartBehaviour, package);
        }

        /// <summary>
        /// An uninstall carries no package.
        /// </summary>
        public static IUpdateInstruction CreateUninstallInstruction(string packageName, string packageType, string condition)
        {
            // Delegates with stop-on-error and automatic restart as defaults.
            return CreateUninstallInstruction(packageName, packageType, condition, ErrorBehaviour.StopExecuting, RestartBehaviour.Automatic);
        }

        /// <summary>
        /// An uninstall carries no package.
        /// </summary>
        public static IUpdateInstruction CreateUninstallInstruction(string packageName, string packageType, string condition,
            ErrorBehaviour errorBehaviour, RestartBehaviour restartBehaviour)
        {
            // The upgrade strategy is fixed to KeepExistingData and the package is null, so
            // SaveAsXml writes no Package element for this instruction.
            return new UpdateInstruction(packageName, packageType, InstallationAction.Uninstall, condition,
                UpgradeStrategy.KeepExistingData, errorBehaviour, restartBehaviour, null);
        }

        public override string ToString()
        {
            // For an uninstall the package is null and the parentheses stay empty, as in
            // "Uninstall Foo [Type] ()".
            return $"{DesiredAction} {PackageName} [{PackageType}] ({Package})";
        }
    }
}
