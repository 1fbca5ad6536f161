using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
	/// <summary>
	/// A get latest version resolution.
	/// </summary>
	/// <seealso cref="DeploymentConflictResolution" />
	public class GetLatestVersionResolution : DeploymentConflictResolution
    {
		/// <summary>
		/// The command manager.
		/// </summary>
		private readonly ISyritiaCommandManager commandManager;

		/// <summary>
		/// The device controller.
		/// </summary>
		private readonly IDeviceController deviceController;

		/// <summary>
		/// Initializes a new instance of the <see cref="GetLatestVersionResolution" /> class.
		/// </summary>
		/// <param name="commandManager">The command manager.</param>
		/// <param name="deviceController">The device controller.</param>
		public GetLatestVersionResolution([NotNull] ISyritiaCommandManager commandManager, [NotNull]  IDeviceController deviceController)
			: base(Properties.Resources.MergeControllerWithLatestVersionHeader, Properties.Resources.MergeControllerWithLatestVersionDescription)
        {
            this.commandManager = commandManager;
            this.deviceController = deviceController;
        }

		/// <inheritdoc />
		public override void ResolveOverride()
        {
            commandManager.GetCommandInfo("CellConfiguration.GetLatestVersion").Command.Execute(null, deviceController);
        }      
    }
}
