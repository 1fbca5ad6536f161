/*
 * A view-model node for one slot of a module editor tree. It holds the plugged module, the
 * subslots rebuilt from that module's subslots, and the parameter values that it exposes to a
 * property grid through ICustomTypeDescriptor. It also decides drag, drop, paste and clear
 * operations, which a fixed subslot redirects to its parent slot. Modified state compares the
 * module, the parameter values and the subslots against a saved baseline and climbs through parent
 * slots to a ModuleEditorViewModel. ResetModified makes the current state the new baseline for the
 * whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using BelneVel.Controls.DragDrop;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.Annotations;
using BelneVel.Dtms.Common.UserInterface;
using BelneVel.Dtms.Common.UserInterface.ModuleEditor;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel
{
    public class SlotDescription : DescriptableEntry, IDropTarget, IDragSource, ICustomTypeDescriptor
    {
        /// <summary>
        /// Either a parent SlotDescription or, for a top-level slot, usually a
        /// ModuleEditorViewModel; IsReadOnly, modified notification and SlotAddress all branch on
        /// which one it is.
        /// </summary>
        private readonly object parent;

        private ICommand clearModuleCommand;
        private bool isMarked;
        private bool isSelected;
        private bool isTransparent;
        /// <summary>
        /// The module at the last ResetModified or construction; a different current Module alone
        /// makes the slot modified.
        /// </summary>
        private ModuleDescriptionViewModel lastSavedModule;
        private bool modified;
        private ModuleDescriptionViewModel module;
        private IList<ParameterCategory> parameters;
        /// <summary>
        /// Cached descriptors built by GetProperties; cleared whenever Parameters is reassigned so
        /// that the next call rebuilds them against the new categories.
        /// </summary>
        private PropertyDescriptorCollection properties;
        private bool parameterizationDisallowed;

        /// <summary>
        /// Created lazily on first access; CanExecute follows ModuleCanBeCleared, and ClearModule
        /// checks it again before acting.
        /// </summary>
        public ICommand ClearModuleCommand => clearModuleCommand ??
                                              (clearModuleCommand =
                                                  new RelayCommand(o => ClearModule(), o => ModuleCanBeCleared));

        public bool Fixed { get; set; }

        /// <summary>
        /// Raised by UpdateSubSlots after the subslots are rebuilt, since this value depends on
        /// them.
        /// </summary>
        public int CountOfFixedSubSlots => Subslots.Count(x => x.Fixed);

        public uint Index { get; set; }

        public bool IsMarked
        {
            get { return isMarked; }
            set
            {
                if (isMarked == value)
                {
                    return;
                }

                isMarked = value;
                this.FirePropertyChanged(() => IsMarked);
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                this.FirePropertyChanged(() => IsSelected);
            }
        }

        public bool IsSubslot => ParentSlot != null;

        /// <summary>
        /// Read-only state comes from the root: subslots ask their parent recursively, and a
        /// top-level slot asks its ModuleEditorViewModel; any other parent type gives false.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                var parentSlot = ParentSlot;

                if (parentSlot != null)
                {
                    return parentSlot.IsReadOnly;
                }

                var viewModel = parent as ModuleEditorViewModel;

                return viewModel != null && viewModel.IsReadOnly;
            }
        }

        public bool IsTransparent
        {
            get { return isTransparent; }
            set
            {
                // A subslot that represents its parent's main module stores the flag on the parent
                // slot, leaving this slot's own field unchanged; the notification below is raised
                // either way.
                if (RepresentsMainModule)
                {
                    ParentSlot.IsTransparent = value;
                }
                else
                {
                    isTransparent = value;
                }

                this.FirePropertyChanged(() => IsTransparent);
            }
        }

        /// <summary>
        /// A fixed subslot stands for the module of its parent, so drag, drop and paste operations
        /// act on the parent through this property.
        /// </summary>
        public SlotDescription MainSlot => RepresentsMainModule ? ParentSlot : this;

        public bool Modified
        {
            get { return modified; }
            set
            {
                if (modified == value)
                {
                    return;
                }

                // Parent notification comes after the local change so that the parent's
                // UpdateModifiedState reads the new value of this slot.
                InternalSetModified(value);
                NotifyParentAboutModifiedChange();
            }
        }

        public ModuleDescriptionViewModel Module
        {
            get { return module; }
            set
            {
                if (module == value)
                {
                    return;
                }

                module = value;
                // Subslots are rebuilt before parameters; UpdateParameters then refills Values
                // with defaults, so callers that copy values must assign them after Module.
                IsTransparent = false;
                UpdateSubSlots();
                UpdateParameters();
                this.FirePropertyChanged(() => Module);
                this.FirePropertyChanged(() => ModuleCanBeCleared);
            }
        }

        public bool ModuleCanBeCleared
        {
            get
            {
                // Example: a fixed subslot under a non-fixed parent with exactly one subslot can
                // be cleared, and ClearModule then clears the parent's module; a fixed top-level
                // slot can never be cleared.
                return !IsReadOnly && Module != null &&
                       (!Fixed || RepresentsMainModule && !ParentSlotIsFixed && ParentSlot.Subslots.Count == 1);
            }
        }

        public IList<ParameterCategory> Parameters
        {
            get { return parameters; }
            set
            {
                // The cache is dropped unconditionally, and the setter has no equality check, so
                // every assignment rebuilds descriptors and raises a notification.
                properties = null;
                parameters = value;

                if (parameters != null && parameters.Any())
                {
                    // Each parameter takes the read-only state of the slot at assignment time; a
                    // later change to IsReadOnly is not pushed to parameters already assigned.
                    parameters.SelectMany(parameterCategory => parameterCategory.Parameters)
                              .ForEach(p => p.ReadOnly = IsReadOnly);
                }

                this.FirePropertyChanged(() => Parameters);
            }
        }

        public bool ParameterizationDisallowed
        {
            get { return parameterizationDisallowed; }
            set
            {
                if (parameterizationDisallowed == value)
                {
                    return;
                }

                parameterizationDisallowed = value;
                this.FirePropertyChanged(() => ParameterizationDisallowed);
            }
        }

        public SlotDescription ParentSlot => parent as SlotDescription;

        public IEnumerable<string> PluggableModuleIds { get; set; }

        public bool RepresentsMainModule => IsSubslot && Fixed;

        /// <summary>
        /// Example: Index 3 under a top-level slot with Index 1 gives "1.3"; the invariant culture
        /// keeps the digits independent of locale.
        /// </summary>
        public string SlotAddress
            =>
                ParentSlot == null
                    ? Index.ToString(CultureInfo.InvariantCulture)
                    : ParentSlot.SlotAddress + "." + Index.ToString(CultureInfo.InvariantCulture);

        public ObservableCollection<SlotDescription> Subslots { get; private set; }

        public object Tag { get; set; }

        /// <summary>
        /// Jagged array indexed [category][parameter], parallel to Parameters;
        /// SlotPropertyDescriptor reads and writes it by those two indexes.
        /// </summary>
        public object[][] Values { get; set; }

        public SlotDescription(object parent, IEnumerable<string> pluggableModuleIds, bool isFixed = false)
            : this(parent, 0, pluggableModuleIds, isFixed)
        {
        }

        public SlotDescription(object parent, uint index, IEnumerable<string> pluggableModuleIds, bool isFixed = false)
            : this(parent, index, index.ToString(CultureInfo.InvariantCulture), pluggableModuleIds, isFixed)
        {
        }

        public SlotDescription(object parent,
            uint index,
            string displayName,
            IEnumerable<string> pluggableModuleIds,
            bool isFixed = false)
            : this(parent, index, displayName, null, pluggableModuleIds, isFixed)
        {
        }

        public SlotDescription(
            object parent,
            uint index,
            string displayName,
            ModuleDescriptionViewModel module,
            [NotNull] IEnumerable<string> pluggableModuleIds,
            bool isFixed = false)
        {
            // Parent and Fixed are assigned before Module because the Module setter, through
            // UpdateSubSlots, reads ParentSlot and Fixed.
            this.parent = parent;
            Index = index;
            DisplayName = displayName ?? index.ToString(CultureInfo.InvariantCulture);
            Subslots = new ObservableCollection<SlotDescription>();
            // Subscribed before Module is assigned, so adding subslots during construction already
            // runs UpdateModifiedState.
            Subslots.CollectionChanged += OnSubslotsChanged;
            Fixed = isFixed;
            // Assigning through the setter rebuilds subslots and parameters; lastSavedModule is
            // set first, so the modified checks of that rebuild see the module as saved and a new
            // slot starts unmodified.
            lastSavedModule = module;
            Module = module;
            PluggableModuleIds = pluggableModuleIds;
        }

        /// <summary>
        /// A dragged module is checked directly; a dragged slot is checked by the module of its
        /// main slot, and a slot without one is refused.
        /// </summary>
        public static bool AllowDropItem(DragDropInfo dragDropInfo)
        {
            var targetSlot = dragDropInfo.TargetObject as SlotDescription;

            if (targetSlot == null)
            {
                return false;
            }

            var draggedSlot = dragDropInfo.DraggedObject as SlotDescription;
            var draggedModule = dragDropInfo.DraggedObject as ModuleDescriptionViewModel;

            if (draggedModule != null)
            {
                return targetSlot.AllowDropModule(draggedModule);
            }

            return draggedSlot != null && draggedSlot.MainSlot.Module != null &&
                   targetSlot.AllowDropModule(draggedSlot.MainSlot.Module);
        }

        public static void DropItem(DragDropInfo dragDropInfo)
        {
            var targetSlot = dragDropInfo.TargetObject as SlotDescription;

            // The drop rules are evaluated again here, so calling DropItem without a prior
            // AllowDropItem still cannot place a disallowed module.
            if (targetSlot == null || !AllowDropItem(dragDropInfo))
            {
                return;
            }

            var draggedModule = dragDropInfo.DraggedObject as ModuleDescriptionViewModel;
            var draggedSlot = dragDropInfo.DraggedObject as SlotDescription;

            if (draggedModule != null)
            {
                targetSlot.DropModule(draggedModule);
            }
            else if (draggedSlot != null)
            {
                targetSlot.DropSlot(draggedSlot);
            }
        }

        /// <summary>
        /// Only properties are customized; the remaining descriptor members report no attributes,
        /// events, converter, editor or default member.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return new AttributeCollection(Array.Empty<Attribute>());
        }

        public string GetClassName()
        {
            return null;
        }

        public string GetComponentName()
        {
            return null;
        }

        public TypeConverter GetConverter()
        {
            return null;
        }

        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return null;
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            // The attribute filter is ignored, and the call goes to the parameterless overload.
            return ((ICustomTypeDescriptor) this).GetEvents();
        }

        public EventDescriptorCollection GetEvents()
        {
            return new EventDescriptorCollection(new EventDescriptor[0]);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, so a property grid sees the same cached collection
            // for any filter.
            return ((ICustomTypeDescriptor) this).GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            if (properties == null)
            {
                var descriptors = new List<PropertyDescriptor>();

                // The index counts every category, hidden ones included, so descriptor indexes
                // stay aligned with Parameters. Example: categories A (2 parameters), hidden H, B
                // (1) yield descriptors (0,0), (0,1) and (2,0).
                if (Parameters != null)
                {
                    var index = 0;

                    foreach (var category in Parameters)
                    {
                        if (!category.Hidden)
                        {
                            for (var i = 0; i < category.Parameters.Length; i++)
                            {
                                descriptors.Add(CreateSlotPropertyDescriptor(index, i));
                            }
                        }

                        ++index;
                    }
                }

                properties = new PropertyDescriptorCollection(descriptors.ToArray(), true);
            }

            return properties;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The slot owns all its descriptors, so SetValue receives this slot as the component.
            return this;
        }

        public bool AllowDrag(object draggedData)
        {
            var draggedSlot = draggedData as SlotDescription;

            // A slot can be dragged only when it is editable, holds a module and its main slot is
            // not fixed.
            return draggedSlot != null && !draggedSlot.IsReadOnly && draggedSlot.Module != null &&
                   !draggedSlot.MainSlot.Fixed;
        }

        public void HandleDrop(DragDropInfo dragDropInfo)
        {
        }

        public bool AllowDrop(DragDropInfo dragDropInfo)
        {
            return AllowDropItem(dragDropInfo);
        }

        public void Drop(DragDropInfo dragDropInfo)
        {
            DropItem(dragDropInfo);
        }

        public bool AllowPasteSlot(SlotDescription slotToPaste)
        {
            // Accepted module ids come from the main slot, so a fixed subslot uses its parent's
            // list.
            var pluggableModuleIds = MainSlot.PluggableModuleIds;
            var moduleToPaste = slotToPaste.MainSlot.Module;

            if (moduleToPaste == null)
            {
                return false;
            }

            // Refuses pasting a slot onto itself or onto one of its own subslots, and requires
            // matching subslot level unless the pasted slot stands for a main module.
            return !ReferenceEquals(this, slotToPaste) &&
                   !Subslots.Contains(slotToPaste) &&
                   (IsSubslot == slotToPaste.IsSubslot ||
                    slotToPaste.RepresentsMainModule) &&
                   AllowPasteModule(moduleToPaste, pluggableModuleIds);
        }

        public void CopyPropertiesFromSlot(SlotDescription sourceSlot, bool clearSourceSlot)
        {
            // Assigning Module rebuilds the subslots and resets Values to defaults, so the value
            // copies below must follow it.
            Module = sourceSlot.Module;

            foreach (var subslot in sourceSlot.Subslots)
            {
                // Source subslots are matched to the rebuilt subslots by Index; source subslots
                // without a match are skipped.
                var targetSlot = Subslots.FirstOrDefault(s => s.Index == subslot.Index);

                if (targetSlot != null)
                {
                    targetSlot.Module = subslot.Module;
                    // Each category array is copied, so later edits on either slot do not write
                    // into the other's arrays; the element objects themselves are shared.
                    targetSlot.Values = subslot.Values == null
                        ? null
                        : subslot.Values.Select(v => v?.ToArray()).ToArray();
                }
            }

            Values = sourceSlot.Values == null ? null : sourceSlot.Values.Select(v => v?.ToArray()).ToArray();

            if (clearSourceSlot)
            {
                // Clearing the source turns a copy into a move; its subslots and parameters are
                // dropped by the Module setter.
                sourceSlot.Module = null;
            }
        }

        public void ResetModified()
        {
            // Children are reset first, so the final state of this slot does not depend on their
            // old modified flags.
            foreach (var subslot in Subslots)
            {
                subslot.ResetModified();
            }

            if (properties != null)
            {
                foreach (var propertyDescriptor in properties.OfType<SlotPropertyDescriptor>())
                {
                    propertyDescriptor.ResetModified();
                }
            }

            lastSavedModule = Module;
            // The internal setter skips parent notification, since the caller resets the whole
            // subtree and will settle the parents itself.
            InternalSetModified(false);
        }

        /// <summary>
        /// For a top-level slot this falls back to the slot's own Fixed flag.
        /// </summary>
        private bool ParentSlotIsFixed => IsSubslot ? ParentSlot.Fixed : Fixed;

        private bool AllowPasteModule(
            ModuleDescriptionViewModel moduleToPaste,
            IEnumerable<string> pluggableModuleIds)
        {
            // Example: a fixed top-level slot needs a non-submodule by the first fixed test and a
            // submodule by the second, so it accepts nothing; a non-fixed subslot under a fixed
            // parent accepts only submodules.
            return !IsReadOnly && pluggableModuleIds != null && pluggableModuleIds.Contains(moduleToPaste.Id) &&
                   (!Fixed || !moduleToPaste.IsSubmodule) && (!ParentSlotIsFixed || moduleToPaste.IsSubmodule);
        }

        private bool AllowDropModule(ModuleDescriptionViewModel moduleToDrop)
        {
            IEnumerable<string> ids;
            var isModuleTypeAllowed = true;

            // A non-submodule dropped on a subslot goes to the parent slot (see DropModule), so
            // the parent's ids are checked; the fixed tests in AllowPasteModule still run on this
            // slot.
            if (!moduleToDrop.IsSubmodule && IsSubslot)
            {
                ids = ParentSlot.PluggableModuleIds;
            }
            else
            {
                ids = MainSlot.PluggableModuleIds;
                // Otherwise the submodule flag must match the main slot's level: submodules only
                // into subslots, main modules only into top-level slots.
                isModuleTypeAllowed = MainSlot.IsSubslot == moduleToDrop.IsSubmodule;
            }

            return isModuleTypeAllowed && AllowPasteModule(moduleToDrop, ids);
        }

        private void ClearModule()
        {
            if (!ModuleCanBeCleared)
            {
                return;
            }

            if (RepresentsMainModule)
            {
                ParentSlot.Module = null;
            }
            else
            {
                Module = null;
            }
        }

        private void DropModule(ModuleDescriptionViewModel moduleDescription)
        {
            // Same target choice as AllowDropModule, so the slot that receives the module is the
            // one whose rules were checked.
            var slotToModify = !moduleDescription.IsSubmodule && IsSubslot ? ParentSlot : MainSlot;
            slotToModify.Module = moduleDescription;
        }

        private void DropSlot(SlotDescription slotToDrop)
        {
            var mainSlotToDrop = slotToDrop.MainSlot;
            var slotToModify = !mainSlotToDrop.IsSubslot && IsSubslot ? ParentSlot : MainSlot;

            // Dropping a slot onto itself, or onto a slot under it, leaves everything unchanged;
            // otherwise the source module and values are moved.
            if (!ReferenceEquals(MainSlot, mainSlotToDrop) && !ReferenceEquals(ParentSlot, mainSlotToDrop))
            {
                slotToModify.CopyPropertiesFromSlot(mainSlotToDrop, true);
            }
        }

        private void InternalSetModified(bool value)
        {
            modified = value;
            this.FirePropertyChanged(() => Modified);
        }

        private void NotifyParentAboutModifiedChange()
        {
            // Only the nearest parent is told; it climbs further only if its own Modified value
            // changes, because the Modified setter returns early when the value is unchanged.
            if (ParentSlot != null)
            {
                ParentSlot.UpdateModifiedState();
                return;
            }

            var viewModel = parent as ModuleEditorViewModel;
            viewModel?.UpdateModifiedState();
        }

        private void OnSubslotsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateModifiedState();
        }

        private void UpdateModifiedState()
        {
            // Checks in order: changed module, then any edited parameter descriptor, then any
            // modified subslot. Descriptors that were never built count as unmodified.
            if (Module != lastSavedModule)
            {
                Modified = true;
                return;
            }

            if (properties != null &&
                properties.OfType<SlotPropertyDescriptor>().Any(x => x.Modified))
            {
                Modified = true;
                return;
            }

            Modified = Subslots.Any(x => x.Modified);
        }

        private void UpdateParameters()
        {
            // With no module or no parameter categories, parameters, cached descriptors and values
            // are all cleared.
            if (Module == null || Parameters == null)
            {
                Parameters = null;
                properties = null;
                Values = null;
            }
            else
            {
                // Values is rebuilt with each parameter's DefaultValue, one array per category of
                // the current Parameters.
                var categoryCount = Parameters == null ? 0 : Parameters.Count;

                Values = new object[categoryCount][];

                for (var c = 0; c < categoryCount; c++)
                {
                    var category = Parameters[c];
                    var count = category.Parameters.Length;

                    Values[c] = new object[count];

                    for (var p = 0; p < count; p++)
                    {
                        Values[c][p] = category.Parameters[p].DefaultValue;
                    }
                }
            }
        }

        private void UpdateSubSlots()
        {
            // Clearing fires CollectionChanged, so the modified state is recomputed even when no
            // subslots are added afterwards.
            Subslots.Clear();

            var currentModule = Module;

            if (currentModule == null)
            {
                return;
            }

            var parentSlot = ParentSlot;

            if (parentSlot != null)
            {
                // A subslot that holds its parent's module, or that is fixed, gets no subslots of
                // its own.
                if (ReferenceEquals(parentSlot.Module, currentModule) || Fixed)
                {
                    if (currentModule.IsSubmodule)
                    {
                        // A SlotDescription that represents a submodule has exactly one Slot (this is id="0" in AML) that is used to show the view.

                        var hasViewModelSlot = parentSlot.Module.Subslots.Count == 1;

                        // Parameters and values are shared with the parent only when the parent's
                        // module has exactly one subslot; otherwise the parent's are cleared.
                        parentSlot.Parameters = hasViewModelSlot ? Parameters : null;
                        parentSlot.Values = hasViewModelSlot ? Values : null;

                        if (hasViewModelSlot && (ReferenceEquals(parentSlot.Module, currentModule) &&
                                                 currentModule.Subslots.Any()))
                        {
                            parentSlot.ParameterizationDisallowed =
                                currentModule.Subslots[0].ParameterizationDisallowed;
                        }
                    }

                    return;
                }
            }

            // One child per subslot template of the module, created with this slot as parent
            // through the overridable factory.
            foreach (var subslot in currentModule.Subslots)
            {
                var slot = CreateSlotDescription(subslot);

                Subslots.Add(slot);
            }

            this.FirePropertyChanged(() => CountOfFixedSubSlots);
        }

        /// <summary>
        /// The property descriptor of one parameter of this slot; a derived slot description may
        /// create its own (see <see cref="CreateSlotPropertyDescriptor"/>).
        /// </summary>
        protected virtual SlotPropertyDescriptor CreateSlotPropertyDescriptor(int categoryIndex, int index)
        {
            // The descriptor captures its current value as the saved baseline when it is created.
            return new SlotPropertyDescriptor(this, categoryIndex, index);
        }

        /// <summary>
        /// A subslot of this slot built from the module's subslot: its value arrays are copied.
        /// </summary>
        protected virtual SlotDescription CreateSlotDescription(SlotDescription moduleSubSlot)
        {
            // Object initializer order matters: Module runs UpdateParameters and fills Values with
            // defaults, and the Values assignment that follows replaces them with copies of the
            // template's values.
            return new SlotDescription(this, moduleSubSlot.Index, moduleSubSlot.DisplayName, moduleSubSlot.PluggableModuleIds,
                moduleSubSlot.Fixed)
            {
                Description = moduleSubSlot.Description,
                Parameters = moduleSubSlot.Parameters,
                Module = moduleSubSlot.Module,
                Values = moduleSubSlot.Values?.Select(v => v?.ToArray()).ToArray(),
                ParameterizationDisallowed = moduleSubSlot.ParameterizationDisallowed
            };
        }

        /// <summary>
        /// Exposes one parameter of a slot to a property grid, reading and writing the slot's
        /// Values by category and parameter index, and tracking whether it differs from its saved
        /// value.
        /// </summary>
        protected class SlotPropertyDescriptor : PropertyDescriptor
        {
            protected readonly int categoryIndex;
            protected readonly int parameterIndex;
            protected readonly SlotDescription slotDescription;

            /// <summary>
            /// Compared with Equals against the current value; set at construction and by
            /// ResetModified.
            /// </summary>
            private object lastSavedValue;

            public override string Category => slotDescription.Parameters?[categoryIndex].DisplayName;

            public override Type ComponentType => typeof (SlotDescription);

            public override string Description => Parameter?.Description;

            public override bool IsReadOnly => Parameter == null || Parameter.ReadOnly;

            public bool Modified => !Equals(lastSavedValue, GetValue(slotDescription));

            public override Type PropertyType => Parameter?.Type;

            public SlotPropertyDescriptor(SlotDescription slotDescription, int categoryIndex, int parameterIndex)
                : base(slotDescription.Parameters[categoryIndex].Parameters[parameterIndex].DisplayName, new Attribute[0])
            {
                this.categoryIndex = categoryIndex;
                this.parameterIndex = parameterIndex;
                this.slotDescription = slotDescription;
                lastSavedValue = GetValue(slotDescription);
            }

            private Parameter Parameter => slotDescription.Parameters?[categoryIndex].Parameters[parameterIndex];

            /// <summary>
            /// Only parameters with a non-null default offer a reset.
            /// </summary>
            public override bool CanResetValue(object component) => Parameter.DefaultValue != null;

            public override object GetEditor(Type editorBaseType)
            {
                // Enumeration parameters get an editor built from the parameter's allowed Values.
                if (PropertyType == typeof (EnumerationValue) && editorBaseType == typeof (UITypeEditor))
                {
                    return new EnumerationEditor(Parameter.Values);
                }

                return base.GetEditor(editorBaseType);
            }

            public sealed override object GetValue(object component)
            {
                // Returns null when the component is not a slot or the slot has no Values.
                return (component as SlotDescription)?.Values?[categoryIndex][parameterIndex];
            }

            public void ResetModified()
            {
                lastSavedValue = GetValue(slotDescription);
            }

            public override void ResetValue(object component)
            {
                SetValue(component, Parameter.DefaultValue);
                slotDescription.UpdateModifiedState();
            }

            public override void SetValue(object component, object value)
            {
                var slot = component as SlotDescription;

                // A value the validator refuses is dropped silently: no write and no modified
                // update.
                if (slot == null || (Parameter.Validator != null && !Parameter.Validator(Parameter, value)))
                {
                    return;
                }

                if (Parameter.ResolutionStepper != null)
                {
                    // The stepper may replace the value, for example by rounding it to the
                    // parameter's resolution, before it is stored.
                    value = Parameter.ResolutionStepper(value);
                }

                slot.Values[categoryIndex][parameterIndex] = value;
                // Writes go to the passed slot, but the modified state is recomputed on the owning
                // slot; GetPropertyOwner makes these the same slot.
                slotDescription.UpdateModifiedState();
            }

            /// <summary>
            /// No value is reported as needing serialization, whether or not it differs from its
            /// default.
            /// </summary>
            public override bool ShouldSerializeValue(object component) => false;
        }
    }
}
