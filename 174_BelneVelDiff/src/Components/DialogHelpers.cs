using System.IO;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Properties;
using BelneVel.Diff.ViewModels;
using BelneVel.Diff.ViewModels.Commands;
using BelneVel.Diff.Views;
using System;
using System.Windows;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Diff.Components
    {
    /// <summary>
    /// Supportive methods for <see cref="DiffDialog" />
    /// </summary>
    public static class DialogHelpers
        {
        /// <summary>
        /// Result is the solution's directory combined with the solution name, e.g. connection
        /// string dir\file with name N gives dir\N.
        /// </summary>
        public static string GetMergeProtocolDirectory(IObjectStore objectStore)
            {
            var solutionConnectionString = objectStore.Solution.ConnectionString;
            // GetDirectoryName yields null or empty for a missing or root path, and IsNullOrEmpty
            // covers both.
            var solutionFullPath = Path.GetDirectoryName(solutionConnectionString);
            // if no solution is loaded than the directory path is empty
            if (string.IsNullOrEmpty(solutionFullPath))
                {
                // use DefaultSolutionDirectory instead
                solutionFullPath = objectStore.Configuration.DefaultSolutionDirectory;
                }
            return Path.Combine(solutionFullPath, objectStore.Solution.Name);
            }

        /// <summary>
        /// Opens the diff - dialog for selecting actual and compare machine from instances.
        /// </summary>
        /// <param name="selectionControlViewModel">The selection control view model.
        ///  This will be connected with the used dialog.</param>
        /// <param name="compareService">the refactored compare service class, scaling down compare methodds to only
        /// "string" lists as input. the transformation is done in here, beginning at v3.0.1
        ///- meant to be the first step for CR REQ 52075: REF: Compares should work on "file" level
        /// </param>
        /// <param name="objectStore">The currently loaded object store.</param>
        /// <returns>The complete information necessary for a merge.</returns>
        [CanBeNull]
        public static MergeOptions OpenDiffDialogSelection(SelectionControlViewModel selectionControlViewModel, string mergeProtocolDirectory,
            [NotNull] Func<IKinematicMachine, IComparisonResult> compareFunction,[NotNull] ICompareService compareService ,[NotNull] IObjectStore objectStore, Func<bool> useExpertView)
            {
            // create a new instance

            using (var diffDialogViewModel = new DiffDialogViewModel(mergeProtocolDirectory, compareService, objectStore))
                {
                // connect the selection control view model
                diffDialogViewModel.SelectionControlViewModel = selectionControlViewModel;

                // The commands are set on the view models before the dialog is created, so the
                // dialog sees them from the start.
                selectionControlViewModel.OpenFileDialogCommand =
                    new OpenFileDialogCommand(selectionControlViewModel, diffDialogViewModel);

                var showCompareResultControlCommand = new ShowCompareResultControlCommand(diffDialogViewModel, compareFunction,
                    useExpertView, objectStore);
                diffDialogViewModel.ShowCompareResultControlCommand = showCompareResultControlCommand;

                // open the dialog (modal)
                var mergeDiaglog = new DiffDialog(diffDialogViewModel)
                    {
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    Title = Resources.CompareKinematicMachineDialogTitle
                    };

                // The view model can already be cancelled at this point. The dialog is then not
                // shown and the result is normally null.
                if (!diffDialogViewModel.Cancel)
                    {
                    TheApplication.ShowWpfDialog(mergeDiaglog);
                    }

                // return the results
                return diffDialogViewModel.MergeControlViewModel?.MergeOptions;
                }
            }
        }
    }
