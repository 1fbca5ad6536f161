/*
 * View model behind a semaphore's priority editor that splits a team's controllers between the
 * semaphore's PriorityList and a local list of controllers not yet in it. The assign, unassign and
 * two move methods each change PriorityList inside an object-store transaction taken from the
 * parent diagram view model. They do nothing when the parent is not a VMWorkVisualDiagram. Update
 * rebuilds the unassigned list from RoboTeam.Controllers and is not called by those methods, so
 * the caller runs it after changes. A PropertyChanged subscription on Semaphore keeps a newly set
 * Master in the priority list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.WorkVisualCommonUI.Common.ViewModel;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;

namespace BelneVel.RoboTeam.Model
{
    public class VMSemaphore : ViewModelBase
    {
        private IRoboTeam roboTeam;
        private ISemaphore semaphore;

        /// <summary>
        /// Holds team controllers that are absent from PriorityList. Inside this class it changes
        /// only through Update or by replacement through the setter.
        /// </summary>
        private ObservableCollection<IDeviceController> unassignedDeviceControllers =
            new ObservableCollection<IDeviceController>();

        public VMSemaphore(IViewModel parent) : base(parent)
        {
        }

        public IRoboTeam RoboTeam
        {
            get { return roboTeam; }
            set
            {
                roboTeam = value;
                FirePropertyChanged("RoboTeam");
            }
        }

        public ISemaphore Semaphore
        {
            get { return semaphore; }
            set
            {
                // The handler is detached from the previous semaphore before it is attached to the
                // new one, so Master changes on an old semaphore no longer edit this list. The new
                // value must not be null, because it is subscribed unconditionally.
                if (semaphore != null) semaphore.PropertyChanged -= OnSemaphorePropertyChanged;
                semaphore = value;
                semaphore.PropertyChanged += OnSemaphorePropertyChanged;
                FirePropertyChanged("Semaphore");
            }
        }

        public ObservableCollection<IDeviceController> UnassignedDeviceControllers
        {
            get { return unassignedDeviceControllers; }
            set { unassignedDeviceControllers = value; }
        }

        public void AssignControllers(IList selectedItems)
        {
            var vm = Parent as VMWorkVisualDiagram;
            // Items are cast to IDeviceController before the try block, so an item of another type
            // throws InvalidCastException before any transaction is opened.
            var selected = new List<IDeviceController>(selectedItems.Count);
            selected.AddRange(selectedItems.Cast<IDeviceController>());
            if (vm != null)
                try
                {
                    // StartTransactionIf may join a transaction that is already open, so the
                    // commit below runs only when this call opened the transaction.
                    var ownsTransaction = !vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive;
                    vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("AddSemaphorePriority");
                    foreach (var item in selected)
                        semaphore.PriorityList.Add(item);
                    if (ownsTransaction && vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive)
                        vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.CommitTransaction();
                }
                catch
                {
                    // Any failure rolls back the store's current transaction and rethrows, so
                    // additions made before the failure are not kept.
                    vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.RollbackTransaction();
                    throw;
                }
        }

        /// <summary>
        /// Moves each selected controller that is in PriorityList down, in selection order, by
        /// passing index i + 2 as the Move target. An item whose next neighbour is also selected
        /// stays put, so a selected block is not reordered within itself. The last item has no next
        /// neighbour and is left where it is.
        /// </summary>
        public void MoveDownPriority(IList selectedItems)
        {
            var vm = Parent as VMWorkVisualDiagram;
            var selected = new List<IDeviceController>(selectedItems.Count);
            selected.AddRange(selectedItems.Cast<IDeviceController>());
            if (vm != null)
                try
                {
                    var ownsTransaction = !vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive;
                    vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("MoveDownSemaphorePriority");
                    foreach (var item in selected)
                        if (semaphore.PriorityList.Contains(item))
                        {
                            var i = semaphore.PriorityList.IndexOf(item);
                            if (i < semaphore.PriorityList.Count - 1 &&
                                !selected.Contains(semaphore.PriorityList[i + 1]) &&
                                i + 2 <= semaphore.PriorityList.Count)
                                semaphore.PriorityList.Move(item, semaphore.PriorityList, i + 2);
                        }

                    if (ownsTransaction && vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive)
                        vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.CommitTransaction();
                }
                catch
                {
                    vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.RollbackTransaction();
                    throw;
                }
        }

        /// <summary>
        /// Moves each selected controller up to index i - 1 when its upper neighbour is not
        /// selected. For example, with [A, B, C] and A and B selected, A at index 0 stays, and B
        /// stays because A above it is selected, so the block keeps its order at the top.
        /// </summary>
        public void MoveUpPriority(IList selectedItems)
        {
            var vm = Parent as VMWorkVisualDiagram;
            var selected = new List<IDeviceController>(selectedItems.Count);
            selected.AddRange(selectedItems.Cast<IDeviceController>());
            if (vm != null)
                try
                {
                    var ownsTransaction = !vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive;
                    vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("MoveUpSemaphorePriority");
                    foreach (var item in selected)
                        if (semaphore.PriorityList.Contains(item))
                        {
                            var i = semaphore.PriorityList.IndexOf(item);
                            if (i > 0 &&
                                !selected.Contains(semaphore.PriorityList[i - 1]))
                                semaphore.PriorityList.Move(item, semaphore.PriorityList, i - 1);
                        }

                    if (ownsTransaction && vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive)
                        vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.CommitTransaction();
                }
                catch
                {
                    vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.RollbackTransaction();
                    throw;
                }
        }

        public void UnAssignControllers(IList selectedItems)
        {
            var vm = Parent as VMWorkVisualDiagram;
            var selected = new List<IDeviceController>(selectedItems.Count);
            selected.AddRange(selectedItems.Cast<IDeviceController>());
            if (vm != null)
                try
                {
                    var ownsTransaction = !vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive;
                    vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("AddSemaphorePriority");
                    foreach (var item in selected)
                        if (semaphore.PriorityList.Contains(item) && item != semaphore.Master)
                            semaphore.PriorityList.Remove(item);
                    if (ownsTransaction && vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive)
                        vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.CommitTransaction();
                }
                catch
                {
                    vm.DiagramProvider.ObjectStore.CurrentTransactionDomain.RollbackTransaction();
                    throw;
                }
        }


        /// <summary>
        /// A team controller now in PriorityList leaves the unassigned list, a controller in
        /// neither list joins it, and the rest are left as they are. Only RoboTeam.Controllers is
        /// scanned, and RoboTeam and Semaphore must both be set.
        /// </summary>
        public void Update()
        {
            foreach (var controller in RoboTeam.Controllers)
                if (unassignedDeviceControllers.Contains(controller) && Semaphore.PriorityList.Contains(controller))
                {
                    unassignedDeviceControllers.Remove(controller);
                }
                else if (!unassignedDeviceControllers.Contains(controller) &&
                         !Semaphore.PriorityList.Contains(controller))
                {
                    unassignedDeviceControllers.Add(controller);
                }
        }

        /// <summary>
        /// When Master changes to a non-null controller that is missing from PriorityList, it is
        /// appended through AssignControllers. That call opens its own transaction unless one is
        /// already active, and it does nothing without a VMWorkVisualDiagram parent.
        /// </summary>
        private void OnSemaphorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Master")
            {
                var master = semaphore.Master;
                if (master == null) return;
                if (!semaphore.PriorityList.Contains(master))
                {
                    var newMasterList = new ArrayList {master};
                    AssignControllers(newMasterList);
                }
            }
        }
    }
}
