/*
 * Installs, lists and removes option packages (.kop files) with no user interaction, writing every
 * step to the logger taken from the settings. The constructor loads the user repository's packages
 * into a list of installed options. It then gives one set of helpers to both a multi-file
 * installer view model and a remover, so installs and removals share the same dependency checker,
 * file info builder and installer factory. Install hands file paths to the view model, accepts
 * update questions itself, logs each item's status once and ends with a success tally. Uninstall
 * matches names against the loaded list and removes each match together with its dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.OptionPackages.ViewModels;
using BelneVel.AFApplicationCore.OptionHandling;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using OptionProfile = BelneVel.AFApplicationCore.OptionHandling.DataContracts.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages
{
   public class SynchronousScriptingOptionInstaller
   {
      private readonly ConsistencyChecker consistencyChecker = new ConsistencyChecker();

      private readonly DependencyChecker dependencyChecker = new DependencyChecker();
      private readonly OptionProfileManager optionProfileManager;
      private readonly ILogger logger;
      private readonly IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover;
      /// <summary>
      /// Snapshot of the packages in the user repository, rebuilt by UpdateInstalledOptionPackages.
      /// Install passes it to the view model, and Uninstall both searches it and passes it to the
      /// remover.
      /// </summary>
      private readonly List<InstalledOptionData> installedOptions = new List<InstalledOptionData>();
      /// <summary>
      /// Items whose status has already been logged, so the finished-event handler and the result
      /// loop in Install never both log the same item.
      /// </summary>
      private readonly List<OptionPackageInstallItem> installItemStatusPrinted = new List<OptionPackageInstallItem>();
      private readonly MultiFileInstallerViewModel viewModel;
      private readonly KopFileInfoBuilder kopFileInfoBuilder = new KopFileInfoBuilder();

      public SynchronousScriptingOptionInstaller(
         IOptionCatalogStore catalogStore,
         IServiceProvider serviceProvider,
         KopManagementActions kopSettings)
      {
         var optionPackageAccess = OptionPackageAccess.Instance;
         logger = kopSettings.Logger;
         // Field initializers have already run at this point, so installedOptions exists and can
         // be filled before the helpers below are built.
         UpdateInstalledOptionPackages();
         IExtensionManager extensionManager = serviceProvider.GetService<IExtensionManager>();
         IFileSystemAccess fileSystemAccess = new FileSystemAccess();

         optionProfileManager = new OptionProfileManager(
            OptionProfileSelector.GetInstance(),
            fileSystemAccess,
            optionPackageAccess);

         var extensionManagerDependencyChecker = new ExtensionManagerDependencyChecker(catalogStore);

         var factory = new KopFileInstallerFactory(serviceProvider);
         // createBackup is passed as true, so removals made from this class always request a
         // backup.
         optionAndOptionDependenciesRemover = new OptionAndOptionDependenciesRemover(
            dependencyChecker,
            extensionManager,
            extensionManagerDependencyChecker,
            factory,
            kopFileInfoBuilder,
            fileSystemAccess,
            createBackup: true);

         IOptionProfileAdapterCreator optionProfileAdapterCreator = new OptionProfileAdapterCreator();
         // The view model receives the same dependency checker, file info builder, factory,
         // profile manager and remover as the rest of this class, so both paths work on shared
         // instances. Only the ExtensionManagerDependencyChecker is created again from the same
         // catalog store.
         viewModel = new MultiFileInstallerViewModel(
                  consistencyChecker,
                  optionPackageAccess,
                  kopFileInfoBuilder,
                  new ExtensionManagerDependencyChecker(catalogStore),
                  factory,
                  catalogStore,
                  dependencyChecker,
                  extensionManager,
                  optionProfileManager,
                  optionAndOptionDependenciesRemover,
                  optionProfileAdapterCreator);
      }

      /// <summary>
      /// Clears and refills installedOptions from the user repository. Each package becomes an
      /// entry with PreparationState.None, the two false flags and the package name copied into
      /// Name.
      /// </summary>
      private void UpdateInstalledOptionPackages()
      {
         var optionPackages = OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.UserPackages);
         installedOptions.Clear();
         foreach (var optionPackage in optionPackages)
         {
            var installedOptoinData = new InstalledOptionData(optionPackage, PreparationState.None, false, false)
            {
               Name = optionPackage.Name
            };
            installedOptions.Add(installedOptoinData);
         }
      }

      /// <summary>
      /// Stays at its previous value when Install gets an empty list or Uninstall finds no match,
      /// because those paths return before assigning it.
      /// </summary>
      public bool Success { get; private set; }

      public void Install(List<string> files)
      {
         // An empty list is only logged. A null list makes Any throw an ArgumentNullException.
         if (!files.Any())
         {
            logger.WriteInfo("No option package (*.kop) found.");
            return;
         }

         // If the view model raises InstallationStarted, every item in its list at that moment is
         // hooked to OptionPackageInstallationFinished, so finished items log their status as they
         // complete.
         viewModel.InstallationStarted += (o, args) =>
         {
            viewModel.OptionPackageInstallItems.ForEach(item =>
            {
               item.InstallationFinished += OptionPackageInstallationFinished;
            });
         };

         logger.WriteInfo(string.Empty);
         // GetCurrentProfile uses Single, so this line throws unless exactly one profile is
         // active.
         logger.WriteInfo(string.Format("Installing {0} option(s) in profile '{1}':", files.Count, GetCurrentProfile().Name));
         logger.WriteInfo(string.Join(", ", files.Select(filePath => System.IO.Path.GetFileName(filePath) ?? "")));
         logger.WriteInfo(string.Empty);


         // Starts out true and turns false as soon as any item's status is an error. The final
         // value goes into Success.
         bool success = true;
         viewModel.AddOptionsSynchronously(files, installedOptions);
         foreach (var optionPackageInstallItem in viewModel.OptionPackageInstallItems)
         {
            switch (optionPackageInstallItem.InstallationStatus)
            {
               // Nobody answers the update question in a scripted run, so the update is accepted
               // here. The item leaves the printed set so that its status after the update is
               // logged again. The update command runs inside this branch, and the item counts as
               // a failure only if its status after the update is an error.
               case InstallationState.QuestionUpdatePackage:
                  installItemStatusPrinted.Remove(optionPackageInstallItem);
                  logger.WriteWarning("Replacing an already installed version of " + optionPackageInstallItem.OptionPackage.Name + ":");
                  optionPackageInstallItem.ValidUpdateCommand.Execute(null);
                  if (IsError(optionPackageInstallItem.InstallationStatus))
                  {
                     success = false;
                  }
                  break;

               default:
                  // Items still in the None state are not printed. Their state is still checked as
                  // an error below, but IsError treats None as no error.
                  if (optionPackageInstallItem.InstallationStatus != InstallationState.None)
                  {
                     PrintStatusOnce(optionPackageInstallItem);
                     PrintApplicationRestartNeeded(optionPackageInstallItem.ApplicationRestartNeeded);
                     PrintRebootNeeded(optionPackageInstallItem.RebootNeeded);
                  }
                  if (IsError(optionPackageInstallItem.InstallationStatus))
                  {
                     success = false;
                  }
                  break;
            }
         }

         // Only Installed and AlreadyInstalled count as successes. For example, three files ending
         // Installed, AlreadyInstalled and ConsistencyError log "2/3 successful" and set Success
         // to false.
         int countSuccess = viewModel.OptionPackageInstallItems.Count(IsInstalled);
         int countFile = viewModel.OptionPackageInstallItems.Count;

         logger.WriteInfo(string.Empty);
         logger.WriteInfo(string.Format("Installation completed {0}/{1} successful.", countSuccess, countFile));

         Success = success;
      }

      private void PrintApplicationRestartNeeded(bool isApplicationRestartNeeded)
      {
         if (isApplicationRestartNeeded)
         {
            logger.WriteWarning("Application restart required to complete operation.");
         }
      }

      private void PrintRebootNeeded(bool isRebootNeeded)
      {
         if (isRebootNeeded)
         {
            logger.WriteWarning("Reboot required to complete operation.");
         }
      }

      /// <summary>
      /// Reloads the repository first, so the listing reflects the current state and not the
      /// snapshot from construction.
      /// </summary>
      public void ShowAll()
      {
         UpdateInstalledOptionPackages();

         // Every entry built by UpdateInstalledOptionPackages starts in PreparationState.None, so
         // this count matches the number of lines printed below.
         int count = installedOptions.Count(o => o.PreparationState == PreparationState.None);
         logger.WriteInfo(string.Empty);
         logger.WriteInfo(string.Format("Option profile '{0}' contains {1} option(s):", GetCurrentProfile().Name, count));

         foreach (var installedOption in installedOptions)
         {
            logger.WriteInfo(installedOption.Name + " (V" + installedOption.Version + ")");
         }

         logger.WriteInfo(string.Empty);
         Success = true;
      }

      /// <summary>
      /// Single throws when no profile or more than one profile is marked active.
      /// </summary>
      private ExtendedOptionProfile GetCurrentProfile()
      {
         return optionProfileManager.GetProfiles().Single(p => p.IsActive);
      }

      public void Uninstall(List<string> kopsToUninstall)
      {
         // Names are matched case-insensitively against the current installedOptions list, so
         // "abc" matches an installed "ABC". Names with no matching package are ignored.
         var installedOptionsToRemove = installedOptions.Where(o => kopsToUninstall.Contains(o.Name, StringComparer.OrdinalIgnoreCase)).ToList();
         if (installedOptionsToRemove.Count == 0)
         {
            logger.WriteInfo(string.Format("None of the following {0} options matched an installed package in profile '{1}':", kopsToUninstall.Count, GetCurrentProfile().Name));
            foreach (string kop in kopsToUninstall)
            {
               logger.WriteInfo(kop);
            }
            logger.WriteInfo("No option package uninstalled.");
            return;
         }

         logger.WriteInfo(string.Empty);
         logger.WriteInfo(string.Format("Removing {0} option(s) and dependencies from profile '{1}':", installedOptionsToRemove.Count, GetCurrentProfile().Name));
         logger.WriteInfo(string.Join(", ", installedOptionsToRemove.Select(option => option.Name ?? "")));
         logger.WriteInfo(string.Empty);

         // Handlers are attached to every installed option, not only to the targets, so a
         // dependency whose PreparationState changes during removal is logged as well.
         foreach (InstalledOptionData option in installedOptions)
         {
            option.PropertyChanged += (s, z) =>
            {
               if (z.PropertyName == "PreparationState")
               {
                  logger.WriteInfo(string.Format("{0} V{1}\t\t{2}", option.Name, option.Version, option.PreparationState));
               }
            };
         }

         // Each target is removed with the full installedOptions list, so the remover can find the
         // options that depend on it. Restart and reboot warnings are then printed from the
         // target's own flags.
         foreach (var installedOptionDataToRemove in installedOptionsToRemove)
         {
            optionAndOptionDependenciesRemover.RemoveOptionAndDependencies(installedOptionDataToRemove, installedOptions);
            PrintApplicationRestartNeeded(installedOptionDataToRemove.ApplicationRestartRequired);
            PrintRebootNeeded(installedOptionDataToRemove.RebootRequired);

         }

         logger.WriteInfo(string.Empty);
         // Set to true once the loop finishes; the outcome of the removal calls does not change
         // it.
         Success = true;
      }

      private static bool IsInstalled(OptionPackageInstallItem item)
      {
         return item.InstallationStatus == InstallationState.AlreadyInstalled || item.InstallationStatus == InstallationState.Installed;
      }

      /// <summary>
      /// Both question states count as errors, because an unanswered question in a scripted run
      /// means the package was not installed.
      /// </summary>
      private bool IsError(InstallationState state)
      {
         switch (state)
         {
            case InstallationState.ConsistencyError:
            case InstallationState.Skipped:
            case InstallationState.QuestionUpdatePackage:
            case InstallationState.QuestionRemoveDependencies:
            case InstallationState.InstallationError:
               return true;
         }

         return false;
      }

      /// <summary>
      /// Error states and the two question states go to WriteError, Skipped goes to WriteWarning,
      /// and every other state, including Installed, goes to WriteInfo.
      /// </summary>
      private void Log(InstallationState state, string message)
      {
         switch (state)
         {
            case InstallationState.ConsistencyError:
            case InstallationState.QuestionUpdatePackage:
            case InstallationState.QuestionRemoveDependencies:
            case InstallationState.InstallationError:
               logger.WriteError(message);
               break;

            case InstallationState.Skipped:
               logger.WriteWarning(message);
               break;

            default:
               logger.WriteInfo(message);
               break;
         }
      }

      /// <summary>
      /// Logs a finished item's status and then unsubscribes, so each item reports through this
      /// handler at most once. A sender that is not an OptionPackageInstallItem is ignored.
      /// </summary>
      private void OptionPackageInstallationFinished(object sender, EventArgs e)
      {
         var optionPackageInstallItem = sender as OptionPackageInstallItem;
         if (optionPackageInstallItem == null)
         {
            return;
         }

         PrintStatusOnce(optionPackageInstallItem);

         optionPackageInstallItem.InstallationFinished -= OptionPackageInstallationFinished;
      }

      /// <summary>
      /// Writes the option name and status with a severity chosen by Log. For items that are not
      /// installed, a second line carries ErrorMessage, or an empty line when it is null. The item
      /// is then recorded so later calls skip it.
      /// </summary>
      private void PrintStatusOnce(OptionPackageInstallItem item)
      {
         if (installItemStatusPrinted.Contains(item))
            return;

         Log(item.InstallationStatus, item.OptionName + "\t\t" + item.InstallationStatus);

         if (!IsInstalled(item))
            Log(item.InstallationStatus, item.ErrorMessage ?? "");

         installItemStatusPrinted.Add(item);
      }
   }
}
