using System;
using System.Windows;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.WorkVisualCommonUI;

namespace BelneVel.ToolBaseManagement.ViewModel.Dialogs
{
    /// <summary>
    /// Base class for the load data dialogs
    /// </summary>
    public abstract class FrameAndLoadDataDialogViewModel : FrameDialogViewModel
    {
        private bool isLoadDataDeterminationVisible;
        private LdcViewModel ldcViewModel;
        private LoadDataDeterminationViewModel loadDataDetermination;
        private LoadDataViewModel loadDataViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameAndLoadDataDialogViewModel" /> class.
        /// </summary>
        /// <param name="header">The header.</param>
        protected FrameAndLoadDataDialogViewModel([NotNull] string header)
            : base(header)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="FrameAndLoadDataDialogViewModel" /> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="physicalObject">The physical object.</param>
        protected FrameAndLoadDataDialogViewModel([NotNull] string header, [NotNull] Atoms.PhysicalObject.IPhysicalObject physicalObject)
            : base(header, physicalObject)
        {
        }

        /// <summary>
        /// Displays if the LoadDataDetermination functionality is supported
        /// </summary>
        public bool IsLoadDataDeterminationVisible
        {
            get { return isLoadDataDeterminationVisible; }
            set
            {
                if (value.Equals(isLoadDataDeterminationVisible))
                {
                    return;
                }

                isLoadDataDeterminationVisible = value;

                FirePropertyChanged(() => IsLoadDataDeterminationVisible);

                // Keeps the determination view model in step with visibility, so the option is
                // only offered when it is shown. Reading LoadDataDetermination here may create it,
                // with IsSupported already matching the new value.
                LoadDataDetermination.IsSupported = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        [UsedImplicitly]
        public bool IsReadOnly
        {
            get
            {
                // Reads as read-only when either child is, so a mixed state counts as read-only.
                // The setter always forces both children to the same value.
                return LoadDataViewModel.IsReadOnly || FrameViewModel.IsReadOnly;
            }
            set
            {
                LoadDataViewModel.IsReadOnly = value;
                FrameViewModel.IsReadOnly = value;
                FirePropertyChanged(() => IsReadOnly);
            }
        }

        /// <summary>
        /// Gets or sets the LDC.
        /// </summary>
        /// <value>The LDC.</value>
        public LdcReaction Ldc
        {
            get { return LdcViewModel.Ldc; }
            set
            {
                if (LdcViewModel.Ldc == value)
                {
                    return;
                }

                LdcViewModel.Ldc = value;
                // Notifies LdcViewModel rather than Ldc, so bindings go through the child view
                // model and see the new value.
                FirePropertyChanged(() => LdcViewModel);
            }
        }

        /// <summary>
        /// Gets or sets the LDC.
        /// </summary>
        /// <value>The LDC.</value>
        public LdcViewModel LdcViewModel
        {
            get { return ldcViewModel ?? (ldcViewModel = new LdcViewModel()); }
            set
            {
                if (ldcViewModel == value)
                {
                    return;
                }

                ldcViewModel = value;
                FirePropertyChanged(() => LdcViewModel);
            }
        }

        /// <summary>
        /// Gets or sets the load data.
        /// </summary>
        /// <value>The load data.</value>
        public Atoms.PhysicalObject.LoadData LoadData
        {
            get { return LoadDataViewModel.LoadData; }
            set
            {
                if (LoadDataViewModel.LoadData == value)
                {
                    return;
                }

                LoadDataViewModel.LoadData = value;
                FirePropertyChanged(() => LoadData);
            }
        }

        /// <summary>
        /// Gets or sets the load data determination.
        /// </summary>
        /// <value>The load data determination.</value>
        public LoadDataDeterminationViewModel LoadDataDetermination
        {
            get
            {
                // Created lazily and seeded from the current visibility flag, so it starts with
                // the right IsSupported whichever property is read first.
                return loadDataDetermination ?? (loadDataDetermination = new LoadDataDeterminationViewModel
                {
                    IsSupported = IsLoadDataDeterminationVisible
                });
            }
            set
            {
                if (Equals(value, loadDataDetermination))
                {
                    return;
                }

                loadDataDetermination = value;
                FirePropertyChanged(() => LoadDataDetermination);
            }
        }

        /// <summary>
        /// Gets or sets the load data view model.
        /// </summary>
        /// <value>The load data view model.</value>
        public LoadDataViewModel LoadDataViewModel
        {
            get { return loadDataViewModel ?? (loadDataViewModel = new LoadDataViewModel()); }
            set
            {
                if (loadDataViewModel == value)
                {
                    return;
                }

                loadDataViewModel = value;
                FirePropertyChanged(() => LoadDataViewModel);
            }
        }

        /// <summary>
        /// Gets or sets the load mode.
        /// </summary>
        public LoadDataMode LoadMode
        {
            get
            {
                return LoadDataDetermination.Mode;
            }
            set
            {
                if (LoadDataDetermination.Mode == value)
                {
                    return;
                }

                LoadDataDetermination.Mode = value;
                // Notifies LoadDataViewModel rather than LoadMode, so bindings on the load data
                // panel re-evaluate when the mode changes.
                FirePropertyChanged(() => LoadDataViewModel);
            }
        }

        /// <summary>
        /// Takes over the configuration and closes the dialog
        /// </summary>
        protected override void Apply()
        {
            // If user wants to change load data from computed to manually, we need to ask him first before making the change permanent
            if (LoadDataViewModel.HasChanged() && LoadMode != LoadDataMode.None && LoadMode != LoadDataMode.Manual)
            {
                // Only reached when load data was edited while the mode is a computed one, meaning
                // neither None nor Manual. Answering No returns without closing, so the dialog
                // stays open and the mode stays as it was.
                var result = LandaliaMessageBox.Show(
                    Resources.ComputedLoadDataChangedDescription,
                    Resources.ComputedLoadDataChangedTitle,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question);

                if (result == MessageBoxResult.No)
                {
                    return;
                }

                // Switching to Manual keeps the edited values from being treated as computed data
                // after the dialog closes.
                LoadMode = LoadDataMode.Manual;
            }

            FireRequestClose(false);
        }

        /// <summary>
        /// In the dialog, the Ok button should only be visible if the frame dialog and the load dialog
        /// are valid. If the LoadDataDetermination is also used it also needs be valid.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </returns>
        protected override bool CanApply()
        {
            // Each part must be valid on its own: the frame view model, the load data view model
            // and the dialog-level validation.
            return FrameViewModel.IsValid && LoadDataViewModel.IsValid && IsValid;
        }
    }
}
