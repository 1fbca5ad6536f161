namespace BelneVel.KrcOnline.Deployment.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using Atoms.Device;
    using AtomsServices.Interfaces.Deployment;
    using Controls.Wizard.Contracts;
    using CoreUtil.ExceptionHandling;
    using CoreUtil.Logging;
    using JetBrains.Annotations;
    using BelneVel.Atoms;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.Online;
    using Properties;

    /// <summary>
    ///     This determines from which PC a RC code was generated to
    /// </summary>
    [ViewType(typeof(View.ControllerAssignmentView))]
    public class TargetAssignmentViewModel : DeploymentPageViewModel
    {
        private ObservableCollection<ITargetViewModel> controllersToAssign;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TargetAssignmentViewModel" /> class.
        /// </summary>
        /// <param name="controllers">The controllers.</param>
        /// <param name="onlineDevices">Queries the target device from an online source.</param>
        /// <param name="wizard">The wizard.</param>
        public TargetAssignmentViewModel(IEnumerable<ITargetViewModel> controllers,
                                         [NotNull] IOnlineDevices onlineDevices,
                                         IWizard wizard)
            : base(wizard)
        {
            if (onlineDevices == null)
            {
                throw new ArgumentNullException(nameof(onlineDevices));
            }

            this.OnlineDevices = onlineDevices;
            this.controllersToAssign = new ObservableCollection<ITargetViewModel>(controllers);

            foreach (var controller in this.controllersToAssign)
            {
                controller.PropertyChanged += this.OnPropertyChanged;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="DeploymentPageViewModel" /> can
        ///     do
        ///     next.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can do next; otherwise, <c>false</c>.
        /// </value>
        public override bool CanDoNext
        {
            get
            {
                // Any selected controller without a linked device blocks Next, even when others
                // are ready.
                var unassignedControllerSelected = this.ControllersToAssign.Any(c => c.IsSelectedForDeployment && !c.IsAssigned);
                if (unassignedControllerSelected)
                {
                    return false;
                }

                // With nothing selected Next is also disabled; an empty list gives false.
                return this.ControllersToAssign.Any(c => c.IsSelectedForDeployment);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="DeploymentPageViewModel" /> can
        ///     do
        ///     previous.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can do previous; otherwise, <c>false</c>.
        /// </value>
        public override bool CanDoPrevious
        {
            get { return false; }
        }

        /// <summary>Gets or sets the controllers to assign.</summary>
        /// <value>The controllers to assign.</value>
        public IList<ITargetViewModel> ControllersToAssign
        {
            get { return this.controllersToAssign; }
            // Replaces the collection without subscribing to PropertyChanged of the new items,
            // unlike the constructor.
            internal set { this.controllersToAssign = new ObservableCollection<ITargetViewModel>(value); }
        }

        /// <summary>
        ///     Gets the device controllers).
        /// </summary>
        /// <value>The controllers to deploy.</value>
        public IEnumerable<IDeviceController> DeviceControllers => this.ControllersToAssign.OfType<DeviceControllerTargetViewModel>().Select(x => x.Controller).Where(controller => controller != null);

        /// <summary>
        ///     Gets or sets the online devices.
        /// </summary>
        /// <value>The online devices.</value>
        private IOnlineDevices OnlineDevices { get; set; }

        /// <inheritdoc />
        /// <summary>
        ///     Navigate to the next step of the process.
        /// </summary>
        /// <returns>Returns a flag indicating whether to navigation forward sucseeed. </returns>
        public override bool Next()
        {
            this.UpdateCellIdentifier();
            return base.Next();
        }

        /// <inheritdoc />
        /// <summary>
        ///     Called used by the calling program to indicate that the page should prepare itself before it becomes visible
        /// </summary>
        public override void OnActivate()
        {
            base.OnActivate();
            foreach (var controller in this.DeviceControllers)
            {
                // A controller without a team counts as up to date; with a team, every team member
                // must be current.
                var isUpToDate = controller.Team == null || controller.Team.Controllers.All(c => !c.IsOutOfDate);

                if (!isUpToDate)
                {
                    this.DeploymentWizard.ShowMessage(new Message(Resources.DataConsistencyWarning, Severity.Warning));
                    // The warning stops auto-advance, so the user sees it before moving on.
                    return;
                }
            }

            this.DeploymentWizard.ShowMessage(null);
            if (this.DeploymentWizard.AutoNextEnabled)
            {
                // Blocks the calling thread for half a second before auto-navigating.
                Thread.Sleep(500);
                this.DeploymentWizard.NavigateToNextPage();
            }
        }

        /// <summary>
        ///     Gets the cell.
        /// </summary>
        /// <returns></returns>
        private ICell GetCell()
        {
            // Uses the first controller whose parent is a cell; the others are assumed to share
            // that cell.
            return this.DeviceControllers.Select(c => c.Parent as ICell).FirstOrDefault(c => c != null);
        }

        /// <summary>
        ///     Gets the online cell identifier.
        /// </summary>
        /// <returns></returns>
        private string GetOnlineCellId()
        {
            try
            {
                var onlineControllers = this.ControllersToAssign.OfType<DeviceControllerTargetViewModel>().Select(x => x.Controller);
                foreach (var onlineController in onlineControllers)
                {
                    // Returns the first cell id reported online; a lookup failure aborts the whole
                    // search.
                    var onlineDeviceInfo = this.OnlineDevices.GetTargetDevice(onlineController);
                    if (onlineDeviceInfo?.CellId != null)
                    {
                        return onlineDeviceInfo.CellId;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            // With no online cell id, a fresh GUID is used, so every call without one produces a
            // different identifier.
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        ///     Called when [property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, "IsSelectedForDeployment"))
            {
                // The warning applies only when some controller is deselected and a deselected or
                // selected controller belongs to a team.
                var dataNotConsisted = this.ControllersToAssign.Any(c => !c.IsSelectedForDeployment);

                if (dataNotConsisted)
                {
                    foreach (var controller in this.ControllersToAssign.OfType<DeviceControllerTargetViewModel>().Select(x => x.Controller))
                    {
                        if (controller?.Team != null)
                        {
                            this.DeploymentWizard.ShowMessage(new Message(Resources.DataConsistencyWarning, Severity.Warning));
                            return;
                        }
                    }
                }

                this.DeploymentWizard.ShowMessage(null);
            }
        }

        /// <summary>
        ///     Updates the cell identifier.
        /// </summary>
        private void UpdateCellIdentifier()
        {
            var cell = this.GetCell();
            if (cell == null)
            {
                return;
            }

            var identifier = this.GetOnlineCellId();
            // Writes only on change, avoiding a needless object store transaction and dirty flag.
            if (!identifier.Equals(cell.Identifier))
            {
                // Changes to the object store are made inside a transaction that is committed by
                // EndUpdate.
                using (var trans = new OsTrans(cell))
                {
                    cell.Identifier = identifier;
                    trans.EndUpdate();
                }
            }
        }
    }
}
