/*
 * Runs the robot exchange from the command framework. The constructor resolves its services from
 * the container and stores the container statically, so the wizard can be built from it later.
 * GetCommandState enables the command only in the programming workspace, when a solution exists
 * but is not open and the cell has at least one device controller. Executing shows the wizard and,
 * only if the user confirms it, triggers deployment through another registered command.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Deployment;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Controls.Wizard;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard;
using BelneVel.RuntimeTools.Resources;
using BelneVel.Online;
using System;
using System.Linq;
using System.Windows;

namespace BelneVel.RuntimeTools.RobotExchange
{
	public class RobotExchangeCommand : Command
	{
		/// <summary>
		/// Static, so each new instance overwrites it and the last constructed command's container
		/// feeds every wizard opened afterwards.
		/// </summary>
		public static IContainer ContainerServices { get; set; }

		private readonly ISyritiaCommandManager commandManager;
		private readonly MessageLogger messageLogger = new MessageLogger("General", RobotExchangeConstants.RobotExchangeLogCategory);

		public RobotExchangeCommand(IContainer container)
		{
			ContainerServices = container;

			this.OriginalName = "RuntimeTools.RobotExchange";

			this.ObjectStore = container.Resolve<IObjectStore>();
			this.WorkspaceManagement = container.Resolve<IWorkspaceManagement>();
			this.AtomsServices = container.Resolve<IAtomsServices>();
			this.OnlineDevicesService = container.Resolve<IOnlineDevices>();
			this.commandManager = container.Resolve<ISyritiaCommandManager>();
		}

		public IAtomsServices AtomsServices { get; private set; }

		public IObjectStore ObjectStore { get; private set; }

		public IOnlineDevices OnlineDevicesService { get; private set; }

		public IWorkspaceManagement WorkspaceManagement { get; private set; }

		/// <summary>
		/// The checks run in order and the first that fails returns DontCare, so a null ObjectStore
		/// or Solution never reaches the later lookups. An open solution also returns DontCare.
		/// </summary>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			if (this.ObjectStore == null || this.ObjectStore.Solution == null || this.ObjectStore.Solution.IsOpen)
			{
				return CommandStates.DontCare;
			}

			if (this.WorkspaceManagement.ActiveWorkspace == null || !this.WorkspaceManagement.ActiveWorkspace.SystemName.Equals("WorkspaceProgramming"))
			{
				return CommandStates.DontCare;
			}

			if (this.AtomsServices.TheCell == null || this.AtomsServices.TheCell.DeviceControllers.Any() == false)
			{
				return CommandStates.DontCare;
			}

			return CommandStates.Enabled;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			// ShowWpfDialog returns a nullable bool, so a cancelled or closed dialog (false or
			// null) skips deployment entirely.
			bool? result = TheApplication.ShowWpfDialog(new WizardDialog(new RobotExchangeWizard.RobotExchangeWizard(ContainerServices)) { Width = 900, Height = 600, MinWidth = 500, MinHeight = 400 });

			if (result == true)
			{
				try
				{
					this.CallDeploymentCommand();
				}
				catch (Exception ex)
				{
					// Deployment failures are written to the message log and not rethrown, so the
					// command itself always finishes normally.
					this.messageLogger.AddError(ex.Message);
				}
			}
		}

		private void CallDeploymentCommand()
		{
			// Looks up the deployment command by its registered name on each call and runs it with
			// the Deploy parameter and no context.
			this.commandManager.GetCommandInfo("KrcOnline.Deploy").Command.Execute(null, DeploymentCommandParameters.Deploy);
		}
	}
}
