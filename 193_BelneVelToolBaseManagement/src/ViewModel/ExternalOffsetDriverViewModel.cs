/*
 * View model for one external offset driver that exposes its name, image, delete and edit actions
 * and the frame references connected to it, and accepts dragged frames as new connections. The
 * constructor subscribes to the controller's connection list and to the driver's change event,
 * then fills the list. Every connection change rebuilds that list through
 * TheApplication.Synchronize and re-raises UsedByText. A Deleted change on the driver disposes the
 * view model, which unsubscribes and disposes each child FrameReferenceViewModel. AllowDrop vets a
 * dragged frame, and Drop then reuses or creates its connection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Controls.DragDrop;
using BelneVel.AFApplicationCore;
using BelneVel.ToolBaseManagement.View.Dialogs;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;
using BelneVel.WorkVisualCommonUI.UICommands.Commands;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    /// <summary>
    /// As an IDropTarget it decides through AllowDrop whether a dragged item may be dropped, and
    /// connects it through Drop.
    /// </summary>
    public class ExternalOffsetDriverViewModel : CoreUtil.Windows.NotifyPropertyChanged, IDisposable, IDropTarget
    {
        #region Fields
        /// <summary>
        /// Child view models owned by this instance; they are disposed before every rebuild and on
        /// Dispose so they release their frame subscriptions.
        /// </summary>
        ObservableCollection<FrameReferenceViewModel> connectedFrameReferences;
        /// <summary>
        /// The controller's connection list that was subscribed to, kept so unregistering detaches
        /// from the same list; null when registration did not happen or after unregistering.
        /// </summary>
        IDomainObjectList<IDomainObjectConnection> connections;
        /// <summary>
        /// Created on first access of DeleteExternalOffsetDriverCommand and reused afterwards.
        /// </summary>
        ICommand deleteExternalOffsetDriverCommand;
        bool disposed;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// The driver must be non-null and must be assigned before RegisterEvents, because
        /// registration walks its kinematic node, machine and controller.
        /// </summary>
        public ExternalOffsetDriverViewModel(IExternalOffsetDriver externalOffsetDriver)
        {
            ExternalOffsetDriver = externalOffsetDriver;
            // If the node, machine or controller is missing, nothing is subscribed, so the list
            // will not follow later connection changes.
            RegisterEvents(true);

            // Initialize list
            connectedFrameReferences = new ObservableCollection<FrameReferenceViewModel>();
            // Must run after the collection is created, because the refresh enumerates and clears
            // it.
            RefreshConnectedFrameReferences();
        }
        #endregion Constructors


        #region Methods
        /// <summary>
        /// Releases the unmanaged resources used by an instance of the <see cref="ExternalOffsetDriverViewModel"/>
        /// class and optionally releases the managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns true only for a BaseViewModel with a reference whose device controller equals
        /// the controller of the driver's machine and whose frame is not yet a source of this
        /// driver's connections.
        /// </summary>
        public bool AllowDrop(DragDropInfo dragDropInfo)
        {
            var baseViewModel = dragDropInfo.DraggedObject as BaseViewModel;
            if (baseViewModel == null)
            {
                return false;
            }

            if (baseViewModel.Reference == null)
            {
                return false;
            }

            // Unlike RegisterEvents, this chain is read without null checks, so it expects the
            // driver to sit on a machine with a controller.
            var onMachineController = ExternalOffsetDriver.KinematicNode.KinematicMachine.Controller;
            var frameController = ViewModelHelper.GetDeviceController(baseViewModel.Reference.PhysicalObject);
            if (!onMachineController.Equals(frameController))
            {
                return false;
            }

            // Example: dragging a frame that already feeds this driver returns false here even
            // though its controller matches.
            if (ExternalOffsetDriver.GetConnections<IExternalOffsetDriverConnection>(null).Any(d => baseViewModel.Reference.Equals(d.Source)))
            {
                // Frame is already used.
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Ignores drags that are not a BaseViewModel with a reference; otherwise hands the frame
        /// to ConnectBaseToOffsetDriver for this view model's driver.
        /// </summary>
        public void Drop(DragDropInfo dragDropInfo)
        {
            var droppedFrameViewModelObject = dragDropInfo.DraggedObject as BaseViewModel;
            if (droppedFrameViewModelObject == null)
            {
                return;
            }

            if (droppedFrameViewModelObject.Reference == null)
            {
                return;
            }

            ConnectBaseToOffsetDriver(droppedFrameViewModelObject.Reference, ExternalOffsetDriver);
        }

        /// <summary>
        /// If the frame already has an external offset driver connection, its Sink is retargeted
        /// instead of creating a second one, so the frame stays with a single such connection.
        /// </summary>
        internal void ConnectBaseToOffsetDriver(IFrameTcpBaseReference frameReference, IExternalOffsetDriver externalOffsetDriver)
        {
            var existingExternalOffsetDriverConnection =
                frameReference.GetConnections<IExternalOffsetDriverConnection>(null).FirstOrDefault();
            if (existingExternalOffsetDriverConnection != null)
            {
                // Simply reuse existing connection
                existingExternalOffsetDriverConnection.Sink = externalOffsetDriver;
                // The reuse branch refreshes the list itself and returns before the command is
                // run.
                RefreshConnectedFrameReferences();
                return;
            }

            // The new connection is created by the command from the driver's command provider;
            // unlike the reuse branch, this branch does not call RefreshConnectedFrameReferences
            // itself.
            externalOffsetDriver.GetService<ICommandProvider>()
                    .GetCommand<IConnectBaseToExternalOffsetDriverCommand>()
                    .Execute(frameReference, externalOffsetDriver, 0);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // unregister events
                    RegisterEvents(false);

                    // Dispose children in collection
                    foreach (FrameReferenceViewModel vm in connectedFrameReferences)
                    {
                        vm.Dispose();
                    }

                    // Clear collection
                    connectedFrameReferences.Clear();
                }
            }
            // Marked on every call, so any Dispose call after the first does nothing.
            disposed = true;
        }

        /// <summary>
        /// The command parameter is ignored; deletion and its confirmation dialog are left to the
        /// UI command for the driver.
        /// </summary>
        void DeleteDriver(object obj)
        {
            ExternalOffsetDriver.GetService<IUICommandProvider>()
                .GetCommand<IDeleteExternalOffsetDriverWithDialog>()
                .Execute(ExternalOffsetDriver);
        }

        /// <summary>
        /// Called when an external offset driver connection has changed.
        /// </summary>
        void OnConnectionsChanged(object sender, ListChangedEventArgs e)
        {
            // Any kind of list change, not only one that touches this driver, triggers a full
            // rebuild.
            RefreshConnectedFrameReferences();
        }

        void OnExternalOffsetDriverChanged(object sender, ObjectChangedEventArgs e)
        {
            // A Deleted change tears the view model down; any other change re-raises Header and
            // ImageSource, which both read the driver's current state.
            if (e.AlterationType == AlterationType.Deleted)
            {
                // The external offset driver was deleted
                Dispose();
            }
            else
            {
                FirePropertyChanged(() => Header);
                FirePropertyChanged(() => ImageSource);
            }
        }

        void RefreshConnectedFrameReferences()
        {
            // Dispatch synchronous to be sure it is updated before re-evaluate Used-by label.
            TheApplication.Synchronize(SynchronizedRefresh);
        }

        /// <summary>
        /// Walks node, machine and controller and stops silently at the first null. The driver's
        /// ObjectChanged subscription is tied to the same check, so without a controller the
        /// Deleted notification is not received either.
        /// </summary>
        void RegisterEvents(bool register)
        {
            IKinematicNode kinematicNode = ExternalOffsetDriver.KinematicNode;
            if (kinematicNode == null)
            {
                return;
            }

            IKinematicMachine machine = kinematicNode.KinematicMachine;
            if (machine == null)
            {
                return;
            }

            IDeviceController controller = machine.Controller;
            if (controller == null)
            {
                return;
            }

            if (register)
            {
                // The list is stored so the unregister branch can detach from exactly this
                // instance.
                connections = controller.Connections;
                connections.ListChanged += OnConnectionsChanged;
                ExternalOffsetDriver.ObjectChanged += OnExternalOffsetDriverChanged;
            }
            else
            {
                // Unregistering happens only after a successful registration, and clearing the
                // field turns a second unregister into a no-op.
                if (connections != null)
                {
                    ExternalOffsetDriver.ObjectChanged -= OnExternalOffsetDriverChanged;
                    connections.ListChanged -= OnConnectionsChanged;
                    connections = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch: the old children are disposed first so they unsubscribe
        /// from their frames, then the driver's connections are kept only if they also appear among
        /// the controller's current connections.
        /// </summary>
        void SynchronizedRefresh()
        {
            // Clear and dispose the collection
            foreach (FrameReferenceViewModel vm in connectedFrameReferences)
            {
                vm.Dispose();
            }
            connectedFrameReferences.Clear();

            // Retrieve used connections and refill the list
            var connectedOffsetDrivers = ExternalOffsetDriver.KinematicNode?.KinematicMachine?.Controller?.Connections
                ?.OfType<IExternalOffsetDriverConnection>().ToList() ?? new List<IExternalOffsetDriverConnection>();
            // If any link in the controller chain is null, the fallback empty list filters out
            // every connection. Example: three driver connections, two of them in the controller
            // list, give two child view models.
            foreach (IExternalOffsetDriverConnection connection in ExternalOffsetDriver.GetConnections<IExternalOffsetDriverConnection>(null)
                .Where(connectedOffsetDrivers.Contains))
            {
                connectedFrameReferences.Add(new FrameReferenceViewModel(connection.Source as IFrameTcpBaseReference));
            }

            // Notify the UI that the information has changed.
            FirePropertyChanged(() => UsedByText);
        }

        /// <summary>
        /// Serves both key and non-key routed events: a key other than Return is ignored, while
        /// other event types always open the dialog.
        /// </summary>
        public void EditExternalOffsetDriver(object sender, RoutedEventArgs e)
        {
            if (e is KeyEventArgs eventArgs && eventArgs.Key != Key.Return)
            {
                return;
            }

            // The dialog view model is built from the machine's display name and the machine
            // itself, then seeded with the driver's current configuration.
            var dialogViewModel = new ExternalOffsetDriverDialogViewModel(
                $"{ExternalOffsetDriver.KinematicNode.KinematicMachine.DisplayName}",
                ExternalOffsetDriver.KinematicNode.KinematicMachine);
            dialogViewModel.TakeConfiguration(ExternalOffsetDriver);

            var dlg = new ExternalOffsetDriverDialog(dialogViewModel);
            // Changes are applied only when the dialog returns true; false or null leaves the
            // driver unchanged.
            if (TheApplication.ShowWpfDialog(dlg) == true)
            {
                // The configuration is applied inside an object-store transaction, and EndUpdate
                // is reached only if ApplyConfiguration completes.
                using (var transaction = new OsTrans(ExternalOffsetDriver))
                {
                    dialogViewModel.ApplyConfiguration(ExternalOffsetDriver);
                    transaction.EndUpdate();
                }
            }
        }
        #endregion Methods

        #region Properties
        public ObservableCollection<FrameReferenceViewModel> ConnectedFrameReferences
        {
            get { return connectedFrameReferences; }
            set
            {
                // The comparison is by reference, so assigning the same collection instance raises
                // no notification.
                if (connectedFrameReferences == value)
                {
                    return;
                }

                connectedFrameReferences = value;
                FirePropertyChanged(() => ConnectedFrameReferences);
            }
        }

        /// <summary>
        /// The command to execute for deleting the externaloffset driver
        /// </summary>
        public ICommand DeleteExternalOffsetDriverCommand
        {
            get
            {
                return deleteExternalOffsetDriverCommand ?? (deleteExternalOffsetDriverCommand = new CoreUtil.Windows.Input.RelayCommand(DeleteDriver));
            }
        }

        /// <summary>
        /// External offset driver represented by the UI.
        /// </summary>
        public IExternalOffsetDriver ExternalOffsetDriver { get; private set; }

        /// <summary>
        /// Returns the Display Name of the External Offset Driver.
        /// </summary>
        public String Header
        {
            get
            {
                return ExternalOffsetDriver.DisplayName;
            }
        }

        /// <summary>
        /// Contains the ImageSource for the external offset driver image
        /// </summary>
        public object ImageSource
        {
            get
            {
                // Static drivers get a fixed resource image; all others use the default image
                // registered for the driver's type through DefaultImageAttribute.
                if (ExternalOffsetDriver.IsStatic)
                {
                    return Properties.Resources.StaticExternalOffsetDriver;
                }
                return Syritia.ObjectStore.DefaultImageAttribute.GetValue(ExternalOffsetDriver);
            }
        }

        /// <summary>
        /// Text that describes whether the external offset driver is used or not.
        /// </summary>
        public String UsedByText
        {
            get
            {
                // Changes only when the collection is rebuilt, which is why SynchronizedRefresh
                // raises UsedByText after refilling it.
                return (connectedFrameReferences.Count > 0
                             ? Properties.Resources.ConnectedFrameReferences
                             : Properties.Resources.NoConnectedFrameReferences);
            }
        }
        #endregion Properties
    }
}
