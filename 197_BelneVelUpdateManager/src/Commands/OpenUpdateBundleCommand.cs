using System;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.UpdateManager.BundleManagement;
using BelneVel.UpdateManager.BundleManagement.Model;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Öffnet die Dateien, die mit einem Updatebundle verbunden werden.
    /// </summary>
    public class OpenUpdateBundleCommand : Command
    {
        #region Constants

        /// <summary>
        /// Der Dokumenttyp des Updatebundles.
        /// </summary>
        protected const string DocumentType = ".updateBundle";

        /// <summary>
        /// Command of the bundle manager that this command delegates to.
        /// </summary>
        private const string LoadBundleCommand = "UpdateBundleManager.LoadBundle";
        #endregion

        #region Fields

        private readonly ISyritiaCommandManager commandManager;
        private readonly ICommandMediator commandMediator;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly ILandaliaMessageBoxLauncher messageBoxLauncher;
        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenUpdateBundleCommand"/> class.
        /// </summary>
        /// <param name="commandManager">Verwaltet die verfügbaren Kommandos.</param>
        /// <param name="commandMediator">Kommunikationsmittler.</param>
        /// <param name="fileSystemAccess">Zugriff auf das Dateisystem.</param>
        /// <param name="messageBoxLauncher">Die Nachrichtenbox.</param>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="commandMediator"/> Null ist</exception>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="commandManager"/> Null ist</exception>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="fileSystemAccess"/> Null ist</exception>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="messageBoxLauncher"/> Null ist</exception>
        public OpenUpdateBundleCommand([NotNull] ISyritiaCommandManager commandManager, [NotNull] ICommandMediator commandMediator, [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] ILandaliaMessageBoxLauncher messageBoxLauncher)
        {
            this.commandMediator = commandMediator ?? throw new ArgumentNullException(nameof(commandMediator));
            this.commandManager = commandManager ?? throw new ArgumentNullException(nameof(commandManager));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.messageBoxLauncher = messageBoxLauncher ?? throw new ArgumentNullException(nameof(messageBoxLauncher));
            this.OriginalName = "UpdateManager.OpenUpdateBundleCommand";
        }
        #endregion

        #region Vererbt von Command

        /// <summary>Überprüft, ob der Befehl ausführbar ist.</summary>
        /// <param name="context">Der Command-Kontext.</param>
        /// <param name="parameters">Optionale Befehlsparameter.</param>
        /// <returns>Der Status des Befehls.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Always hidden in the update monitor, whatever the bundle command would report.
            if (this.commandMediator.IsUpdateMonitor())
            {
                return CommandStates.Hidden | CommandStates.Disabled;
            }

            var rollout = this.commandMediator.GetRollout();
            // Without a loaded rollout there is no instruction file to open.
            if (rollout == null)
            {
                return CommandStates.Hidden | CommandStates.Disabled;
            }

            // Builds the same settings OnExecute will pass, so the reported state matches what
            // execution would do.
            var bundleSettings = new BundleSettings
            {
                OriginalFilePath = rollout.InstructionFile,
            };
            // The bundle name is derived from the file name of the instruction file path.
            bundleSettings.Name = bundleSettings.OriginalFileName;

            // The final state is whatever the load-bundle command reports for this document type
            // and these settings.
            return this.commandManager.GetCommandState(LoadBundleCommand, DocumentType, null, bundleSettings);
        }

        /// <summary>Wird von PerformCommand, falls der Befehl verfügbar, aufgerufen.</summary>
        /// <param name="context">Optionaler Kontext des Befehls.</param>
        /// <param name="parameters">Optionale Befehlsparameter.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // Not null-checked. It relies on GetCommandState having hidden the command when no
            // rollout is loaded.
            var rollout = this.commandMediator.GetRollout();

            var bundleSettings = new BundleSettings
            {
                OriginalFilePath = rollout.InstructionFile,
            };
            bundleSettings.Name = bundleSettings.OriginalFileName;
            // The extension is copied only when one could be derived from the path. Otherwise the
            // default of BundleSettings stays.
            if (bundleSettings.OriginalFileExtension.HasValue)
            {
                bundleSettings.Extension = bundleSettings.OriginalFileExtension.Value;
            }

            // Checked before delegating, so a missing file leads to a log entry and an error box
            // that shows the path, instead of a call to the bundle command.
            if (this.fileSystemAccess.FileExists(bundleSettings.OriginalFilePath))
            {
                this.commandManager.Execute(LoadBundleCommand, DocumentType, null, bundleSettings);
            }
            else
            {
                DebugLogger.WriteError("RolloutManager", "File not exists - " + bundleSettings.OriginalFilePath, 123);
                this.messageBoxLauncher.Show(BundleManagerResources.OpenBundleDialog_FileNotExistsErrorWhileOpeningBundle + " - " + bundleSettings.OriginalFilePath, BundleManagerResources.OpenBundleDialog_ErrorWhileOpeningBundle, LandaliaMessageBoxMessageType.Error);
            }
        }
        #endregion
    }
}
