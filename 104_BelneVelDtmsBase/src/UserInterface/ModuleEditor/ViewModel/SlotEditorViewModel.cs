/*
 * Edits the slot tree of a module: it tracks the selected slot, marks slots that can take a
 * dragged module, and runs the copy, cut, paste, clear and insert-submodule commands. All commands
 * share one clipboard field. Copy stores the source's main slot itself, while cut makes the source
 * transparent and stores a transparent copy. Paste, cancel and clear then find the source again by
 * index and parent slot. Actions that replace a module set SelectedSlot to null and back so
 * bindings refresh, and each selection change also clears all drag marks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.Controls.DragDrop;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Resources;
using BelneVel.Dtms.Base.UserInterface.Common;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.View;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel
{
    /// <summary>
    /// The <see cref="SlotEditorViewModel"/> can hold all slots that are available in the ident file of an module.
    /// These slots can be edit with this class.
    /// </summary>
    /// <seealso cref="BelneVel.Dtms.Base.UserInterface.Common.NotifyPropertyChanged" />
    /// <seealso cref="BelneVel.Controls.DragDrop.IDropTarget" />
    /// <seealso cref="BelneVel.Controls.DragDrop.IDragSource" />
    /// <seealso cref="BelneVel.Controls.DragDrop.IDragHandler" />
    public class SlotEditorViewModel : NotifyPropertyChanged, IDropTarget, IDragSource, IDragHandler
    {
        #region Fields

        /// <summary>
        /// Supplies module descriptions for the ids a slot accepts; PluggableSubmodules reads from
        /// it.
        /// </summary>
        private readonly IModuleDescriptionsProvider modulesProvider;

        private ICommand cancelCutModuleCommand;

        private ICommand clearModuleCommand;

        /// <summary>
        /// Set by copy to the source main slot, or by cut to a transparent copy of it, and null
        /// when nothing is held. Its Index and ParentSlot are used to find the source slot again.
        /// </summary>
        private SlotDescription clipBoardSlot;

        private ICommand copyModuleCommand;

        private ICommand cutModuleCommand;

        private ICommand insertSubmoduleCommand;

        private ICommand pasteModuleCommand;

        private SlotDescription selectedSlot;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SlotEditorViewModel"/> class.
        /// </summary>
        /// <param name="modulesProvider">The modules provider.</param>
        public SlotEditorViewModel(IModuleDescriptionsProvider modulesProvider)
            : this(new ObservableCollection<SlotDescription>(), modulesProvider)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlotEditorViewModel"/> class.
        /// </summary>
        /// <param name="slots">The slots.</param>
        /// <param name="modulesProvider">The modules provider.</param>
        public SlotEditorViewModel(ObservableCollection<SlotDescription> slots, IModuleDescriptionsProvider modulesProvider)
        {
            // The collection is kept rather than copied, so slots the caller adds later appear in
            // the editor.
            Slots = slots;
            this.modulesProvider = modulesProvider;
        }
        #endregion

        #region Events
        /// <summary>
        /// This property can hold the callback to retrieve all connections within the module.
        /// </summary>
        public event Func<ISite, SlotDescription, ReadOnlyCollection<IDtmSignal>, IList<IConnection>> GetConnectionsFromModule;
        #endregion

        #region Commands
        /// <summary>
        /// Gets the cancel cut command.
        /// </summary>
        public ICommand CancelCutModuleCommand
        {
            get
            {
                // Each command is created on first read and then cached, so bindings always get
                // the same instance.
                return cancelCutModuleCommand ??
                       (cancelCutModuleCommand = new RelayCommand(o => { ClearClipboardSlot(); }, CanCancelCut));
            }
        }

        /// <summary>
        /// Gets the clear slot command.
        /// </summary>
        public ICommand ClearModuleCommand
        {
            get
            {
                return clearModuleCommand ?? (clearModuleCommand = new RelayCommand(ClearModule, CanClearModule));
            }
        }

        /// <summary>
        /// Gets the copy slot command.
        /// </summary>
        public ICommand CopyModuleCommand
        {
            get
            {
                return copyModuleCommand ?? (copyModuleCommand = new RelayCommand(CopyModule, CanCopyModule));
            }
        }

        /// <summary>
        /// Gets the cut slot command.
        /// </summary>
        public ICommand CutModuleCommand
        {
            get
            {
                return cutModuleCommand ?? (cutModuleCommand = new RelayCommand(CutModule, CanCutModule));
            }
        }

        /// <summary>
        /// Gets the insert submodule command.
        /// </summary>
        public ICommand InsertSubmoduleCommand
        {
            get
            {
                return insertSubmoduleCommand ??
                       (insertSubmoduleCommand = new RelayCommand(InsertSubmodule, o => SubmoduleCanBeInserted()));
            }
        }

        /// <summary>
        /// Gets the paste slot command.
        /// </summary>
        public ICommand PasteModuleCommand
        {
            get
            {
                return pasteModuleCommand ?? (pasteModuleCommand = new RelayCommand(PasteModule, CanPasteModule));
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the reference to the dtm which is target of these slot editor.
        /// </summary>
        public IDtmBase OwnerDtm { get; set; }
        /// <summary>
        /// Gets the pluggable submodules.
        /// </summary>
        public IEnumerable<ModuleDescriptionViewModel> PluggableSubmodules
        {
            // Recomputed on each read. It is empty unless the selected slot is a subslot; in that
            // case the provider's descriptions for that slot's pluggable ids are narrowed to
            // submodules.
            get
            {
                var pluggableSubmodules = new List<ModuleDescriptionViewModel>().AsEnumerable();

                if (SelectedSlot != null && SelectedSlot.IsSubslot)
                {
                    pluggableSubmodules = modulesProvider.GetModuleDescriptions(SelectedSlot.PluggableModuleIds).Where(m => m.IsSubmodule);
                }

                return pluggableSubmodules;
            }
        }
        /// <summary>
        /// Gets /sets the selected slot.
        /// </summary>
        public SlotDescription SelectedSlot
        {
            get { return selectedSlot; }
            set
            {
                // Selecting a slot that has subslots and whose module is not a submodule moves the
                // selection to its first subslot.
                if (value != null && value.Subslots.Any() && !value.Module.IsSubmodule)
                {
                    value = value.Subslots[0];
                }

                // Assigning the slot that is already selected does nothing, which is why callers
                // set null first when notifications must be raised again.
                if (selectedSlot == value)
                    return;

                if (selectedSlot != null)
                {
                    selectedSlot.IsSelected = false;
                }

                // The new slot's parent is flagged as selected, while only the old selection's own
                // flag is cleared.
                if (value != null && value.ParentSlot != null)
                {
                    value.ParentSlot.IsSelected = true;
                }
                selectedSlot = value;

                FirePropertyChanged(() => SelectedSlot);
                // PluggableSubmodules depends on the selection, so its change is raised too; any
                // drag marks are cleared afterwards.
                FirePropertyChanged(() => PluggableSubmodules);

                UnmarkSlots(Slots);
            }
        }
        /// <summary>
        /// Gets the slots.
        /// </summary>
        public ObservableCollection<SlotDescription> Slots { get; private set; }
        #endregion

        #region Methods
        #region IDragHandler

        /// <inheritdoc />
        public void HandleDragFinished()
        {
            UnmarkSlots(Slots);
        }

        /// <inheritdoc />
        public void HandleDragStarted(object draggedData)
        {
            if (!AllowDrag(draggedData))
                return;

            // mark slots with compatible module
            var draggedSlot = draggedData as SlotDescription;
            if (draggedSlot == null)
                return;

            // Marks depend on the module of the dragged slot's main slot. Nothing is marked when
            // that slot has no module.
            var draggedModule = draggedSlot.MainSlot.Module;
            if(draggedModule == null)
                return;

            // A slot is marked when it accepts the module id and is not the dragged slot. When the
            // dragged slot represents the main module, that slot's parent is not marked either.
            MarkSlots(Slots, s => ModuleCanBePluggedInSlot(s, draggedModule.Id) &&  // module can be plugged in
                                  s != draggedSlot &&  // can not drop on origin
                                  (!draggedSlot.RepresentsMainModule ||  // if module is moveable, the target slot must not be its origin
                                   s != draggedSlot.ParentSlot));
        }
        #endregion

        #region IDragSource
        /// <inheritdoc />
        public bool AllowDrag(object draggedData)
        {
            // Only a SlotDescription can be dragged, and the slot itself must also allow it.
            var slotViewModel = draggedData as SlotDescription;
            return slotViewModel != null && slotViewModel.AllowDrag(draggedData);
        }
        #endregion

        #region IDropTarget
        /// <inheritdoc />
        public void HandleDrop(DragDropInfo dragDropInfo)
        {
        }

        /// <inheritdoc />
        public bool AllowDrop(DragDropInfo dragDropInfo)
        {
            // A drop needs a slot as target. The dragged item must be a module description that is
            // not a submodule, or a slot that is not a subslot or that represents a main module.
            // SlotDescription.AllowDropItem must then agree as well.
            var moduleDescriptionViewModel = dragDropInfo.DraggedObject as ModuleDescriptionViewModel;
            var slotViewModel = dragDropInfo.DraggedObject as SlotDescription;
            var targetSlot = dragDropInfo.TargetObject as SlotDescription;

            var isModule = moduleDescriptionViewModel != null && !moduleDescriptionViewModel.IsSubmodule;
            var isNonSubslot = slotViewModel != null && (!slotViewModel.IsSubslot || slotViewModel.RepresentsMainModule);
            var targetExistsAndAllowDrop = targetSlot != null && (isModule || isNonSubslot) && SlotDescription.AllowDropItem(dragDropInfo);

            return targetExistsAndAllowDrop;
        }

        /// <inheritdoc />
        public void Drop(DragDropInfo dragDropInfo)
        {
            // DropItem handles following cases:
            // Pluggable module can be dropped on the left list.
            // Pluggable module can be dropped on an empty slot in the main list.
            var targetSlot = dragDropInfo.TargetObject as SlotDescription;
            var sourceSlot = dragDropInfo.DraggedObject as SlotDescription;
            if (!SlotDescription.AllowDropItem(dragDropInfo))
                return;

            SlotDescription.DropItem(dragDropInfo);

            // update selected slot
            SelectedSlot = null;
            // Setting null first forces the change notifications even when the target was already
            // selected.
            SelectedSlot = targetSlot;

            // If either side of the move is the slot the clipboard points at, the clipboard no
            // longer describes that position, so it is cleared and any cut transparency is
            // removed.
            if ((targetSlot != null && IsClipboardSlot(targetSlot.MainSlot)) ||
                (sourceSlot != null && IsClipboardSlot(sourceSlot.MainSlot)))
            {
                ClearClipboardSlot();
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Get the current pluggable module ids and mark all slots with compatible pluggable module ids.
        /// </summary>
        public void MarkSlots(IEnumerable<SlotDescription> slots, string moduleId)
        {
            // Marks slots at any depth whose accepted ids include moduleId and unmarks all the
            // others.
            MarkSlots(slots, s => ModuleCanBePluggedInSlot(s, moduleId));
        }

        /// <summary>
        /// Clear all marked slots in pluggble module list and in main list.
        /// </summary>
        public void UnmarkSlots(IEnumerable<SlotDescription> slots)
        {
            // A predicate that is always false clears the mark on every slot and subslot.
            MarkSlots(slots, s => false);
        }

        /// <summary>
        /// Builds a new slot with the same parent, index, name, module, pluggable ids and fixed
        /// flag. Values and each subslot object are shared with the source, not duplicated. The
        /// subslot list is emptied first so it holds exactly the source's subslots, in order.
        /// </summary>
        private static SlotDescription CopySlotDescription(SlotDescription slotToCopy, bool isTransparent)
        {
            var slotCopy = new SlotDescription(slotToCopy.ParentSlot, slotToCopy.Index,
                                               slotToCopy.DisplayName, slotToCopy.Module,
                                               slotToCopy.PluggableModuleIds, slotToCopy.Fixed)
                           {
                               Values = slotToCopy.Values,
                               IsTransparent = isTransparent
                           };

            slotCopy.Subslots.Clear();
            foreach (var subslot in slotToCopy.Subslots)
            {
                slotCopy.Subslots.Add(subslot);
            }

            return slotCopy;
        }

        /// <summary>
        /// Gets the current pluggable module ids and mark all slots with compatible pluggable module ids.
        /// </summary>
        private static void MarkSlots(IEnumerable<SlotDescription> slots, Func<SlotDescription, bool> filterPredicate)
        {
            // Walks depth first and sets each slot's mark before going into its subslots.
            foreach (var slot in slots)
            {
                slot.IsMarked = filterPredicate(slot);
                MarkSlots(slot.Subslots, filterPredicate);
            }
        }

        private static bool ModuleCanBePluggedInSlot(SlotDescription slot, string moduleId)
        {
            // A slot accepts a module only when it is writable and not fixed, has a list of
            // pluggable ids, and that list contains the id.
            return !slot.IsReadOnly && slot.PluggableModuleIds != null && !slot.Fixed &&
                   slot.PluggableModuleIds.Contains(moduleId);
        }

        /// <summary>
        /// Determines whether [can cancel cut] [the specified object].
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        ///   <c>true</c> if [can cancel cut] [the specified object]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanCancelCut(object obj)
        {
            // True only after a cut that has not been pasted yet, because paste clears the
            // clipboard's transparency.
            return clipBoardSlot != null && clipBoardSlot.IsTransparent;
        }

        private bool CanClearModule(object parameter)
        {
            // As in the other command checks, a slot passed as parameter takes priority over the
            // selected slot.
            var slotDescription = parameter as SlotDescription ?? SelectedSlot;
            return slotDescription != null &&
                   slotDescription.ClearModuleCommand.CanExecute(null);
        }

        private bool CanCopyModule(object parameter)
        {
            var slotDescription = parameter as SlotDescription ?? SelectedSlot;

            return slotDescription != null &&
                   slotDescription.Module != null;
        }

        private bool CanCutModule(object parameter)
        {
            var slotDescription = parameter as SlotDescription ?? SelectedSlot;

            // A fixed slot can still be cut when it represents the main module and its parent slot
            // is not fixed.
            return slotDescription != null &&
                   !slotDescription.IsReadOnly &&
                   slotDescription.Module != null &&
                   (!slotDescription.Fixed || (slotDescription.RepresentsMainModule && !slotDescription.ParentSlot.Fixed));
        }

        private bool CanPasteModule(object parameter)
        {
            var slotDescription = parameter as SlotDescription ?? SelectedSlot;

            if (slotDescription == null ||
                clipBoardSlot == null ||
                clipBoardSlot.Module == null)
            {
                return false;
            }

            // Paste always targets the main slot of the chosen slot, and that main slot decides
            // whether it accepts the clipboard content.
            var canPaste = slotDescription.MainSlot.AllowPasteSlot(clipBoardSlot);
            return canPaste;
        }

        private void ClearClipboardSlot()
        {
            if (clipBoardSlot == null)
            {
                return;
            }

            // The source is looked up by index under the same parent, so its transparency is
            // cleared even when the clipboard holds a copy.
            var slot = FindSlotDescription(clipBoardSlot.Index, clipBoardSlot.ParentSlot);
            if (slot != null)
            {
                slot.IsTransparent = false;
            }

            clipBoardSlot = null;
        }

        private void ClearModule(object parameter)
        {
            SlotDescription slotDescription = parameter as SlotDescription ?? SelectedSlot;
            if (slotDescription != null)
            {
                // Clearing the slot that was cut cancels the cut first, so the clipboard no longer
                // refers to it.
                if (IsClipboardSlot(slotDescription.MainSlot) && clipBoardSlot.IsTransparent)
                {
                    ClearClipboardSlot();
                }

                // Starts as true, so the module is cleared without asking when there is no
                // SyritiaFdtContainer, no connection callback or no connections. When connections
                // exist, any dialog result other than true keeps the module.
                bool? messageResult = true;
                var syritiaFdtContainer = OwnerDtm?.Container as SyritiaFdtContainer;
                if (syritiaFdtContainer != null && GetConnectionsFromModule != null)
                {
                    var signals = GetConnectionsFromModule(syritiaFdtContainer.Site, slotDescription, OwnerDtm.DtmProxy.FieldbusSignals);

                    if (signals.Any())
                    {
                        var dialog = new ModuleConnectionsDialog();
                        // Each connection is listed as its two display paths joined by " <-> ".
                        var viewModel = new ModuleConnectionsViewModel(
                            string.Format(Resources.Resources.UI_RemoveModuleWithConnections, slotDescription.Module?.DisplayName, slotDescription.Module?.OrderNumber, ""),
                            signals.Select(x => x.From.DisplayPath + " <-> " + x.To.DisplayPath).ToList());
                        dialog.DataContext = viewModel;
                        messageResult = dialog.ShowDialog();
                    }
                }

                if (messageResult.HasValue && messageResult.Value)
                {
                    slotDescription.ClearModuleCommand.Execute(null);
                }
            }

            // Runs whether or not the module was cleared.
            if (slotDescription == SelectedSlot)
            {
                SelectedSlot = null;
            }
        }

        private void CopyModule(object parameter)
        {
            var slotDescription = parameter as SlotDescription ?? SelectedSlot;
            if (slotDescription == null)
            {
                return;
            }

            // Cancels any earlier cut before taking the new source, so at most one slot stays
            // transparent from a cut.
            ClearClipboardSlot();

            // Copy holds the live main slot, so later edits to it show up in what gets pasted.
            clipBoardSlot = slotDescription.MainSlot;
        }

        private void CutModule(object parameter)
        {
            var slotDescription = parameter as SlotDescription ?? SelectedSlot;
            if (slotDescription == null)
            {
                return;
            }

            ClearClipboardSlot();

            // make slot transparent
            slotDescription.IsTransparent = true;

            // Cut keeps a separate transparent copy, and the source slot is only made transparent;
            // it keeps its module until paste clears it.
            this.clipBoardSlot = CopySlotDescription(slotDescription.MainSlot, true);
        }

        /// <summary>
        /// Without a parent, the top-level slots are searched. The first slot with that index is
        /// returned, or null if there is none.
        /// </summary>
        private SlotDescription FindSlotDescription(uint index, SlotDescription parentSlot = null)
        {
            if (parentSlot == null)
            {
                return Slots.FirstOrDefault(s => s.Index == index);
            }

            return parentSlot.Subslots.FirstOrDefault(s => s.Index == index);
        }

        /// <summary>
        /// Inserts the submodule.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void InsertSubmodule(object parameter)
        {
            // The command parameter must be the module description to insert; it is placed in the
            // currently selected slot.
            var pluggableModule = parameter as ModuleDescriptionViewModel;
            if (pluggableModule == null)
            {
                return;
            }

            var slot = SelectedSlot;

            // invoke selection change
            SelectedSlot = null;

            slot.Module = pluggableModule;

            // invoke selection change
            SelectedSlot = slot;
        }

        private bool IsClipboardSlot(SlotDescription slot)
        {
            return clipBoardSlot != null &&
                   slot == FindSlotDescription(clipBoardSlot.Index, clipBoardSlot.ParentSlot);
        }

        private void PasteModule(object parameter)
        {
            var slotDescription = parameter as SlotDescription ?? SelectedSlot;
            // After a copy, the clipboard is the source main slot, so pasting onto that same slot
            // does nothing.
            if (slotDescription == clipBoardSlot || clipBoardSlot == null)
            {
                return;
            }

            slotDescription = slotDescription.MainSlot;

            // For a cut, the source slot loses its module and the clipboard stops being
            // transparent. Any further paste then acts like a copy, and the cut can no longer be
            // cancelled.
            if (clipBoardSlot.IsTransparent)
            {
                var slot = FindSlotDescription(clipBoardSlot.Index, clipBoardSlot.ParentSlot);
                if (slot != null)
                {
                    slot.Module = null;
                    clipBoardSlot.IsTransparent = false;
                }
            }

            slotDescription.CopyPropertiesFromSlot(clipBoardSlot, false);

            SelectedSlot = null;
            SelectedSlot = slotDescription;
        }

        private bool SubmoduleCanBeInserted()
        {
            // Requires a writable selected slot that offers at least one pluggable submodule.
            return SelectedSlot != null &&
                   !SelectedSlot.IsReadOnly &&
                   PluggableSubmodules.Any();
        }
    }
}
