/*
 * Shows the IO offset dialog when the catalog side holds KRC entries and, after the user confirms,
 * collects in Conflicts the connected signals of the conflicting target entries. The first
 * overload shows the window through the application's WPF dialog service; the second takes any
 * function that shows a window and returns its result.
 */
namespace BelneVel.PartialProjectHandler.IoOffset
{
    using System.Collections.Generic;
    using System.Linq;

    using Atoms.Device;

    using Contracts;

    using AFApplicationCore;

    using CoreUtil.ExtensionMethods;

    using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    public class OffsetControlLauncher : IIoOffsetControlLauncher
    {
        public OffsetControlLauncher()
        {
            Conflicts = new List<ISignal>();
        }

        public List<ISignal> Conflicts { get; }

        public bool? ShowDialogIfAnySignals(
            IProjectsHandler projectConfig,
            IProjectsHandler catalogConfig,
            IDeviceController catalogController,
            IDeviceController projectController)
        {
            return this.ShowDialogIfAnySignals(
                projectConfig,
                catalogConfig,
                catalogController,
                projectController,
                TheApplication.ShowWpfDialog);
        }

        public bool? ShowDialogIfAnySignals(
            IProjectsHandler projectConfig,
            IProjectsHandler catalogConfig,
            IDeviceController catalogController,
            IDeviceController projectController,
            System.Func<System.Windows.Window, bool?> showWpfDialog)
        {
            // Cleared on each call, so Conflicts only reflects the latest dialog.
            this.Conflicts.Clear();
            // The project is passed as target and the catalog as source, matching the view model's
            // parameter order.
            OffsetViewModel viewModel = new OffsetViewModel(projectConfig, catalogConfig, catalogController, projectController);

            // Without source entries no dialog opens, and true is returned as if the user had
            // confirmed.
            if (viewModel.SourceSignalsList.Any())
            {
                OffsetControl offsetControl = new OffsetControl(viewModel)
                                                  {
                                                      WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
                                                  };
                bool? result = showWpfDialog(offsetControl);

                // A false or null dialog result is returned unchanged and leaves Conflicts empty.
                if (result == true)
                {
                    this.DetectConflicts(viewModel);
                }

                return result;
            }

            return true;
        }

        private void DetectConflicts(OffsetViewModel offsetViewModel)
        {
            offsetViewModel.ConflictItems.ForEach(x =>
            {                              
                this.Conflicts.AddRange(x.ConflictTargetSignals.Select(y => y.ConnectedSignal));
            });
        }        
    }
}
