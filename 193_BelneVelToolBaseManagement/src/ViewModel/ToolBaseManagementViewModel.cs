/*
 * Builds the tool and base management view. Its core is a lazily created list of containers: one
 * ControllerReferencesContainerViewModel for each qualifying device controller, plus one
 * PhysicalObjectsInCellContainerViewModel. The list is shown through a ListCollectionView whose
 * filter reads a list of FilterViewModel. Each controller column is linked to its filter only by
 * name: the filter takes the controller's display name and is found again by matching the column
 * header. The physical objects column follows the tool TCP, geometric frame and optional external
 * offset driver filters, which FilterCallback turns into flags and passes down to that column.
 * Cell service events add and remove controller columns and their filters while the view is open.
 * Dispose detaches those events and disposes every container.
 */
namespace BelneVel.ToolBaseManagement.ViewModel
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Data;
    using System.Windows.Input;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.Interfaces.CellServices;
    using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
    using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.Controls;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.ToolBaseManagement.Properties;
    using BelneVel.ToolBaseManagement.View;
    using BelneVel.ToolBaseManagement.View.Dialogs;
    using ICommand = System.Windows.Input.ICommand;
    #endregion
    /// <summary>
    /// Owns the containers and filters it creates, and disposes those containers in Dispose.
    /// </summary>
    public class ToolBaseManagementViewModel : NotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Passed unchanged to every ControllerReferencesContainerViewModel this class creates.
        /// </summary>
        private readonly ICooperationManager cooperationManager;

        private ICommand clearFilterCommand;

        /// <summary>
        /// Built on first read of CollectionView over ToolBaseObjectsContainers, so it reflects
        /// later additions and removals on that collection.
        /// </summary>
        private ICollectionView collectionView;

        private GeometricFrameAndToolFilters geometricFrameAndToolFilters;

        /// <summary>
        /// Backing field for LastSelectedFilter; while it is null the getter falls back to the
        /// first filter.
        /// </summary>
        private FilterViewModel lastSelectedFilter;

        private FilterViewModel selectedFilter;

        /// <summary>
        /// Stays null until ToolBaseObjectsContainers is first read; the getter then builds every
        /// container at once.
        /// </summary>
        private ObservableCollection<IToolBaseObjectsContainer> toolBaseObjectsContainers;

        public ToolBaseManagementViewModel(
            IObjectStore objectStore,
            IAtomsServices atomsServices,
            IToolBaseManagement toolBaseManagementService,
            ICommonResourceService2 resourceService,
            ICellServices cellServices,
            ICommandProvider commandProvider,
            IUICommandProvider uiCommandProvider,
            ICooperationManager cooperationManager)
        {
            this.ObjectStore = objectStore;
            this.AtomsServices = atomsServices;
            this.ToolBaseManagementService = toolBaseManagementService;
            this.ResourceService = resourceService;
            this.CommandProvider = commandProvider;
            this.UICommandProvider = uiCommandProvider;
            this.cooperationManager = cooperationManager;
            // Filters must exist before ToolBaseObjectsContainers is first read, because building
            // the containers adds filters.
            this.Filters = new ObservableCollection<FilterViewModel>();
            this.CellServices = cellServices;
            // These handlers keep controller columns in step with the cell after the initial
            // build. Dispose removes them.
            this.CellServices.DeviceControllersChanged += this.OnDeviceControllersChanged;
            this.CellServices.CellActiveDevicesChanged += this.OnCellActiveDevicesChanged;
        }

        public IAtomsServices AtomsServices { get; set; }

        public ICellServices CellServices { get; private set; }

        /// <summary>
        /// Built on first use. It re-checks every filter, which makes all columns eligible for
        /// display again.
        /// </summary>
        public ICommand ClearFilterCommand => this.clearFilterCommand
                                              ?? (this.clearFilterCommand = new RelayCommand(this.ClearFilter));

        public ICollectionView CollectionView
        {
            get
            {
                // The filter callback runs for each container on every Refresh, so calling
                // UpdateView re-evaluates which columns are visible.
                return this.collectionView
                       ?? (this.collectionView = new ListCollectionView(
                           this.ToolBaseObjectsContainers) { Filter = this.FilterCallback });
            }
        }

        public ICommandProvider CommandProvider { get; set; }

        /// <summary>
        /// True as soon as any filter is unchecked. An empty filter list gives false, because All
        /// is true for no elements.
        /// </summary>
        public bool FilterIsUsed => !this.Filters.All(f => f.IsChecked);

        public string FilterLabel => Properties.Resources.FilterLabel;

        public ObservableCollection<FilterViewModel> Filters { get; private set; }

        public GeometricFrameAndToolFilters GeometricFrameAndToolFilters
        {
            get
            {
                return this.geometricFrameAndToolFilters;
            }

            set
            {
                // A changed value is pushed only to the PhysicalObjectsInCellContainerViewModel,
                // which passes it on to its entries. Controller columns ignore it.
                if (this.geometricFrameAndToolFilters != value)
                {
                    this.geometricFrameAndToolFilters = value;
                    foreach (IToolBaseObjectsContainer container in this.ToolBaseObjectsContainers)
                    {
                        PhysicalObjectsInCellContainerViewModel physicalObjectsInCellContainerViewModel = container
                                                                              as
                                                                              PhysicalObjectsInCellContainerViewModel;
                        if (physicalObjectsInCellContainerViewModel != null)
                        {
                            physicalObjectsInCellContainerViewModel.GeometricFrameAndToolFilters = value;
                        }
                    }
                }
            }
        }

        public IObjectStore ObjectStore { get; set; }

        public FilterViewModel SelectedFilter
        {
            get
            {
                return this.selectedFilter;
            }

            set
            {
                // Assigning the same filter again raises no notification.
                // OnDeviceControllerChanged works around this by assigning null first.
                if (this.selectedFilter == value)
                {
                    return;
                }

                this.selectedFilter = value;
                this.FirePropertyChanged(() => this.SelectedFilter);
            }
        }

        public IToolBaseManagement ToolBaseManagementService { get; set; }

        public ICommonResourceService2 ResourceService { get; set; }

        public ObservableCollection<IToolBaseObjectsContainer> ToolBaseObjectsContainers
        {
            get
            {
                if (this.toolBaseObjectsContainers == null)
                {
                    // The field is assigned before the loop because
                    // AddControllerReferenceContainer and UpdateView read
                    // ToolBaseObjectsContainers again. Without this, they would re-enter this
                    // branch.
                    this.toolBaseObjectsContainers = new ObservableCollection<IToolBaseObjectsContainer>();

                    foreach (IDeviceController deviceController in this.CellServices.Cell.DeviceControllers)
                    {
                        // A controller with no firmware version is accepted without a version
                        // check.
                        if (string.IsNullOrEmpty(deviceController.FirmwareVersion))
                        {
                            this.AddControllerReferenceContainer(deviceController);
                        }
                        else if (new Version(deviceController.FirmwareVersion) >= new Version(8, 3))
                        {
                            this.AddControllerReferenceContainer(deviceController);
                        }
                    }

                    // The physical objects column and its filters are added after all controller
                    // columns, so it is last in the list.
                    this.AddPhysicalObjectsInCellContainer();
                }

                return this.toolBaseObjectsContainers;
            }
        }

        public IUICommandProvider UICommandProvider { get; private set; }

        protected FilterViewModel LastSelectedFilter
        {
            get
            {
                // Returns null only when no filter exists yet.
                return this.lastSelectedFilter ?? this.Filters.FirstOrDefault();
            }

            set
            {
                this.lastSelectedFilter = value;
            }
        }

        /// <summary>
        ///     Unbinds the event handlers to the cell services.
        /// </summary>
        public void Dispose()
        {
            // Reading ToolBaseObjectsContainers here builds the containers if they were never
            // requested, and they are disposed right away.
            foreach (IToolBaseObjectsContainer toolBaseObjectContainer in this.ToolBaseObjectsContainers)
            {
                toolBaseObjectContainer.Dispose();
            }

            this.CellServices.DeviceControllersChanged -= this.OnDeviceControllersChanged;
            this.CellServices.CellActiveDevicesChanged -= this.OnCellActiveDevicesChanged;
        }

        /// <summary>
        ///     Updates the view of the <see cref="CollectionView" />.
        /// </summary>
        public void UpdateView()
        {
            // Refresh re-runs FilterCallback for every container, and that also recomputes the
            // frame and tool flags. FilterIsUsed is then re-announced, since checked states may
            // have changed.
            this.CollectionView.Refresh();
            this.FirePropertyChanged(() => this.FilterIsUsed);
        }

        /// <summary>
        ///     Adds the controller reference container.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        private void AddControllerReferenceContainer(IDeviceController deviceController)
        {
            // Out-of-date controllers and controllers without any kinematic machine get neither a
            // column nor a filter.
            if (deviceController.IsOutOfDate)
            {
                return;
            }

            if (!deviceController.ActiveDevices.OfType<IKinematicMachine>().Any())
            {
                return;
            }

            // The filter name is the controller's display name. FilterCallback and
            // DeleteControllerViewModel find it again by the column Header, so the two must be
            // equal for the column to appear.
            FilterViewModel filter = new FilterViewModel(this) { Name = deviceController.DisplayName, Controller = deviceController };
            this.Filters.Add(filter);
            // Checked is set only after the filter is in Filters, so the column starts visible.
            filter.IsChecked = true;

            IDeviceControllerServices deviceControllerServices = this.AtomsServices.GetDeviceControllerServices(deviceController);

            ControllerReferencesContainerViewModel controllerReferencesContainerViewModel = new ControllerReferencesContainerViewModel(
                this.ObjectStore,
                deviceController,
                deviceControllerServices,
                this.CommandProvider,
                this.ToolBaseManagementService,
                this.ResourceService,
                this.UICommandProvider,
        this.cooperationManager);
            // Lets a renamed controller update the name of its filter; see
            // OnDeviceControllerChanged.
            controllerReferencesContainerViewModel.DeviceControllerChanged += this.OnDeviceControllerChanged;
            this.ToolBaseObjectsContainers.Add(controllerReferencesContainerViewModel);
            this.UpdateView();
        }

        /// <summary>
        ///     Called when [device controller changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnDeviceControllerChanged(object sender, DeviceControllerChangedArgs e)
        {
            foreach (FilterViewModel filter in this.Filters)
            {
                if (filter.Controller == null)
                {
                    continue;
                }

                // Controllers are matched by Identifier, not by reference, and only the first
                // matching filter is renamed.
                if (filter.Controller.Identifier == e.Controller.Identifier)
                {
                    filter.Name = e.Controller.DisplayName;
                    break;
                }
            }

            // Assigning null and then the old filter raises two notifications, so bindings read
            // SelectedFilter again even though its value is unchanged.
            FilterViewModel selectedColumns = this.SelectedFilter;
            this.SelectedFilter = null;
            this.SelectedFilter = selectedColumns;
        }

        /// <summary>
        ///     Adds the controller view model.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        private void AddControllerViewModel(IDeviceController deviceController)
        {
            // Controllers without a kinematic machine are ignored. No firmware version check is
            // made on this path, unlike the initial build in ToolBaseObjectsContainers.
            if (deviceController.ActiveDevices.OfType<IKinematicMachine>().Any())
            {
                // Intentionally O(n^2) loops because there is no relation between ToolBaseObjectsContainers and this.Controllers -> No possibility to use other faster query types 
                foreach (ControllerReferencesContainerViewModel controllerColumn in this.ToolBaseObjectsContainers.OfType<ControllerReferencesContainerViewModel>())
                {
                    // A controller that already has a column is left alone, so repeated add events
                    // create no duplicates.
                    if (controllerColumn.DeviceController.Equals(deviceController))
                    {
                        return;
                    }
                }

                this.AddControllerReferenceContainer(deviceController);
            }
        }

        /// <summary>
        ///     Adds the physical objects in cell container.
        /// </summary>
        private void AddPhysicalObjectsInCellContainer()
        {
            // The tool TCP and geometric frame filters start checked, so the physical objects
            // column starts visible.
            this.Filters.Add(new FilterViewModel(this) { Name = Resources.ToolTcpsInCell, IsChecked = true });
            this.Filters.Add(new FilterViewModel(this) { Name = Resources.GeometricFramesInCell, IsChecked = true });

            // Same test as in the physical objects column's Header. The external offset drivers
            // filter exists only when some controller passes it, and it starts unchecked.
            if (this.CellServices.Cell.DeviceControllers.Any(c => ViewModelHelper.IsCompatibleVersion("8.5.0", c.FirmwareVersion, true)))
            {
                this.Filters.Add(new FilterViewModel(this) { Name = Resources.ExternalOffsetDriversInCell, IsChecked = false });
            }

            // The initial flags match the starting filter states: TCPs and frames on, external
            // offset drivers off.
            this.ToolBaseObjectsContainers.Add(
                new PhysicalObjectsInCellContainerViewModel(
                    this.CellServices.Cell,
                    this.CellServices,
                    this.ToolBaseManagementService,
                    this.ResourceService,
                    this.CommandProvider,
                    this.UICommandProvider,
                    GeometricFrameAndToolFilters.ShowToolTcpsAndGeometricFrames,
                    this.ObjectStore));
            this.UpdateView();
        }

        /// <summary>
        ///     Clears all filter.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void ClearFilter(object obj)
        {
            foreach (FilterViewModel filterViewModel in this.Filters)
            {
                // Only checked states change here. Whether the view refreshes depends on
                // FilterViewModel, which receives this instance.
                filterViewModel.IsChecked = true;
            }
        }

        /// <summary>
        ///     Deletes the controller view model.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        private void DeleteControllerViewModel(IDeviceController deviceController)
        {
            // Does nothing when the controller has no column.
            ControllerReferencesContainerViewModel controllerViewModel = this.GetControllerReferenceViewModel(deviceController);

            if (controllerViewModel != null)
            {
                // The filter is found by the column header, the same name-based link that
                // FilterCallback uses.
                FilterViewModel filter = this.GetFilter(controllerViewModel.Header);
                if (filter != null)
                {
                    // The filter is unchecked before removal, then the container is removed and
                    // disposed, and the view refreshed.
                    filter.IsChecked = false;
                    this.Filters.Remove(filter);
                }

                this.ToolBaseObjectsContainers.Remove(controllerViewModel);
                controllerViewModel.Dispose();
                this.UpdateView();
            }
        }

        /// <summary>
        ///     CollectionViewSource filter callback.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Returns if the object should shown or not.</returns>
        private bool FilterCallback(object obj)
        {
            // Filter column elements
            
            var column = obj as ControllerReferencesContainerViewModel;

            // A controller column is shown only if a filter with exactly its header exists and is
            // checked. With no matching filter, it stays hidden.
            if (column != null)
            {
                FilterViewModel filter = GetFilter(column.Header);
                return filter != null && filter.IsChecked;
            }

            if (obj is PhysicalObjectsInCellContainerViewModel)
            {
                // Evaluating the physical objects column recomputes the flags from the three
                // filters and pushes them down before deciding visibility. For example, TCPs and
                // frames both unchecked with no checked offset driver filter gives ShowNothing and
                // hides the column.
                this.UpdateGeometricFrameAndToolFilter();
                return this.GeometricFrameAndToolFilters != GeometricFrameAndToolFilters.ShowNothing;
            }

            // Any other container type is always shown.
            return true;
        }

        /// <summary>
        ///     Gets the controller reference view model.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <returns>Returns the controller reference view model.</returns>
        private ControllerReferencesContainerViewModel GetControllerReferenceViewModel(IDeviceController deviceController)
        {
            // Linear search by Equals; returns null when the controller has no column.
            foreach (ControllerReferencesContainerViewModel controllerViewModel in this.ToolBaseObjectsContainers.OfType<ControllerReferencesContainerViewModel>())
            {
                if (controllerViewModel.DeviceController.Equals(deviceController))
                {
                    return controllerViewModel;
                }
            }

            return null;
        }

        /// <summary>
        ///     Gets the filter for the header.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <returns>Returns the filter view model.</returns>
        private FilterViewModel GetFilter(string header)
        {
            // Exact name match, first match wins. Controller display names and the fixed filter
            // labels share this one name space.
            return this.Filters.FirstOrDefault(filter => filter.Name == header);
        }

        /// <summary>
        ///     Called when [cell active devices changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnCellActiveDevicesChanged(object sender, ControllerChildsChangedEventArgs<IActiveDevice> e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    {
                        // AddControllerViewModel skips controllers that already have a column or
                        // have no kinematic machine.
                        this.AddControllerViewModel(e.DeviceController);
                        break;
                    }

                case ListChangedType.ItemDeleted:
                    {
                        // The column stays while at least one kinematic machine remains among the
                        // controller's active devices.
                        if (!e.CurrentValues.OfType<IKinematicMachine>().Any())
                        {
                            this.DeleteControllerViewModel(e.DeviceController);
                        }

                        break;
                    }

                case ListChangedType.Reset:
                    {
                        // On a reset, only the counts are compared. For example, 3 old against 2
                        // current removes the column without the kinematic machine check used for
                        // ItemDeleted, 2 against 3 adds it, and equal counts do nothing.
                        if (e.CurrentValues.Count < e.OldValues.Count)
                        {
                            this.DeleteControllerViewModel(e.DeviceController);
                        }
                        else if (e.CurrentValues.Count > e.OldValues.Count)
                        {
                            this.AddControllerViewModel(e.DeviceController);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        ///     Called when [device controllers changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnDeviceControllersChanged(object sender, DeviceControllersChangedEventArgs<IDeviceController> e)
        {
            switch (e.ListChangedType)
            {
                // Other change types are ignored here.
                case ListChangedType.ItemAdded:
                    {
                        // NewIndex indexes the updated controller list.
                        IDeviceController deviceController = e.CurrentValues[e.NewIndex];
                        this.AddControllerViewModel(deviceController);
                        break;
                    }

                case ListChangedType.ItemDeleted:
                    {
                        // For a deletion, NewIndex indexes OldValues, the list before removal.
                        IDeviceController deviceController = e.OldValues[e.NewIndex];
                        this.DeleteControllerViewModel(deviceController);
                        break;
                    }
            }
        }

        /// <summary>
        ///     Updates the geometric frame and geometric frame tool filters.
        /// </summary>
        private void UpdateGeometricFrameAndToolFilter()
        {
            // Starts from ShowNothing, and each flag is set only when its filter exists and is
            // checked. For example, frames checked and TCPs unchecked leave only
            // ShowGeometricFrames.
            GeometricFrameAndToolFilters filter = GeometricFrameAndToolFilters.ShowNothing;
            FilterViewModel filterViewModel = this.GetFilter(Resources.GeometricFramesInCell);
            if (filterViewModel != null)
            {
                if (filterViewModel.IsChecked)
                {
                    filter = GeometricFrameAndToolFilter.Set(filter, GeometricFrameAndToolFilters.ShowGeometricFrames);
                }
                else
                {
                    filter = GeometricFrameAndToolFilter.Clear(filter, GeometricFrameAndToolFilters.ShowGeometricFrames);
                }
            }

            filterViewModel = this.GetFilter(Resources.ToolTcpsInCell);
            if (filterViewModel != null)
            {
                if (filterViewModel.IsChecked)
                {
                    filter = GeometricFrameAndToolFilter.Set(filter, GeometricFrameAndToolFilters.ShowToolTcps);
                }
                else
                {
                    filter = GeometricFrameAndToolFilter.Clear(filter, GeometricFrameAndToolFilters.ShowToolTcps);
                }
            }

            // This filter exists only when some controller passes the 8.5.0 check. Without it, the
            // flag keeps the state it has from ShowNothing.
            filterViewModel = this.GetFilter(Resources.ExternalOffsetDriversInCell);
            if (filterViewModel != null)
            {
                filter = filterViewModel.IsChecked
                             ? GeometricFrameAndToolFilter.Set(filter, GeometricFrameAndToolFilters.ShowExternalOffsetDrivers)
                             : GeometricFrameAndToolFilter.Clear(filter, GeometricFrameAndToolFilters.ShowExternalOffsetDrivers);
            }

            // Goes through the property setter, so the physical objects column and its entries are
            // updated only when the combined flags actually changed.
            this.GeometricFrameAndToolFilters = filter;
        }
    }
}
