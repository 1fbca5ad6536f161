/*
 * Creates a rollout from the targets selected in the update monitor. OnExecute copies each
 * selection into a connection info and seeds settings with a parallelism value read from
 * application settings. It then shows a settings dialog and, once the dialog is confirmed, asks
 * the rollout manager to create the rollout and opens it in an editor. Creation failures are
 * written to the debug log and shown in an error message box. An InvalidOperationException is
 * reported as a rollout name that already exists.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.Properties;
using BelneVel.UpdateManager.RolloutManagement.View;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.Controls.MessageBox;
namespace BelneVel.UpdateManager.Commands
{
    public class CreateRolloutCommand : TargetManagerCommand
    {
        private readonly ICommandMediator commandMediator;
        private readonly UpdateManagerComponent component;
        /// <summary>
        /// Records each successfully created rollout with its name, instruction set and target
        /// count.
        /// </summary>
        private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(CreateRolloutCommand));
        private readonly IUpdateManagerPersistence managerPersistence;
        [NotNull]
        private readonly ILandaliaMessageBoxLauncher messageBox;
        private readonly IRolloutManager rolloutManager;

        public CreateRolloutCommand(
            [NotNull] UpdateManagerComponent component,
            [NotNull] IUpdateManagerPersistence managerPersistence,
            [NotNull] IRolloutManager rolloutManager,
            [NotNull] ICommandMediator commandMediator,
            [NotNull] ILandaliaMessageBoxLauncher messageBox)
            : base(component.UiFramework)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            if (managerPersistence == null)
            {
                throw new ArgumentNullException(nameof(managerPersistence));
            }

            if (rolloutManager == null)
            {
                throw new ArgumentNullException(nameof(rolloutManager));
            }

            if (commandMediator == null)
            {
                throw new ArgumentNullException(nameof(commandMediator));
            }

            if (messageBox == null)
            {
                throw new ArgumentNullException(nameof(messageBox));
            }

            this.component = component;
            this.managerPersistence = managerPersistence;
            this.rolloutManager = rolloutManager;
            this.commandMediator = commandMediator;
            this.messageBox = messageBox;
            OriginalName = "UpdateManager.CreateRollout";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Enabled only in the update monitor view with at least one selected update target.
            if (commandMediator.IsUpdateMonitor() && commandMediator.GetSelectedUpdateTargets().Any())
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Targets are captured before the dialog opens, so they are fixed for this run.
            var targets = GetRolloutTargets();

            // A setting of "4" gives a parallelism of 4. A missing or non-numeric setting falls
            // back to 10.
            var settings = new RolloutSettings
                               {
                                   MaximumDegreeOfParallelism =
                                       GetConfigurationValue("DefaultRolloutParallelism") ?? 10
                               };

            // The dialog starts with an empty name in create mode, using the prefilled settings as
            // its starting values.
            var viewModel = new RolloutSettingsViewModel(
                string.Empty,
                settings,
                EditMode.Create,
                managerPersistence,
                rolloutManager,
                component.ImportDistributionDialog)
                                {
                                    IncludeCredentials = targets.Any(t => t.HasCredentials)
                                };

            // ShowWpfDialog returns a nullable bool. Only true continues; false or null leaves
            // everything unchanged.
            if (TheApplication.ShowWpfDialog(new RolloutSettingsView(viewModel)) == true)
            {
                var name = viewModel.Name;
                var instructionSetPath = viewModel.SelectedBundle.FullName;
                // The settings edited in the dialog replace the prefilled object, which only
                // served as its initial values.
                settings = viewModel.ToRolloutSettings();

                try
                {
                    // The rollout is opened in an editor only after creation succeeds and has been
                    // logged.
                    var rollout = rolloutManager.CreateRollout(name, instructionSetPath, targets, settings);
                    logger.Info("New rollout '{0}' for instruction set '{1}' with {2} target(s) created", name, instructionSetPath, targets.Count);
                    component.OpenOrActivateRolloutEditor(rollout);
                }
                catch (InvalidOperationException ex)
                {
                    DebugLogger.WriteError(ex);
                    messageBox.Show(
                        string.Format(Resources.RolloutNameAlreadyExists, name),
                        Resources.CreateRolloutCaption,
                        LandaliaMessageBoxMessageType.Error,
                        LandaliaMessageBoxButton.OK);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    messageBox.Show(
                        Resources.CreateRolloutUnknownError,
                        Resources.CreateRolloutCaption,
                        LandaliaMessageBoxMessageType.Error,
                        LandaliaMessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// int.TryParse returns false for a missing key (null) or text such as "ten", so the result
        /// is null and the caller's default applies. "12" gives 12.
        /// </summary>
        private static int? GetConfigurationValue(string key)
        {
            if (int.TryParse(ConfigurationManager.AppSettings[key], out var value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Address, server name, username and password are copied from each target's info into a
        /// new connection info. A null selection yields an empty list, so callers can still use Any
        /// and Count.
        /// </summary>
        private List<TargetConnectionInfo> GetRolloutTargets()
        {
            var selectedTargets = commandMediator.GetSelectedUpdateTargets();
            if (selectedTargets != null)
            {
                return new List<TargetConnectionInfo>(
                    selectedTargets.Select(
                        t => new TargetConnectionInfo(t.TargetInfo.Address)
                                               {
                                                   ServerName = t.TargetInfo.ServerName,
                                                   Password = t.TargetInfo.Password,
                                                   Username = t.TargetInfo.Username
                                               }));
            }
            return new List<TargetConnectionInfo>();
        }
    }
}
