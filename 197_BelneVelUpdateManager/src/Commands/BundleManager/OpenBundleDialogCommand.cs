/*
 * Shows the dialog for picking a bundle, then passes the chosen settings on to the load command or
 * the create command. The settings object given to the dialog view model is the same one
 * forwarded, so whatever the dialog leaves in it decides the route through HasFile. Any failure
 * while that command runs is logged and shown in a message box. Each message names the selected
 * bundle and the bundle directory.
 */
using System;
using System.IO;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.UpdateManager.BundleManagement;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.BundleManagement.View;
using BelneVel.UpdateManager.BundleManagement.ViewModel;
using Newtonsoft.Json;

namespace BelneVel.UpdateManager.Commands.BundleManager
{
    [UsedImplicitly]
    public class OpenBundleDialogCommand : BundleCommand
    {
        /// <summary>
        /// Names of the commands this one dispatches to through SyritiaCommandManager.
        /// </summary>
        private const string CreateBundleCommand = "UpdateBundleManager.CreateBundle";
        private const string LoadBundleCommand = "UpdateBundleManager.LoadBundle";
        private readonly ILandaliaMessageBoxLauncher messageBox;

        public OpenBundleDialogCommand([NotNull] ISyritiaComponentFramework componentFramework, [NotNull] IExtendedContainer container)
            : base(componentFramework, container)
        {
            // Resolved once at construction, while the other services are resolved again on every
            // execution.
            messageBox = container.Resolve<ILandaliaMessageBoxLauncher>();
            OriginalName = "UpdateBundleManager.OpenBundleDialog";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var persistenceService = Container.Resolve<IBundlePersistence>();
            var bundleSettings = Container.Resolve<IBundleSettings>();
            var nameValidator = Container.Resolve<IBundleNameValidator>();

            var openfileViewModel = new OpenBundleDialogViewModel(persistenceService, BundleNameGenerator, bundleSettings, nameValidator);
            bool? dialogResult = TheApplication.ShowWpfDialog(new OpenBundleDialog(openfileViewModel));
            // A null result, where the dialog closed without a choice, counts as cancel, just like
            // false.
            if (!dialogResult.GetValueOrDefault(false))
            {
                return;
            }

            try
            {
                // HasFile true opens the existing file through the load command. False starts a
                // new bundle through the create command.
                SyritiaCommandManager.Execute(bundleSettings.HasFile ? LoadBundleCommand : CreateBundleCommand, DocumentType, null, bundleSettings);
            }
            catch (Exception ex) when (ex is InvalidDataException || ex is JsonSerializationException || ex is ArgumentNullException)
            {
                // The log text is built as, for example, "Invalid file type - A ( in D:\B )" when
                // SelectedBundle is A and BundleDirectoryPath is D:\B. The exception itself is
                // logged separately after it.
                DebugLogger.WriteError(
                    "BundleManager",
                    "Invalid file type - " + openfileViewModel.SelectedBundle + " ( in " + persistenceService.BundleDirectoryPath + " )",
                    123);
                DebugLogger.WriteError("BundleManager", ex);
                messageBox.Show(
                    BundleManagerResources.OpenBundleDialog_InvalidFileTypeErrorWhileOpeningBundle + " - " + openfileViewModel.SelectedBundle + " ( in " +
                    persistenceService.BundleDirectoryPath + " )",
                    BundleManagerResources.OpenBundleDialog_ErrorWhileOpeningBundle, LandaliaMessageBoxMessageType.Error);
            }
            catch (InvalidOperationException ex)
            {
                DebugLogger.WriteError(
                    "BundleManager",
                    "File not exists - " + openfileViewModel.SelectedBundle + " ( in " + persistenceService.BundleDirectoryPath + " ) ",
                    123);
                DebugLogger.WriteError("BundleManager", ex);
                // The user message puts the localized resource text in front of the same bundle
                // and directory details that were logged.
                messageBox.Show(
                    BundleManagerResources.OpenBundleDialog_FileNotExistsErrorWhileOpeningBundle + " - " + openfileViewModel.SelectedBundle + " ( in " +
                    persistenceService.BundleDirectoryPath + " ) ",
                    BundleManagerResources.OpenBundleDialog_ErrorWhileOpeningBundle, LandaliaMessageBoxMessageType.Error);
            }
            catch (Exception ex)
            {
                // Last handler, reached only by exceptions that neither earlier catch took.
                DebugLogger.WriteError(
                    "BundleManager",
                    "An unknown error occured while opening the bundle - " + openfileViewModel.SelectedBundle + " ( in " +
                    persistenceService.BundleDirectoryPath + " )",
                    123);
                DebugLogger.WriteError("BundleManager", ex);
                messageBox.Show(
                    BundleManagerResources.OpenBundleDialog_UnknownErrorWhileOpeningBundle + " - " + openfileViewModel.SelectedBundle + " ( in " +
                    persistenceService.BundleDirectoryPath + " )",
                    BundleManagerResources.OpenBundleDialog_ErrorWhileOpeningBundle, LandaliaMessageBoxMessageType.Error);
            }
        }
    }
}
