/*
 * Keeps an observable list of PhysicalBaseAndToolViewModel entries for the cell's physical
 * objects, leaving out robots, and exposes that list as one container column with a header, an
 * icon and an add command. The constructor fills the list from ICell.PhysicalObjects and then
 * subscribes to PhysicalObjectsChanged and ObjectStoreChanged. Those handlers add or remove
 * entries as objects come and go, and refresh an entry when a geometric state of its object
 * changes. Filter flags set on this container are copied to every entry whenever they change.
 * Dispose detaches both handlers and disposes each entry, so it must be called before the
 * container is dropped.
 */
namespace BelneVel.ToolBaseManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using BelneVel.AFApplicationCore;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.Interfaces.CellServices;
    using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.ToolBaseManagement.Properties;
    using BelneVel.ToolBaseManagement.View.Dialogs;
    using BelneVel.ToolBaseManagement.ViewModel.Dialogs;
    using ICommand = System.Windows.Input.ICommand;

    /// <summary>
    /// IsController returns false, which is how this column differs from the per-controller
    /// reference columns built next to it in ToolBaseManagementViewModel.
    /// </summary>
    public class PhysicalObjectsInCellContainerViewModel : NotifyPropertyChanged, IToolBaseObjectsContainer
    {
        /// <summary>
        /// Created on first read of AddPhysicalObjectCommand and reused after that.
        /// </summary>
        private ICommand addPhysicalObjectCommand;

        /// <summary>
        /// Backing field for GeometricFrameAndToolFilters; entries created later receive this value
        /// through their constructor.
        /// </summary>
        private GeometricFrameAndToolFilters geometricFrameAndToolFilters;

        public PhysicalObjectsInCellContainerViewModel(
            ICell theCell,
            ICellServices cellServices,
            IToolBaseManagement toolBaseManagementService,
            ICommonResourceService2 resourceService,
            ICommandProvider commandProvider,
            IUICommandProvider uiCommandProvider,
            GeometricFrameAndToolFilters geometricFrameAndToolFilters,
            IObjectStore objectStore)
        {
            this.TheCell = theCell;
            this.CellServices = cellServices;
            this.ToolBaseManagementService = toolBaseManagementService;
            this.ResourceService = resourceService;
            this.CommandProvider = commandProvider;
            this.UiCommandProvider = uiCommandProvider;
            this.ObjectStore = objectStore;
            // This is assigned before PhysicalObjects exists, so the setter's null check skips
            // propagation here; the entries created below get the value through their constructor
            // instead.
            this.GeometricFrameAndToolFilters = geometricFrameAndToolFilters;

            this.PhysicalObjects = new ObservableCollection<PhysicalBaseAndToolViewModel>();
            // Non-robot kinematic machines go in first and all other objects after them, so
            // machines head the list. A machine with no kinematic nodes is still skipped inside
            // AddPhysicalObjectsViewModel.
            foreach (IKinematicMachine kinematicMachine in this.TheCell.PhysicalObjects.OfType<IKinematicMachine>().Where(m => !m.IsRobot))
            {
                this.AddPhysicalObjectsViewModel(kinematicMachine);
            }

            // Robots are IKinematicMachine, so excluding every kinematic machine here keeps them
            // out, and the machines already added above are not added a second time.
            foreach (IPhysicalObject physicalObject in this.TheCell.PhysicalObjects.Where(po => !(po is IKinematicMachine)))
            {
                this.AddPhysicalObjectsViewModel(physicalObject);
            }

            this.CellServices = cellServices;
            // Subscriptions are made only after the initial fill. Events raised from here on keep
            // the list in step, and Dispose detaches these handlers again.
            this.CellServices.PhysicalObjectsChanged += this.OnPhysicalObjectsChanged;

            this.ObjectStore.ObjectStoreChanged += this.OnObjectStoreChanged;
        }

        /// <summary>
        /// The command is built on first use. Its can-execute check always allows execution.
        /// </summary>
        public ICommand AddPhysicalObjectCommand => this.addPhysicalObjectCommand ??
                                                    (this.addPhysicalObjectCommand = new RelayCommand(this.AddPhysicalObjectWithDialog, this.CanAddPhysicalObject));

        public ICellServices CellServices { get; set; }

        public ICommandProvider CommandProvider { get; set; }

        public GeometricFrameAndToolFilters GeometricFrameAndToolFilters
        {
            get
            {
                return this.geometricFrameAndToolFilters;
            }

            set
            {
                // Only a changed value is stored and copied to the entries. Assigning the same
                // value again does nothing.
                if (this.geometricFrameAndToolFilters != value)
                {
                    this.geometricFrameAndToolFilters = value;
                    if (this.PhysicalObjects != null)
                    {
                        foreach (PhysicalBaseAndToolViewModel physicalObjectVM in this.PhysicalObjects)
                        {
                            physicalObjectVM.GeometricFrameAndToolFilters = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The longer header is chosen when any controller in the cell passes
        /// ViewModelHelper.IsCompatibleVersion against "8.5.0". ToolBaseManagementViewModel uses
        /// the same test to decide whether the external offset drivers filter is created.
        /// </summary>
        public string Header => this.TheCell.DeviceControllers.Any(
            c => ViewModelHelper.IsCompatibleVersion(
                "8.5.0",
                c.FirmwareVersion,
                true))
                                      ? Resources.PhysicalObjectsAndExternalOffsetDriversInCell
                                      : Resources.PhysicalObjectsInCell;


        /// <summary>
        /// Relative path to the column icon, resolved by whatever view binds ImageSource.
        /// </summary>
        public string ImageSource => @"../Resources/ToolBaseObjects.ico";

        public bool IsController => false;

        public IObjectStore ObjectStore { get; private set; }

        public ObservableCollection<PhysicalBaseAndToolViewModel> PhysicalObjects { get; private set; }

        public ICell TheCell { get; set; }

        public IToolBaseManagement ToolBaseManagementService { get; set; }

        public ICommonResourceService2 ResourceService { get; set; }

        public IUICommandProvider UiCommandProvider { get; set; }

        /// <summary>
        ///     Unbinds the event handlers to the cell services.
        /// </summary>
        public void Dispose()
        {
            // Detaching both handlers stops the cell services and the object store from calling
            // into this instance after disposal.
            this.CellServices.PhysicalObjectsChanged -= this.OnPhysicalObjectsChanged;
            this.ObjectStore.ObjectStoreChanged -= this.OnObjectStoreChanged;

            foreach (PhysicalBaseAndToolViewModel vm in this.PhysicalObjects)
            {
                vm.Dispose();
            }
        }

        /// <summary>
        ///     Adds the physical object with dialog.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void AddPhysicalObjectWithDialog(object obj)
        {
            // The dialog only collects a display name; the cell is changed after the user
            // confirms.
            PhysicalObjectDialogViewModel dialogVM =
                new PhysicalObjectDialogViewModel(string.Format(Resources.AddPhysicalObjectToCellHeader));
            
            // Only an explicit true result adds an object; any other dialog result leaves the cell
            // untouched.
            if (TheApplication.ShowWpfDialog(new PhysicalObjectDialog(dialogVM)) == true)
            {
                // No entry is added here. The list grows only through the constructor or
                // OnPhysicalObjectsChanged.
                var addPhysicalObjectCommand = this.CommandProvider.GetCommand<IAddPhysicalObjectToCellCommand>();
                addPhysicalObjectCommand.Execute(dialogVM.DisplayName);
            }
        }

        /// <summary>
        ///     Adds the physical objects view model.
        /// </summary>
        /// <param name="physicalObject">The physical object.</param>
        private void AddPhysicalObjectsViewModel(IPhysicalObject physicalObject)
        {
            IKinematicMachine kinematicMachine = physicalObject as IKinematicMachine;
            // Read as: not a machine, or a non-robot machine that has at least one kinematic node.
            // For example, a plain fixture passes; a non-robot machine with 0 nodes is skipped; a
            // robot is always skipped.
            if (kinematicMachine == null || !kinematicMachine.IsRobot && kinematicMachine.KinematicNodes.Count > 0)
            {
                PhysicalBaseAndToolViewModel viewModel = new PhysicalBaseAndToolViewModel(
                    physicalObject,
                    this.ToolBaseManagementService,
                    this.ResourceService,
                    this.CommandProvider,
                    this.UiCommandProvider,
                    this.GeometricFrameAndToolFilters);

                // The Add is routed through TheApplication.Synchronize instead of being called
                // directly, because this method also runs from the PhysicalObjectsChanged handler.
                TheApplication.Synchronize(this.PhysicalObjects.Add, viewModel);
            }
        }

        /// <summary>
        ///     Determines whether this instance [can add physical object] the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Returns if the user can add a physical object to the cell.</returns>
        private bool CanAddPhysicalObject(object obj)
        {
            return true;
        }

        /// <summary>
        ///     Gets the control view model.
        /// </summary>
        /// <param name="physicalObject">The physical object.</param>
        /// <returns>Returns the corresponding view model.</returns>
        private PhysicalBaseAndToolViewModel GetViewModel(IPhysicalObject physicalObject)
        {
            // Linear search by Equals on the wrapped object; null when no entry wraps it, for
            // example for a robot.
            PhysicalBaseAndToolViewModel vm = this.PhysicalObjects.FirstOrDefault(physicalBaseAndToolViewModel => physicalBaseAndToolViewModel.PhysicalObject.Equals(physicalObject));
            return vm;
        }

        /// <summary>
        ///     Determines whether the physical object should be shown in the view's physical container.
        /// </summary>
        /// <param name="physicalObject">The physical object.</param>
        /// <returns>Returns true if the physical object is not a robot.</returns>
        private bool IsObjectToShowHere(IPhysicalObject physicalObject)
        {
            // Unlike the check in AddPhysicalObjectsViewModel, this one ignores the kinematic node
            // count. A non-robot machine with 0 nodes counts as shown here but never gets an
            // entry.
            IKinematicMachine kinematicMachine = physicalObject as IKinematicMachine;
            if (kinematicMachine == null)
            {
                return true;
            }

            return !kinematicMachine.IsRobot;
        }

        /// <summary>
        ///     Called when [object store changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            // Update PhysicalBaseAndToolViewModel dependent on IGeometricState
            foreach (IGeometricState geometricState in e.ChangedDomainObjects.OfType<IGeometricState>())
            {
                // States without a physical object are skipped, and vm?. covers objects that have
                // no entry, such as robots.
                if (geometricState.PhysicalObject != null)
                {
                    PhysicalBaseAndToolViewModel vm = this.GetViewModel(geometricState.PhysicalObject);
                    vm?.Refresh();
                }
            }
        }

        /// <summary>
        ///     Called when [physical objects changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The Physical objects changed event arguments.</param>
        private void OnPhysicalObjectsChanged(object sender, PhysicalObjectsChangedEventArgs<IPhysicalObject> e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    {
                        // NewIndex is the position of the added object in the updated list.
                        IPhysicalObject newObject = e.CurrentValues[e.NewIndex];

                        // Robots are dropped here. AddPhysicalObjectsViewModel applies its own
                        // check again before creating an entry.
                        if (!this.IsObjectToShowHere(newObject))
                        {
                            return;
                        }

                        this.AddPhysicalObjectsViewModel(newObject);
                        break;
                    }

                case ListChangedType.ItemDeleted:
                    {
                        // Counts the objects still in the cell that belong in this column. For
                        // example, a cell left holding only robots gives 0.
                        int currentValuesCount = 0;
                        foreach (IPhysicalObject physicalObject in this.TheCell.PhysicalObjects)
                        {
                            if (this.IsObjectToShowHere(physicalObject))
                            {
                                currentValuesCount++;
                            }
                        }

                        // With nothing left to show, the whole list is cleared instead of looking
                        // up one entry.
                        if (currentValuesCount == 0)
                        {
                            this.PhysicalObjects.Clear();
                        }
                        else
                        {
                            // For a deletion, NewIndex indexes OldValues, the list as it was
                            // before the removal. An entry that is not found is ignored.
                            IPhysicalObject deletedObject = e.OldValues[e.NewIndex];
                            PhysicalBaseAndToolViewModel vm = this.GetViewModel(deletedObject);
                            if (vm != null)
                            {
                                this.PhysicalObjects.Remove(vm);
                            }
                        }

                        break;
                    }
            }
        }
    }
}
