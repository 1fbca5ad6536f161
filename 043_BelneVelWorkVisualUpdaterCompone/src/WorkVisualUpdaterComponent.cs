/*
 * Checks for updates after the application starts and reports a newer version as an analysis
 * notification offering install or ignore. Initialize only hooks events. Once startup completes
 * and the stored flag is on, the UI's Loaded event captures the dispatcher, arranges cancellation
 * on termination and starts the check on a pool thread. Ignoring a version stores its name so
 * later reports skip it, and installing goes through the lazily created check-for-updates command.
 */
using Syritia.Components;
using Syritia.UIFramework;

using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Common.WorkVisual;
using BelneVel.ProjectAnalysis;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.WorkVisualUpdaterComponent.Configuration;
using BelneVel.WorkVisualUpdaterComponent.StartupCheckHandling;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace BelneVel.WorkVisualUpdaterComponent
{
   public class WorkVisualUpdaterComponent : SyritiaComponent
   {
      private CancellationTokenSource cancellationSource;
      private IEnumerable commands;

      private INotificationService notificationService;
      private CheckForUpdatesCommand checkForUpdatesCommand;

      /// <summary>
      /// Created on first access; building the list also creates checkForUpdatesCommand, which
      /// StartInstallation relies on.
      /// </summary>
      public override IEnumerable Commands => commands ?? (commands = GetCommands());

      public INotificationService NotificationService
        => notificationService ?? (notificationService = GetNotificationService());

      private IUIFramework2 uiFramework2;
      private System.Windows.Threading.Dispatcher currentDispatcher;

      public IUIFramework2 UiFramework2 => uiFramework2 ?? (uiFramework2 = GetService(typeof(IUIFramework2)) as IUIFramework2);

      public override void Initialize()
      {
         // Nothing is registered in a non-interactive run, so no check ever happens there.
         if (!ComponentFramework.UserInteractive) return;

         ComponentFramework.StartupCompleting += (sender, args) =>
         {
            // Settings are read when startup completes rather than in Initialize.
            var config = UpdateSettingsConfiguration.Read(ConfigurationService);
            if (!config.CheckForUpdatesOnStartup) return;

            UiFramework2.Loaded += (s1, args1) =>
            {
               // Captured on the thread raising Loaded and handed to the update view model that
               // runs on the pool thread.
               currentDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
               cancellationSource = new CancellationTokenSource();
               // Terminating the application cancels the token source.
               ComponentFramework.Terminating += (s2, args2) => cancellationSource?.Cancel(false);
               Task.Run(() => CheckForAvailableUpdate());
            };
         };
      }

      private void CheckForAvailableUpdate()
      {
         System.Threading.Thread.Sleep(5000);

         // HiddenDialog turns any Close call from the view model into a no-op, since no window
         // exists.
         var model = new UpdatePrepareViewModel(new HiddenDialog(), currentDispatcher);
         // The task is already in a own thread so we just call it synchronous
         model.LoadAvailableUpdates();

         // If no best version is known right after loading, a one-shot handler waits for the
         // BestVersion change, detaches itself and reports then; it never fires if that property
         // doesn't change.
         if (model.BestVersion == null)
         {
            PropertyChangedEventHandler handler = null;
            handler = (sender, args) =>
            {
               if (args.PropertyName != nameof(UpdatePrepareViewModel.BestVersion)) return;

               model.PropertyChanged -= handler;
               ReportAvailableUpdate(model.BestVersion);
            };
            model.PropertyChanged += handler;
         }
         else
         {
            ReportAvailableUpdate(model.BestVersion);
         }
      }

      private void ReportAvailableUpdate(UpdateInfoViewModel updateVersion)
      {
         if (updateVersion == null) return;

         // Settings are read again here so that ignores saved since startup apply; this same
         // instance is the one IgnoreVersion later updates.
         var settings = UpdateSettingsConfiguration.Read(ConfigurationService);

         // The match is by exact display name.
         if (settings.IgnoredVersions.Contains(updateVersion.VersionName)) return;

         var result = new UpdateAvailableResult(new UpdateAvailableAnalyzer(), "UpdateAvailable", ResultType.Informational, Properties.Resources.UpdateAvailable + ": " + updateVersion.VersionName);

         // Each solution's action runs only when the user picks it.
         result.Solutions.Add(new Solution(Properties.Resources.InstallThisVersion, o => StartInstallation(updateVersion), null));
         result.Solutions.Add(new Solution(Properties.Resources.IgnoreThisVersion, o => IgnoreVersion(updateVersion, settings, result), null));

         NotificationService.AddNotification(result);
      }

      private bool IgnoreVersion(UpdateInfoViewModel updateVersion, UpdateSettingsConfiguration settings, UpdateAvailableResult result)
      {
         // The name is appended and the whole settings object saved; the result is then marked so
         // it is dropped after the next analysis.
         settings.IgnoredVersions.Add(updateVersion.VersionName);
         settings.Save(ConfigurationService);
         result.CanBeRemoved = true;

         return true;
      }

      /// <summary>
      /// Reading Commands forces GetCommands to run first, so checkForUpdatesCommand exists; the
      /// outcome is whatever InstallVersion returns.
      /// </summary>
      private bool StartInstallation(UpdateInfoViewModel updateModel)
         => Commands != null && checkForUpdatesCommand != null && checkForUpdatesCommand.InstallVersion(updateModel);

      private IEnumerable<Command> GetCommands()
      {
         checkForUpdatesCommand = new CheckForUpdatesCommand((IDialogManager)GetService(typeof(IDialogManager)), (IExtensionManager)GetService(typeof(IExtensionManager)), (ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager)));
         return new Command[] { checkForUpdatesCommand };
      }

      private INotificationService GetNotificationService()
         => ComponentFramework.GetComponent<ProjectAnalysisComponent>("BelneVel.ProjectAnalysis.ProjectAnalysisComponent")?.AnalyzerViewModel;
   }
}
