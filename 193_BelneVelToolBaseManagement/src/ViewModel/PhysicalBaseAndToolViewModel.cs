/*
 * Presents one physical object from the object store as a bindable view model for its tool TCPs,
 * geometric frames (bases) and, on kinematic machines, external offset drivers. The constructor
 * gathers the TCP and frame lists of every end object the tool/base service reports for the
 * object, builds child view models from them, and subscribes to list and object change events that
 * Dispose later removes. Every list change rebuilds the matching collection from scratch, filtered
 * by GeometricFrameAndToolFilters, and changing the filters rebuilds all three. The add commands
 * open a WPF dialog and, on confirmation, create the domain object through a command provider or
 * an object-store transaction; the new item then appears through the list change handlers, not
 * through the command itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.ToolBaseManagement.View.Dialogs;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;
using BelneVel.WorkVisualCommonUI.UICommands.Commands;
using ICommand = System.Windows.Input.ICommand;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    /// <summary>
    /// View model for one physical object and the TCPs, frames and external offset drivers below
    /// it; it must be disposed to detach its event handlers from the domain lists and the physical
    /// object.
    /// </summary>
    public class PhysicalBaseAndToolViewModel : NotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Used only by IsCorrectDisplayName to check text entered as the display name.
        /// </summary>
        private readonly ValidationManager validationManager = new ValidationManager { Max = 24, Min = 1 };
        /// <summary>
        /// One TCP list per end object, filled once in the constructor; the same list instances are
        /// subscribed there and unsubscribed in Dispose.
        /// </summary>
        private readonly List<IDomainObjectList<IGeometricTcp>> toolTcpLists;
        /// <summary>
        /// This and the other command fields are created on first read of their property and then
        /// reused.
        /// </summary>
        private ICommand addExternalOffsetDriverCommand;
        /// <summary>
        /// Null when the physical object is not a kinematic machine or has no kinematic node; every
        /// use checks for that.
        /// </summary>
        private readonly IDomainObjectList<IExternalOffsetDriver> externalOffsetDrivers;

        private ICommand addGeometricFrameCommand;
        private ICommand addToolTcpCommand;
        private ICommand deletePhysicalObjectCommand;

        
        /// <summary>
        /// One frame list per end object, built in the same order as toolTcpLists.
        /// </summary>
        private readonly List<IDomainObjectList<IGeometricFrame>> geometricFrameLists;
        /// <summary>
        /// Backing field for the filter flags; until the constructor assigns it, it holds its
        /// type's default value.
        /// </summary>
        private GeometricFrameAndToolFilters geometricFrameAndToolFilters;

        public PhysicalBaseAndToolViewModel(IPhysicalObject physicalObject, IToolBaseManagement toolBaseManagementService,
            ICommonResourceService2 resourceService, ICommandProvider commandProvider, IUICommandProvider uiCommandProvider,
            GeometricFrameAndToolFilters geometricFrameAndToolFilters)
        {
            // The properties must be set before the collections are built, since the refresh
            // methods and GetExternalOffsetDrivers read them.
            PhysicalObject = physicalObject;
            ResourceService = resourceService;
            ToolBaseManagementService = toolBaseManagementService;
            CommandProvider = commandProvider;
            UiCommandProvider = uiCommandProvider;

            ToolTcps = new ObservableCollection<ToolTcpViewModel>();
            toolTcpLists = new List<IDomainObjectList<IGeometricTcp>>(3);

            GeometricFrames = new ObservableCollection<GeometricFrameViewModel>();
            geometricFrameLists = new List<IDomainObjectList<IGeometricFrame>>(3);

            ExternalOffsetDriverViewModels = new ObservableCollection<ExternalOffsetDriverViewModel>();
            externalOffsetDrivers = GetExternalOffsetDrivers();

            // TCP and frame lists are taken from every end object the service reports, not only
            // from the physical object itself.
            IList<IPhysicalObject> endObjects = ToolBaseManagementService.GetEndObjects(PhysicalObject);
            foreach (IPhysicalObject endObject in endObjects)
            {
                toolTcpLists.Add(endObject.ToolsTcp);
            }

            // These refresh calls run while the filter field still holds its initial value.
            RefreshToolTcpViewModels();

            foreach (IPhysicalObject endObject in endObjects)
            {
                geometricFrameLists.Add(endObject.GeometricFrames);
            }

            RefreshGeometricFrameViewModels();
            RefreshExternalOffsetViewModels();

            // The setter returns early when the value equals the current field, so it only
            // rebuilds the collections when the passed filters differ from the initial value.
            GeometricFrameAndToolFilters = geometricFrameAndToolFilters;

            // Subscriptions are made after the first fill, so building the collections raises no
            // change handlers.
            foreach (IDomainObjectList<IGeometricTcp> toolsTcp in toolTcpLists)
            {
                toolsTcp.ListChanged += OnToolsTcpChanged;
            }

            foreach (IDomainObjectList<IGeometricFrame> geometricFrames in geometricFrameLists)
            {
                geometricFrames.ListChanged += OnGeometricFramesChanged;
            }

            if (externalOffsetDrivers != null)
            {
                externalOffsetDrivers.ListChanged += OnExternalOffsetDriversChanged;
            }

            // Header is derived from the physical object, so any object change is forwarded as a
            // Header change.
            PhysicalObject.ObjectChanged += OnPhysicalObjectChanged;
        }

        /// <summary>
        /// Reads the drivers of the first kinematic node only; CanAddExternalOffsetDriverLogic
        /// allows adding only when the machine has exactly one node.
        /// </summary>
        private IDomainObjectList<IExternalOffsetDriver> GetExternalOffsetDrivers()
        {
            IKinematicMachine kinematicMachine = PhysicalObject as IKinematicMachine;

            IKinematicNode kinematicNode = kinematicMachine?.KinematicNodes.FirstOrDefault();

            return kinematicNode?.ExternalOffsetDrivers;
        }

        /// <summary>
        /// Detaches every handler the constructor attached, using the same list instances, then
        /// disposes the TCP and driver view models.
        /// </summary>
        public void Dispose()
        {
            PhysicalObject.ObjectChanged -= OnPhysicalObjectChanged;

            foreach (IDomainObjectList<IGeometricTcp> toolsTcp in toolTcpLists)
            {
                toolsTcp.ListChanged -= OnToolsTcpChanged;
            }

            foreach (var geometricFrames in geometricFrameLists)
            {
                geometricFrames.ListChanged -= OnGeometricFramesChanged;
            }

            if (externalOffsetDrivers != null)
            {
                externalOffsetDrivers.ListChanged -= OnExternalOffsetDriversChanged;
            }

            foreach (ToolTcpViewModel toolTcpViewModel in ToolTcps)
            {
                toolTcpViewModel.Dispose();
            }

            foreach (ExternalOffsetDriverViewModel externalOffsetDriverViewModel in ExternalOffsetDriverViewModels)
            {
                externalOffsetDriverViewModel.Dispose();
            }
        }

        /// <summary>
        /// Adding a driver is enabled only under the rules of CanAddExternalOffsetDriverLogic.
        /// </summary>
        public ICommand AddExternalOffsetDriverCommand =>
            addExternalOffsetDriverCommand ?? (addExternalOffsetDriverCommand = new RelayCommand(
                                                   AddExternalOffsetDriverWithDialog,
                                                   CanAddExternalOffsetDriverLogic));

        public ICommand AddGeometricFrameCommand =>
            addGeometricFrameCommand ?? (addGeometricFrameCommand = new RelayCommand(
                                                AddGeometricFrameWithDialog, CanAddGeometricFrame));

        public ICommand AddToolTcpCommand =>
            addToolTcpCommand ?? (addToolTcpCommand = new RelayCommand(AddToolTcpWithDialog, CanAddToolTcp));

        /// <summary>
        /// Bindable form of the command's CanExecute check; the logic ignores its argument, so null
        /// is passed.
        /// </summary>
        public bool CanAddExternalOffsetDriver => CanAddExternalOffsetDriverLogic(null);

        private bool canAddFrame = true;

        /// <summary>
        /// Written as a side effect of CanAddGeometricFrame, so it follows whatever that check last
        /// returned when the command was queried.
        /// </summary>
        public bool CanAddFrame
        {
            get => canAddFrame;
            set
            {
                // Skipping equal values keeps repeated CanExecute queries from raising change
                // notifications.
                if (CanAddFrame == value)
                {
                    return;
                }
                canAddFrame = value;
                FirePropertyChanged(nameof(CanAddFrame));
            }
        }

        private bool canAddTcp = true;

        /// <summary>
        /// Kept in step with CanAddToolTcp in the same way that CanAddFrame follows
        /// CanAddGeometricFrame.
        /// </summary>
        public bool CanAddTcp
        {
            get => canAddTcp;
            set
            {
                if (CanAddTcp == value)
                    return;

                canAddTcp = value;
                FirePropertyChanged(nameof(CanAddTcp));
            }
        }

        public ICommandProvider CommandProvider { get; set; }

        public ICommand DeletePhysicalObjectCommand =>
            deletePhysicalObjectCommand ?? (deletePhysicalObjectCommand =
                                                      new RelayCommand(DeletePhysicalObjectWithDialog, CanDeletePhysicalObject));

        public ObservableCollection<ExternalOffsetDriverViewModel> ExternalOffsetDriverViewModels { get; }

        private bool isExternalOffsetDriverSeperatorVisible;

        /// <summary>
        /// Only changed by the filter setter and raises a notification only when the value really
        /// changes.
        /// </summary>
        public bool IsExternalOffsetDriverSeperatorVisible
        {
            get => isExternalOffsetDriverSeperatorVisible;
            set
            {
                if (isExternalOffsetDriverSeperatorVisible == value)
                {
                    return;
                }
                isExternalOffsetDriverSeperatorVisible = value;
                FirePropertyChanged(() => IsExternalOffsetDriverSeperatorVisible);
            }
        }

        public GeometricFrameAndToolFilters GeometricFrameAndToolFilters
        {
            get => geometricFrameAndToolFilters;
            set
            {
                // Equal filters skip the rebuild, so setting the same value again costs nothing.
                if (geometricFrameAndToolFilters == value)
                {
                    return;
                }

                geometricFrameAndToolFilters = value;

                RefreshToolTcpViewModels();
                RefreshGeometricFrameViewModels();
                RefreshExternalOffsetViewModels();

                // The separator is recomputed only while drivers are shown; with drivers and
                // frames it becomes true, with drivers alone false, and without drivers it keeps
                // its previous value.
                if (GeometricFrameAndToolFilter.IsSet(value, GeometricFrameAndToolFilters.ShowExternalOffsetDrivers))
                {
                    IsExternalOffsetDriverSeperatorVisible =
                        GeometricFrameAndToolFilter.IsSet(value, GeometricFrameAndToolFilters.ShowGeometricFrames) ||
                        GeometricFrameAndToolFilter.IsSet(value, GeometricFrameAndToolFilters.ShowToolTcps);
                }
            }
        }

        public ObservableCollection<GeometricFrameViewModel> GeometricFrames { get; }

        /// <summary>
        /// Change notification for this is raised only from OnExternalOffsetDriversChanged.
        /// </summary>
        public bool HasExternalOffsetDriverViewModels => ExternalOffsetDriverViewModels.Count > 0;

        public string Header
        {
            // Reading goes through the helper, while writing replaces the raw display name, so the
            // value read back may differ from the value written.
            get => ViewModelHelper.GetHoldingMachineHeader(PhysicalObject);
            set => PhysicalObject.DisplayName = value;
        }

        public object ImageSource => DefaultImageAttribute.GetValue(PhysicalObject);

        public IPhysicalObject PhysicalObject { get; }

        public ICommonResourceService2 ResourceService { get; set; }

        public IToolBaseManagement ToolBaseManagementService { get; set; }

        public ObservableCollection<ToolTcpViewModel> ToolTcps { get; }

        public IUICommandProvider UiCommandProvider { get; }

        /// <summary>
        /// Returns the raw display name for editing, unlike Header, which is built by the helper.
        /// </summary>
        public string EditableDisplayName()
        {
            return PhysicalObject.DisplayName;
        }

        /// <summary>
        /// A non-null result from the empty-text check is returned at once; otherwise the name
        /// check's result is returned unchanged.
        /// </summary>
        public string IsCorrectDisplayName(string text)
        {
            string result = validationManager.EmptyTextValidate(text);
            if (result != null)
                return result;

            return validationManager.NameValidate(text);
        }

        /// <summary>
        /// Only re-reads Header and the TCP and frame view models; external offset driver view
        /// models are not refreshed here.
        /// </summary>
        public void Refresh()
        {
            FirePropertyChanged(() => Header);

            foreach (ToolTcpViewModel toolTcpViewModel in ToolTcps)
                toolTcpViewModel.Refresh();

            foreach (GeometricFrameViewModel geometricFrameViewModel in GeometricFrames)
                geometricFrameViewModel.Refresh();
        }
        /// <summary>
        /// Walks the service chain from the machine to its kinematic machine services; a null at
        /// any step, including a null machine, yields false.
        /// </summary>
        private static bool IsRobRootKinematic(IKinematicMachine kinematicMachine)
        {
            if (kinematicMachine == null)
            {
                return false;
            }

            var servicesFactory = kinematicMachine.GetService<MadaConfiguration.Interfaces.IMadaServicesFactory>();
            if (servicesFactory == null)
                return false;

            var madaService = servicesFactory.GetMadaServices(kinematicMachine.Controller);
            if (madaService == null)
                return false;

            var kinematicMachineServices = madaService.GetKinematicMachineServices(kinematicMachine);
            if (kinematicMachineServices == null)
                return false;
            return kinematicMachineServices.IsRobRootKinematic();
        }

        /// <summary>
        /// Throws when the object is not a kinematic machine, a case the command's CanExecute
        /// already excludes.
        /// </summary>
        private void AddExternalOffsetDriverWithDialog(object obj)
        {
            IKinematicMachine kinematicMachine = PhysicalObject as IKinematicMachine;
            if (kinematicMachine == null)
            {
                throw new ArgumentException("PhysicalObject is no IKinematicMachine");
            }

            ExternalOffsetDriverDialogViewModel dialogViewModel = new ExternalOffsetDriverDialogViewModel(
                string.Format(Resources.AddExternalOffsetDriverHeader, PhysicalObject.DisplayName), kinematicMachine);

            // Only a true dialog result adds a driver; false or any other result leaves the model
            // untouched.
            if (TheApplication.ShowWpfDialog(new ExternalOffsetDriverDialog(dialogViewModel)) == true)
            {
                // The new driver is created and configured inside one transaction and committed by
                // EndUpdate; the change handler then rebuilds the driver view models.
                using (OsTrans transaction = new OsTrans(kinematicMachine))
                {
                    // First() relies on the single-node rule enforced by
                    // CanAddExternalOffsetDriverLogic.
                    IKinematicNode kinematicNode = kinematicMachine.KinematicNodes.First();
                    IExternalOffsetDriver driver = kinematicNode.ExternalOffsetDrivers.AddNew();
                    dialogViewModel.ApplyConfiguration(driver);
                    transaction.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Skips frames that already have a view model, so a frame found in more than one end
        /// object's list appears once.
        /// </summary>
        private void AddGeometricFrameViewModel(IGeometricFrame geometricFrame)
        {
            if (GeometricFrames.Any(fvm => fvm.GeometricFrame.Equals(geometricFrame)))
            {
                return;
            }

            if (GeometricFrameAndToolFilter.IsSet(GeometricFrameAndToolFilters, GeometricFrameAndToolFilters.ShowGeometricFrames))
            {
                GeometricFrameViewModel geometricFrameViewModel = new GeometricFrameViewModel(geometricFrame, ToolBaseManagementService, UiCommandProvider);

                // Adds through TheApplication.Synchronize, like the clears in the refresh methods.
                TheApplication.Synchronize(GeometricFrames.Add, geometricFrameViewModel);
            }
        }

        /// <summary>
        /// The frame is created through IAddGeometricFrameCommand; the view models are rebuilt
        /// later by OnGeometricFramesChanged.
        /// </summary>
        private void AddGeometricFrameWithDialog(object obj)
        {
            var geometricFrameDialogViewModel = new GeometricFrameDialogViewModel(
                string.Format(Resources.AddBaseHeader, PhysicalObject.DisplayName), PhysicalObject);

            if (TheApplication.ShowWpfDialog(new GeometricFrameDialog(geometricFrameDialogViewModel)) == true)
            {
                var command = CommandProvider.GetCommand<IAddGeometricFrameCommand>();

                // A multi-transformation kinematic with a chosen transformation targets that
                // transformation's end node; in every other case the service's end object of the
                // physical object is used.
                if (geometricFrameDialogViewModel.IsMultiTrafoKinematic && geometricFrameDialogViewModel.SelectedTransformation != null)
                {
                    command.Execute(geometricFrameDialogViewModel.SelectedTransformation.EndNode,
                        geometricFrameDialogViewModel.FrameName, geometricFrameDialogViewModel.Frame, true);
                }
                else
                {
                    command.Execute(ToolBaseManagementService.GetEndObject(PhysicalObject),
                                     geometricFrameDialogViewModel.FrameName, geometricFrameDialogViewModel.Frame, true);
                }
            }
        }

        /// <summary>
        /// Uses the same duplicate and filter checks as AddGeometricFrameViewModel, for TCPs.
        /// </summary>
        private void AddToolTcpViewModel(IGeometricTcp toolTcp)
        {
            if (ToolTcps.Any(fvm => fvm.ToolTcp.Equals(toolTcp)))
            {
                return;
            }

            if (GeometricFrameAndToolFilter.IsSet(GeometricFrameAndToolFilters, GeometricFrameAndToolFilters.ShowToolTcps))
            {
                ToolTcpViewModel geometricFrameViewModel = new ToolTcpViewModel(toolTcp, ResourceService, ToolBaseManagementService,
                                                                                UiCommandProvider);

                TheApplication.Synchronize(ToolTcps.Add, geometricFrameViewModel);
            }
        }

        /// <summary>
        /// Mirrors AddGeometricFrameWithDialog, but also passes the dialog's load data to
        /// IAddTcpCommand.
        /// </summary>
        private void AddToolTcpWithDialog(object obj)
        {
            var tcpDialogViewModel = new TcpDialogViewModel(string.Format(Resources.AddTcpHeader, PhysicalObject.DisplayName),
                PhysicalObject);

            if (TheApplication.ShowWpfDialog(new TcpDialog(tcpDialogViewModel)) == true)
            {
                var command = CommandProvider.GetCommand<IAddTcpCommand>();

                // Target selection follows the same rule as for frames: the chosen
                // transformation's end node or the service's end object.
                if (tcpDialogViewModel.IsMultiTrafoKinematic && tcpDialogViewModel.SelectedTransformation != null)
                {
                    command.Execute(tcpDialogViewModel.SelectedTransformation.EndNode, tcpDialogViewModel.FrameName,
                        tcpDialogViewModel.Frame, tcpDialogViewModel.LoadData);
                }
                else
                {
                    command.Execute(ToolBaseManagementService.GetEndObject(PhysicalObject), tcpDialogViewModel.FrameName, tcpDialogViewModel.Frame,
                               tcpDialogViewModel.LoadData);
                }
            }
        }

        /// <summary>
        /// True only for a kinematic machine with exactly one kinematic node, a controller whose
        /// firmware passes the version check, a RobRoot kinematic and a filter that shows drivers;
        /// for example, a machine with two nodes returns false at once.
        /// </summary>
        private bool CanAddExternalOffsetDriverLogic(object obj)
        {
            IKinematicMachine kinematicMachine = PhysicalObject as IKinematicMachine;
            if (kinematicMachine != null)
            {
                if (kinematicMachine.KinematicNodes.Count != 1)
                {
                    return false;
                }
                if (kinematicMachine.Controller != null && (ViewModelHelper.IsCompatibleVersion("8.5.0", kinematicMachine.Controller.FirmwareVersion, true)))
                {
                    return IsRobRootKinematic(kinematicMachine) &&
                           GeometricFrameAndToolFilter.IsSet(GeometricFrameAndToolFilters, GeometricFrameAndToolFilters.ShowExternalOffsetDrivers);
                }
            }

            return false;
        }

        /// <summary>
        /// Returning the assignment also updates the bindable CanAddFrame property each time the
        /// command is queried.
        /// </summary>
        private bool CanAddGeometricFrame(object obj)
        {
            return CanAddFrame = GeometricFrameAndToolFilter.IsSet(GeometricFrameAndToolFilters, GeometricFrameAndToolFilters.ShowGeometricFrames);
        }

        /// <summary>
        /// Same pattern as CanAddGeometricFrame, updating CanAddTcp.
        /// </summary>
        private bool CanAddToolTcp(object obj)
        {
            return CanAddTcp = GeometricFrameAndToolFilter.IsSet(GeometricFrameAndToolFilters, GeometricFrameAndToolFilters.ShowToolTcps);
        }

        /// <summary>
        /// Deleting is never disabled by this view model.
        /// </summary>
        private bool CanDeletePhysicalObject(object obj)
        {
            return true;
        }

        /// <summary>
        /// Runs the delete command from the UI command provider, not from CommandProvider, and
        /// passes the physical object.
        /// </summary>
        private void DeletePhysicalObjectWithDialog(object obj)
        {
            UiCommandProvider.GetCommand<IDeletePhysicalObjectCommand>().Execute(PhysicalObject);
        }

        /// <summary>
        /// Any change rebuilds the driver view models and then announces
        /// HasExternalOffsetDriverViewModels, which depends on their count.
        /// </summary>
        private void OnExternalOffsetDriversChanged(object sender, ListChangedEventArgs e)
        {
            RefreshExternalOffsetViewModels();
            FirePropertyChanged(() => HasExternalOffsetDriverViewModels);
        }

        /// <summary>
        /// Any kind of list change rebuilds all frame view models rather than patching one entry.
        /// </summary>
        private void OnGeometricFramesChanged(object sender, ListChangedEventArgs e)
        {
            RefreshGeometricFrameViewModels();
        }

        private void OnToolsTcpChanged(object sender, ListChangedEventArgs e)
        {
            RefreshToolTcpViewModels();
        }

        private void OnPhysicalObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            FirePropertyChanged(() => Header);
        }

        /// <summary>
        /// Clears first, so with the frame filter off the collection is left empty; otherwise it
        /// walks every end object's frame list in turn.
        /// </summary>
        private void RefreshGeometricFrameViewModels()
        {
            if (GeometricFrames.Count > 0)
            {
                TheApplication.Synchronize(GeometricFrames.Clear);
            }

            if (!GeometricFrameAndToolFilter.IsSet(GeometricFrameAndToolFilters, GeometricFrameAndToolFilters.ShowGeometricFrames))
            {
                return;
            }

            foreach (IDomainObjectList<IGeometricFrame> geometricFrames in geometricFrameLists)
            {
                foreach (IGeometricFrame geometricFrame in geometricFrames)
                {
                    AddGeometricFrameViewModel(geometricFrame);
                }
            }
        }

        /// <summary>
        /// Same clear-filter-rebuild order as RefreshGeometricFrameViewModels, over the TCP lists.
        /// </summary>
        private void RefreshToolTcpViewModels()
        {
            if (ToolTcps.Count > 0)
            {
                TheApplication.Synchronize(ToolTcps.Clear);
            }

            if (!GeometricFrameAndToolFilter.IsSet(GeometricFrameAndToolFilters, GeometricFrameAndToolFilters.ShowToolTcps))
            {
                return;
            }

            foreach (IDomainObjectList<IGeometricTcp> toolTcps in toolTcpLists)
            {
                foreach (IGeometricTcp toolTcp in toolTcps)
                {
                    AddToolTcpViewModel(toolTcp);
                }
            }
        }

        /// <summary>
        /// Clears, then stops if drivers are filtered out or the object has no driver list, leaving
        /// the collection empty.
        /// </summary>
        private void RefreshExternalOffsetViewModels()
        {
            if (ExternalOffsetDriverViewModels.Count > 0)
            {
                TheApplication.Synchronize(ExternalOffsetDriverViewModels.Clear);
            }

            if (!GeometricFrameAndToolFilter.IsSet(GeometricFrameAndToolFilters, GeometricFrameAndToolFilters.ShowExternalOffsetDrivers))
            {
                return;
            }

            if (externalOffsetDrivers == null)
            {
                return;
            }

            foreach (IExternalOffsetDriver driver in externalOffsetDrivers)
            {
                // The duplicate check matches the one used for frames and TCPs, so a driver listed
                // twice gets one view model.
                if (!ExternalOffsetDriverViewModels.Any(eo => eo.ExternalOffsetDriver.Equals(driver)))
                {
                    var externalOffsetDriverViewModel = new ExternalOffsetDriverViewModel(driver);
                    ExternalOffsetDriverViewModels.Add(externalOffsetDriverViewModel);
                }
            }
        }
    }
}
