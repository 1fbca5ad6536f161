/*
 * Edits a machine's configuration through one child view model per domain object: the machine,
 * each kinematic node, each drive, or a node group. Initialize builds the filter list (the
 * machine, then each node followed by its drives) and selects the first entry. Setting
 * SelectedFilter calls OnFilteredObjectChanged, which takes a cached child view model or creates
 * one and sets it as SelectedItem. Setting SelectedItem then refreshes that item's visible
 * parameter groups. The ViewModels dictionary holds every child created so far and is shared by
 * the dirty check, Save, UndoChanges and Dispose.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.UIFramework;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.CoreUtil;
    using BelneVel.MadaConfiguration.FileGenerators;
    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.MadaConfiguration.ViewModel;
    using BelneVel.MadaConfiguration.WorkVisual.Properties;
    using BelneVel.MadaConfiguration.WorkVisual.Triggers;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using JetBrains.Annotations;

    /// <summary>
    /// The viewmodel of the mada configuration workvisual.
    /// </summary>
    public class MadaConfigurationViewModelWorkVisual : MadaConfigurationViewModel
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor that takes a filter object. When it is not null,
        /// InitializeFilters shows just this object and ComputeHeader describes it instead of the
        /// machine.
        /// </summary>
        private readonly INamedDomainObject filterObject;

        /// <summary>
        /// Backing field for <see cref="Header"/>
        /// </summary>
        private HeaderInfo header;

        /// <summary>
        /// Keeps track of changes, which made the workspace become dirty.
        /// </summary>
        private bool lastDirtyState;

        /// <summary>
        /// Backing field for <see cref="LastSelectedFilter"/>
        /// </summary>
        private Filter lastSelectedFilter;

        /// <summary>
        /// Backing field for <see cref="ResourceService"/>
        /// </summary>
        private ICommonResourceService2 resourceService;

        /// <summary>
        /// Backing field for <see cref="SelectedFilter"/>
        /// </summary>
        private Filter selectedFilter;

        /// <summary>
        /// Backing field for <see cref="SelectedItem"/>
        /// </summary>
        private DomainObjectViewModelBase selectedItem;

        /// <summary>
        /// Define, if it is allowed to change selected filter.
        /// </summary>
        private bool showFilterSelector = true;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaConfigurationViewModelWorkVisual"/> class.
        /// </summary>
        /// <param name="machine">
        /// The machine.
        /// </param>
        public MadaConfigurationViewModelWorkVisual(IKinematicMachine machine)
        {
            // This constructor leaves filterObject null and ShowFilterSelector true, so
            // InitializeFilters builds the full filter list for the machine.
            Machine = machine;
            Filters = new ObservableCollection<Filter>();
            ViewModels = new Dictionary<INamedDomainObject, DomainObjectViewModelBase>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaConfigurationViewModelWorkVisual"/> class.
        /// </summary>
        /// <param name="machine">
        /// The machine.
        /// </param>
        /// <param name="filterObject">
        /// Selected object to filter by / to display.
        /// </param>
        public MadaConfigurationViewModelWorkVisual(IKinematicMachine machine,
                                                    [NotNull] INamedDomainObject filterObject)
        {
            // The null check matters because a null filter object would make this constructor
            // behave like the machine-only one, but with the selector hidden.
            if (filterObject == null)
            {
                throw new ArgumentNullException("filterObject");
            }

            Machine = machine;
            Filters = new ObservableCollection<Filter>();
            ViewModels = new Dictionary<INamedDomainObject, DomainObjectViewModelBase>();

            // Hiding the selector and setting a non-null filterObject together make
            // InitializeFilters select only this object and leave Filters empty.
            this.ShowFilterSelector = false;
            this.filterObject = filterObject;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the editor control.
        /// </summary>
        /// <value>
        /// The editor control.
        /// </value>
        public IEditorControl EditorControl { get; set; }

        /// <summary>
        /// Gets the label of filter selection.
        /// </summary>
        public string FilterLabel
        {
            get
            {
                return Translate("FilterLabel");
            }
        }

        /// <summary>
        /// Gets the filters.
        /// </summary>
        /// <value>
        /// The filters.
        /// </value>
        public ObservableCollection<Filter> Filters { get; private set; }

        /// <summary>
        /// Gets or sets the header of extended attribute.
        /// </summary>
        /// <value>
        /// The header of extended attribute.
        /// </value>
        public HeaderInfo Header
        {
            get
            {
                // Computed on first read and cached afterwards. Assigning a new value replaces the
                // cache and raises a change notification only when the reference differs.
                return header ?? (header = this.ComputeHeader());
            }

            set
            {
                if (header == value)
                {
                    return;
                }

                header = value;
                FirePropertyChanged(() => Header);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public override bool IsDirty
        {
            get
            {
                // Only children already created by a selection are counted, so objects never shown
                // are never dirty. An empty dictionary gives false.
                var isDirty = ViewModels.Values.Any(vm => vm.IsDirty);
                return isDirty;
            }
        }

        /// <summary>
        /// Gets the machine.
        /// </summary>
        public IKinematicMachine Machine { get; internal set; }

        /// <summary>
        /// Gets or sets the mada configuration changed trigger.
        /// </summary>
        /// <value>
        /// The mada configuration changed trigger.
        /// </value>
        public MadaConfigurationChangedTrigger MadaConfigurationChangedTrigger { get; set; }

        /// <summary>
        /// Gets or sets the selected Filter.
        /// </summary>
        public Filter SelectedFilter
        {
            get
            {
                return selectedFilter;
            }

            set
            {
                if (selectedFilter == value)
                {
                    return;
                }

                // The outgoing filter is kept so that Activated can assign it back later. On the
                // first assignment this stores null, and LastSelectedFilter then falls back to the
                // first filter.
                this.LastSelectedFilter = selectedFilter;

                selectedFilter = value;
                // A null filter passes null, which OnFilteredObjectChanged ignores, so
                // SelectedItem keeps its previous value.
                this.OnFilteredObjectChanged(selectedFilter != null ? selectedFilter.Object : null);
                FirePropertyChanged(() => SelectedFilter);
            }
        }

        /// <summary>
        /// Gets or sets the object to show in the right pane.
        /// </summary>
        public DomainObjectViewModelBase SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                if (selectedItem == value)
                {
                    return;
                }

                selectedItem = value;

                // SelectFilterGroups reads SelectedItem, so the field must be assigned before this
                // call to collect the groups of the new item rather than the old one.
                selectedItem.GroupsFilter.Update(SelectFilterGroups());

                FirePropertyChanged(() => SelectedItem);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter selection combobox should be shown.
        /// </summary>
        public bool ShowFilterSelector
        {
            get
            {
                return showFilterSelector;
            }

            set
            {
                // No change notification is raised. The value only matters if it is set before
                // InitializeFilters runs.
                showFilterSelector = value;
            }
        }

        /// <summary>
        /// Gets or sets the last selected filter.
        /// If there is no filter selected, this property returns the first filter in the <see cref="Filters"/>-collection.
        /// </summary>
        /// <value>
        /// The last selected filter.
        /// </value>
        protected Filter LastSelectedFilter
        {
            get
            {
                // With no stored filter this gives the first filter, which is the machine filter
                // in full mode. If Filters is empty, as in single-object mode, it is null.
                return lastSelectedFilter ?? Filters.FirstOrDefault();
            }

            set
            {
                lastSelectedFilter = value;
            }
        }
        
        /// <summary>
        /// Gets the view models.
        /// </summary>
        /// <value>
        /// The view models.
        /// </value>
        protected Dictionary<INamedDomainObject, DomainObjectViewModelBase> ViewModels { get; private set; }

        /// <summary>
        /// Gets the resource service.
        /// </summary>
        private ICommonResourceService2 ResourceService
        {
            get
            {
                // The service is looked up once on first use and then cached for all later
                // translations.
                return resourceService ?? (resourceService = GetService<ICommonResourceService2>(false));
            }
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Creates the image of an icon.
        /// </summary>
        /// <param name="icon">
        /// The icon.
        /// </param>
        /// <returns>
        /// The <see cref="ImageSource"/>.
        /// </returns>
        public static ImageSource ToImageSource(Icon icon)
        {
            // Converts the icon's native handle into a WPF bitmap source. Int32Rect.Empty means
            // the whole icon is used.
            var source = Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            return source;
        }

        /// <summary>
        /// Handling of the "activated"-event.
        /// </summary>
        public virtual void Activated()
        {
            // Assigns the stored previous filter, or the first filter if none is stored. Assigning
            // the current filter again does nothing, because the SelectedFilter setter returns
            // early on an equal value.
            SelectedFilter = LastSelectedFilter;
        }

        /// <summary>
        /// Gets a stream.
        /// </summary>
        /// <returns>Always <c>null</c>.</returns>
        public Stream GetStream()
        {
            return null;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public override void Save()
        {
            bool changed = false;

            // Saves run between BeginSave and EndSave. The finally block makes EndSave run even if
            // a child save or Commit throws; in that case Commit and the trigger are skipped.
            ReadWriteAccessService.BeginSave();

            try
            {
                // Only cached children that report dirty are saved. changed records whether at
                // least one was saved.
                foreach (var vm in ViewModels)
                {
                    if (vm.Value.IsDirty)
                    {
                        vm.Value.Save();
                        changed = true;
                    }
                }

                ReadWriteAccessService.Commit();

                // Listeners are notified only when something was actually saved and a trigger has
                // been assigned.
                if (changed && MadaConfigurationChangedTrigger != null)
                {
                    MadaConfigurationChangedTrigger.Trigger();
                }
            }
            finally
            {
                ReadWriteAccessService.EndSave();
            }
        }

        /// <summary>
        /// Selects the specified object.
        /// </summary>
        /// <param name="objectToSelect">The object to select.</param>
        public void SelectObject(object objectToSelect)
        {
            // This path goes around SelectedFilter, so SelectedFilter and LastSelectedFilter stay
            // unchanged. An argument that is not an INamedDomainObject becomes null and is
            // ignored.
            OnFilteredObjectChanged(objectToSelect as INamedDomainObject);
        }

        /// <summary>
        /// Translates specified key.
        /// </summary>
        /// <param name="key">The key to translate.</param>
        /// <returns>A string containing the translated key.</returns>
        public sealed override string Translate(string key)
        {
            // Every caption and header label in this class is resolved through this lookup on the
            // lazily fetched resource service.
            return ResourceService.GetString(key);
        }

        /// <summary>
        /// Undoes the changes.
        /// </summary>
        public void UndoChanges()
        {
            // Every cached child is told to undo, whether or not it is dirty.
            foreach (var vm in ViewModels)
            {
                vm.Value.UndoChanges();
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var vm in ViewModels)
                {
                    // The handler is detached before disposing so that a disposed child can no
                    // longer raise dirty notifications into this instance.
                    vm.Value.IsDirtyChanged -= this.ViewModelIsDirtyChanged;

                    var disposable = vm.Value as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // With a controller, the mada services come from that controller. Without one, they
            // come from a catalog editor environment context. Both paths then build the filters,
            // and base.Initialize runs last.
            if (Machine.Controller != null)
            {
                MadaServices = MadaServicesFactory.GetMadaServices(Machine.Controller);
                this.InitializeFilters();
            }
            else
            {
                IEnvironmentContext context = new CatalogEditorEnvironmentContext();
                MadaServices = MadaServicesFactory.GetMadaServices(context);
                this.InitializeFilters();
            }

            // Has to be the last
            base.Initialize();
        }

        /// <summary>
        /// Gets the header of extended attribute.
        /// </summary>
        /// <returns>The header info.</returns>
        private HeaderInfo ComputeHeader()
        {
            object image;
            HeaderInfo headerResult = null;

            // With no filter object, the header always describes the machine. Otherwise the
            // machine, node and drive checks run in sequence, and a later matching type overwrites
            // a header built by an earlier one.
            if (filterObject == null)
            {
                image = DefaultImageAttribute.GetValue(Machine);
                if (image is ImageItem)
                {
                    image = ((ImageItem)image).Image;
                }

                headerResult = new HeaderInfo()
                {
                    Image = ToImageSource(image as Icon),
                    Title = string.Format("{0}: {1}", Translate("machine"), Machine.DefaultName()),
                    FirstRow = string.Format("{0}: {1}", Translate("serialNumber"), Machine.SerialNumber),
                    SecondRow = string.Format("{0}: {1}", Translate("productName"), Machine.ProductName)
                };
            }
            else
            {
                image = DefaultImageAttribute.GetValue(this.filterObject);
                if (image is ImageItem)
                {
                    image = ((ImageItem)image).Image;
                }

                // Although the filter object is the one matched here, the title and rows read from
                // Machine, using its custom display name instead of DefaultName.
                if (this.filterObject is IKinematicMachine)
                {
                    headerResult = new HeaderInfo()
                    {
                        Image = ToImageSource(image as Icon),
                        Title = string.Format("{0}: {1}", Translate("machine"), Machine.GetCustomDisplayName(false)),
                        FirstRow = string.Format("{0}: {1}", Translate("serialNumber"), Machine.SerialNumber),
                        SecondRow = string.Format("{0}: {1}", Translate("productName"), Machine.ProductName)
                    };
                }

                var node = this.filterObject as IKinematicNode;
                if (node != null)
                {
                    headerResult = new HeaderInfo()
                    {
                        Image = ToImageSource(image as Icon),
                        Title = string.Format("{0}: {1}", Translate("machine"), Machine.DefaultName()),
                        FirstRow = string.Format("{0}: {1}", Translate("TxtAxis"), node.GetIdentifier())
                    };
                    // When the node's machine has no controller, the axis label becomes the node's
                    // 1-based position in its machine's node list. For example, the third node in
                    // the list gives the translated axis label followed by ": 3".
                    if (node.KinematicMachine.Controller == null)
                    {
                        headerResult.FirstRow = string.Format("{0}: {1}", 
                            Translate("TxtAxis"), node.KinematicMachine.KinematicNodes.IndexOf(node) + 1);
                    }

                    // Any display name other than the literal DefaultAxisName replaces the whole
                    // first row, including the translated axis prefix.
                    if (node.DisplayName != "DefaultAxisName")
                    {
                        headerResult.FirstRow = node.DisplayName;
                    }
                }

                var drive = this.filterObject as IDrive;
                if (drive != null)
                {
                    headerResult = new HeaderInfo()
                    {
                        Image = ToImageSource(image as Icon),
                        Title = string.Format("{0}: {1}", Translate("drive"), drive.DefaultName()),
                        FirstRow = string.Format("{0}: {1}", Translate("serialNumber"), drive.SerialNumber),
                        SecondRow = string.Format("{0}: {1}", Translate("productName"), drive.ProductName)
                    };
                }
            }

            // Objects that match no branch, such as a node group, get a header with only the
            // translated unknown-object title.
            return headerResult ?? (new HeaderInfo() { Title = Translate("UnknownObject") });
        }

        /// <summary>
        /// Initializes the filters.
        /// </summary>
        private void InitializeFilters()
        {
            // Clearing first keeps a repeated Initialize from adding duplicate filters.
            Filters.Clear();

            // In single-object mode the filter list stays empty and a caption-less filter wrapping
            // the object is selected directly. This creates its child view model right away.
            if (!this.ShowFilterSelector && this.filterObject != null)
            {
                SelectedFilter = new Filter(string.Empty, this.filterObject);
                return;
            }

            // The machine's default image may be wrapped in an ImageItem, so it is unwrapped
            // before conversion. A value that is not an Icon becomes null in the as cast.
            object image = DefaultImageAttribute.GetValue(Machine);
            if (image is ImageItem)
            {
                image = ((ImageItem)image).Image;
            }

            var machineFilterCaption = Resources.GeneralParameters;
            Filters.Add(new Filter(machineFilterCaption, Machine, ToImageSource(image as Icon)));
            // A robot machine gets only the machine filter. Otherwise each node is followed by its
            // drives. For example, two nodes with one drive each give five filters: machine, node
            // 1, drive 1, node 2, drive 2.
            if (!Machine.IsRobot)
            {
                foreach (var node in Machine.KinematicNodes)
                {
                    Filters.Add(new Filter(node.GetIdentifier(), node));

                    foreach (var drive in node.GetDrives())
                    {
                        Filters.Add(new Filter(string.Format("{0} ({1})", drive.DisplayName, Machine.DisplayName), drive));
                    }
                }
            }

            // Selects the machine filter, which creates and caches its child view model. If
            // Filters is empty, this sets null and nothing is selected.
            SelectedFilter = Filters.FirstOrDefault();
        }

        /// <summary>
        /// Reacts on filter has been changed.
        /// </summary>
        /// <param name="filteredObject">The filtered object.</param>
        /// <exception cref="System.IO.InvalidDataException">Unknown ViewModel</exception>
        private void OnFilteredObjectChanged(INamedDomainObject filteredObject)
        {
            if (filteredObject == null)
            {
                return;
            }

            // Reusing the cached child keeps its unsaved edits when the user switches away and
            // back.
            if (this.ViewModels.ContainsKey(filteredObject))
            {
                SelectedItem = this.ViewModels[filteredObject];
                return;
            }

            var drive = filteredObject as IDrive;
            var node = filteredObject as IKinematicNode;
            var machine = filteredObject as IKinematicMachine;
            var group = filteredObject as IKinematicNodeGroup;

            // The checks run in the order drive, node, machine, group. An object implementing
            // several of these interfaces gets the view model of the first match.
            if (drive != null)
            {
                SelectedItem = new DriveViewModel(drive, this, this.Translate);
            }
            else if (node != null)
            {
                SelectedItem = new KinematicNodeViewModel(node, this, this.Translate);
            }
            else if (machine != null)
            {
                SelectedItem = new KinematicMachineViewModel(machine, this, this.Translate);
            }
            else if (group != null)
            {
                SelectedItem = new KinematicNodeGroupViewModel(group, this, this.Translate);
            }
            else
            {
                // Unsupported object types throw before anything is cached or subscribed.
                throw new System.IO.InvalidDataException("Unknown ViewModel");
            }

            // The handler is attached only when a child is created. Because the child is cached
            // right after, each object is subscribed exactly once, and Dispose detaches it again.
            SelectedItem.IsDirtyChanged += this.ViewModelIsDirtyChanged;
            this.ViewModels[filteredObject] = SelectedItem;
        }

        /// <summary>
        /// Selects the groups which should be added to the parameter filter.
        /// </summary>
        /// <returns>The selected group names.</returns>
        private IEnumerable<string> SelectFilterGroups()
        {
            // Collects the distinct group names of visible parameters in order of first
            // appearance. For example, visible parameters in groups A, B, A give A, B.
            var filter = new List<string>();
            foreach (var parameter in SelectedItem.Parameters)
            {
                if (!parameter.IsVisible)
                {
                    continue;
                }

                var group = parameter.Group;
                if (!filter.Contains(group))
                {
                    filter.Add(group);
                }
            }

            return filter;
        }

        /// <summary>
        /// Viewmodel property value has been changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ViewModelIsDirtyChanged(object sender, EventArgs e)
        {
            // lastDirtyState flips only when the overall dirty state changes, so the editor
            // control is notified once per transition and not once per child event.
            if (lastDirtyState != this.IsDirty)
            {
                lastDirtyState = !lastDirtyState;
                EditorControl.NotifyContentPersistent();

                // The solution is marked dirty when this editor becomes dirty. It is never reset
                // here when the editor becomes clean again.
                if (!this.ObjectStore.Solution.IsDirty && lastDirtyState)
                {
                    this.ObjectStore.Solution.IsDirty = true;
                }
            }
        }

        #endregion
    }
}
