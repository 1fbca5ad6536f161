/*
 * Runs the update dialog while a background search fills its view model. When the user has chosen
 * a version, its setup is prepared and launched through the shell, and the application closes.
 * InstallVersion can also be called directly.
 */
using Syritia.Components;
using Syritia.UIFramework;

using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Common.WorkVisual;

using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace BelneVel.WorkVisualUpdaterComponent
{
   /// <summary>
   /// Shows the versions newer than the running one and installs the chosen one: its setup is started and the application closes.
   /// </summary>
   public class CheckForUpdatesCommand : Command
   {
      public const string CommandName = "BelneVel.WorkVisualUpdaterComponent.CheckForUpdates";

      private readonly IDialogManager dialogManager;
      private readonly IExtensionManager extensionManager;
      private readonly ISyritiaCommandManager commandManager;

      public CheckForUpdatesCommand(IDialogManager dialogManager, IExtensionManager extensionManager, ISyritiaCommandManager commandManager)
      {
         this.dialogManager = dialogManager;
         this.extensionManager = extensionManager;
         this.commandManager = commandManager;
         OriginalName = CommandName;
      }

      /// <summary>Prepares the setup of the version, starts it and closes the application; false when no setup could be prepared.</summary>
      public bool InstallVersion(UpdateInfoViewModel version)
      {
         // This is a fresh model with its own cancellation source, so the Cancel in OnExecute does
         // not stop the preparation; its dialog is a HiddenDialog rather than the visible control.
         var model = new UpdatePrepareViewModel(new StartupCheckHandling.HiddenDialog(), Dispatcher.CurrentDispatcher);
         var setupDirectory = model.PrepareInstallation(version);
         // For example, folder F and product name P give F\PSetup.msi; when no folder is returned,
         // there is no setup.
         var setup = setupDirectory == null ? null : Path.Combine(setupDirectory, _BuildInfo.ProductName + "Setup.msi");

         if (setup == null || !File.Exists(setup))
         {
            dialogManager.ShowMessage(null, Properties.Resources.NoUpdatesAvailable, Properties.Resources.CheckForUpdatesTitle, MessageType.Warning, Answer.Ok);
            return false;
         }

         // Shell execution opens the .msi through its file association, with the setup folder as
         // the working directory.
         Process.Start(new ProcessStartInfo(setup) { UseShellExecute = true, WorkingDirectory = setupDirectory });
         extensionManager.CloseApplication(false);
         return true;
      }

      protected override void OnExecute(object context, params object[] parameters)
      {
         var control = new UpdatePrepareControl();
         var model = new UpdatePrepareViewModel(control, Dispatcher.CurrentDispatcher);
         control.DataContext = model;

         // The search runs on the thread pool, so the dialog can show while results arrive through
         // the view model's dispatcher.
         Task.Run(() => model.LoadAvailableUpdates());
         dialogManager.ShowDialog(control, Properties.Resources.CheckForUpdatesTitle);
         // Stops a search that is still running once the dialog has returned.
         model.Cancel();

         if (control.ChosenVersion != null)
         {
            InstallVersion(control.ChosenVersion);
         }
      }
   }
}
