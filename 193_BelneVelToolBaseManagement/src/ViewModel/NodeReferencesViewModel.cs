namespace BelneVel.ToolBaseManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using BelneVel.Atoms;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
    using BelneVel.AFApplicationCore;
    using BelneVel.Controls.DragDrop;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.ToolBaseManagement.Properties;
    using ICommand = System.Windows.Input.ICommand;

    /// <summary>
    /// Lists the references held by one machine, keeps them in step with object store changes, and
    /// supports drag and drop of reference items.
    /// </summary>
    public abstract class NodeReferencesViewModel : NotifyPropertyChanged, INodeReferencesContainer
    {
        protected readonly ICooperationManager CooperationManager;
        private RelayCommand addReferenceCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeReferencesViewModel" /> class.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="toolBaseManagement">The tool base management.</param>
        /// <param name="resourceService">The resource service.</param>
        /// <param name="commandProvider">The command provider.</param>
        /// <param name="uiCommandProvider">The UI command provider.</param>
        /// <param name="cooperationManager">The cooperation manager.</param>
        protected NodeReferencesViewModel(
            IKinematicMachine machine,
            IObjectStore objectStore,
            IToolBaseManagement toolBaseManagement,
            ICommonResourceService2 resourceService,
            ICommandProvider commandProvider,
            IUICommandProvider uiCommandProvider,
            ICooperationManager cooperationManager)
        {
            this.Machine = machine;
            this.ObjectStore = objectStore;
            this.ToolBaseManagementService = toolBaseManagement;
            this.ResourceService = resourceService;
            this.CooperationManager = cooperationManager;
            this.CommandProvider = commandProvider;
            this.UICommandProvider = uiCommandProvider;
            this.References = new ObservableCollection<FreeSlotViewModel>();

            // Children are loaded before the event handlers are attached, so a derived
            // RefreshChildren runs before this constructor returns.
            this.RefreshChildren();

            // These handlers keep the object store and machine holding on to this instance until
            // Dispose removes them.
            this.Machine.ObjectChanged += this.OnMachineChanged;
            this.ObjectStore.ObjectStoreChanged += this.OnObjectStoreChanged;
        }

        /// <summary>
        /// Gets the machine.
        /// </summary>
        /// <value>
        /// The machine.
        /// </value>
        public IKinematicMachine Machine { get; private set; }

        public ICommand AddReferenceCommand => this.addReferenceCommand
                                               ?? (this.addReferenceCommand = new RelayCommand(
                                                       o => { this.AddReferenceWithDialog(); },
                                                       o => this.CanAdd()));

        /// <summary>
        /// Gets the command provider.
        /// </summary>
        /// <value>
        /// The command provider.
        /// </value>
        public ICommandProvider CommandProvider { get; set; }

        public object ImageSource => this.Machine == null ? null : DefaultImageAttribute.GetValue(this.Machine);

        /// <summary>
        /// Gets the object store.
        /// </summary>
        /// <value>
        /// The object store.
        /// </value>
        public IObjectStore ObjectStore { get; private set; }

        /// <summary>
        /// Gets the references.
        /// </summary>
        /// <value>
        /// The references.
        /// </value>
        public ObservableCollection<FreeSlotViewModel> References { get; private set; }

        /// <summary>
        /// Gets or sets the resource service.
        /// </summary>
        /// <value>
        /// The resource service.
        /// </value>
        public ICommonResourceService2 ResourceService { get; set; }

        /// <summary>
        /// Gets or sets the tool base management service.
        /// </summary>
        /// <value>
        /// The tool base management service.
        /// </value>
        public IToolBaseManagement ToolBaseManagementService { get; set; }

        /// <summary>
        /// Gets or sets the UI command provider.
        /// </summary>
        /// <value>
        /// The UI command provider.
        /// </value>
        public IUICommandProvider UICommandProvider { get; set; }

        public abstract bool AllowDrop(DragDropInfo dragDropInfo);

        /// <summary>
        /// Handlers are removed before the items are disposed, so no change event can refill the
        /// list while it is being cleared.
        /// </summary>
        public void Dispose()
        {
            this.Machine.ObjectChanged -= this.OnMachineChanged;
            this.ObjectStore.ObjectStoreChanged -= this.OnObjectStoreChanged;
            this.Clear();
        }

        /// <summary>
        /// Drops the the specified drag drop information.
        /// </summary>
        /// <param name="dragDropInfo">The drag drop information.</param>
        public abstract void Drop(DragDropInfo dragDropInfo);

        /// <summary>
        /// Gets the free numbers.
        /// </summary>
        /// <returns>All free indexes as list.</returns>
        /// <param name="index">The index.</param>
        public abstract IList<int> GetFreeNumbers(int index = 0);

        /// <summary>
        /// Refreshes the children.
        /// </summary>
        public abstract void RefreshChildren();

        /// <summary>
        /// Gets the header label.
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        public abstract string Header { get; }

        /// <summary>
        /// Only reference items can be dragged; plain free slots cannot.
        /// </summary>
        public virtual bool AllowDrag(object draggedData)
        {
            return draggedData is ReferenceViewModel;
        }

        public virtual void HandleDrop(DragDropInfo dragDropInfo)
        {
        }

        /// <summary>
        /// Adds the reference view model.
        /// </summary>
        /// <param name="reference">The reference.</param>
        protected abstract void AddReferenceViewModel(IFrameTcpBaseReference reference);

        /// <summary>
        /// Adds the reference with a dialog.
        /// </summary>
        protected abstract void AddReferenceWithDialog();

        /// <summary>
        /// Adds the free slot and replaces the entries with the same index.
        /// </summary>
        protected void AddReference(FreeSlotViewModel freeSlot)
        {
            // Any items with the same index are replaced by the new slot, so each index other than
            // 0 shows only once.
            var slotIndex = freeSlot.Index;

            var keepExpandedState = false;
            // Walks backwards so that RemoveAt does not shift the items still to be visited.
            for (var i = this.References.Count - 1; i >= 0; i--)
            {
                var viewModel = this.References[i];
                if (viewModel.Index != slotIndex)
                {
                    continue;
                }

                // index 0 is allowed multiple times
                var thisReferenceViewModel = freeSlot as ReferenceViewModel;
                var toBeRemovedReferenceViewModel = viewModel as ReferenceViewModel;
                // At index 0 several different references may coexist, so a different reference at
                // 0 is kept; the same reference, or a free slot at 0, is still replaced.
                if (slotIndex == 0 && thisReferenceViewModel != null && toBeRemovedReferenceViewModel != null
                    && thisReferenceViewModel.Reference != toBeRemovedReferenceViewModel.Reference)
                {
                    continue;
                }

                this.RemoveReferenceSynchronized(i);
                // If any replaced item was expanded, the new one starts expanded, so the tree does
                // not collapse on refresh.
                keepExpandedState |= viewModel.Expanded;
                viewModel.Dispose();
            }

            freeSlot.Expanded = keepExpandedState;
            this.AddReferenceSynchronized(freeSlot);
        }

        protected virtual bool CanAdd()
        {
            return true;
        }

        /// <summary>
        /// Returns false only when the object, or the machine holding it, belongs to a different
        /// controller than this machine; null or an unheld object passes.
        /// </summary>
        protected virtual bool CheckSameController(IPhysicalObject physicalObject)
        {
            if (physicalObject != null)
            {
                var machine = physicalObject as IKinematicMachine;

                if (machine != null)
                {
                    if (!Equals(this.Machine.Controller, machine.Controller))
                    {
                        return false;
                    }
                }
                else
                {
                    // For a non-machine object, the controller is taken from the machine that
                    // holds it.
                    machine = this.ToolBaseManagementService.GetHoldingMachine(physicalObject);
                    if (machine != null && !Equals(machine.Controller, this.Machine.Controller))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        protected void Clear()
        {
            foreach (var referenceViewModel in this.References)
            {
                referenceViewModel.Dispose();
            }

            this.References.Clear();
        }

        /// <summary>
        /// Called when [object store changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectStoreChangeEventArgs"/>  interface.</param>
        protected virtual void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            // Only reference objects matter; other store changes cause no refresh.
            var modified = e.ChangedDomainObjects.OfType<IFrameTcpBaseReference>().Any();
            var created = e.CreatedDomainObjects.OfType<IFrameTcpBaseReference>().Any();
            var removed = e.RemovedDomainObjects.OfType<IFrameTcpBaseReference>().ToList();

            // Removed references are dropped from the list first, before the refresh rebuilds it.
            this.OnReferenceDeleted(removed);

            if (modified || created || removed.Any())
            {
                this.RemoveInvalidItems();
                this.RefreshChildren();
            }
        }

        protected void OnReferenceDeleted(IEnumerable<IFrameTcpBaseReference> references)
        {
            foreach (var reference in references)
            {
                // Only the first matching item is removed; the break also stops the enumeration
                // before the collection it walks is changed again.
                foreach (var referenceViewModel in this.References.OfType<ReferenceViewModel>())
                {
                    if (referenceViewModel.Reference == reference)
                    {
                        referenceViewModel.Dispose();
                        this.RemoveSynchronized(referenceViewModel);
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Removes the invalid items.
        /// </summary>
        protected abstract void RemoveInvalidItems();

        /// <summary>
        /// Removes the synchronized.
        /// </summary>
        /// <param name="referenceViewModel">The reference view model.</param>
        private void RemoveSynchronized(ReferenceViewModel referenceViewModel)
        {
            // The collection is bound to the UI, so changes are passed to
            // TheApplication.Synchronize.
            TheApplication.Synchronize(() => this.References.Remove(referenceViewModel));
        }

        private void AddReferenceSynchronized(FreeSlotViewModel freeSlot)
        {
            TheApplication.Synchronize(this.References.Add, freeSlot);
        }

        /// <summary>
        /// Called when [machine changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectChangedEventArgs"/>  interface.</param>
        private void OnMachineChanged(object sender, ObjectChangedEventArgs e)
        {
            // The header can show machine data, so it is refreshed whenever the machine changes.
            this.FirePropertyChanged(() => this.Header);
        }

        private void RemoveReferenceSynchronized(int index)
        {
            TheApplication.Synchronize(this.References.RemoveAt, index);
        }
    }
}
