/*
 * A Windows Forms user control that implements IStructureViewControl by hosting a tree control
 * inside an ElementHost. The tree comes from an ITreeControlFactory, and most members just forward
 * to it. Its selection, double-click and refresh-state events are re-raised with this control as
 * the sender. Setting RootObject picks a filter provider: filter configurations are read lazily
 * from a configuration service found through the injected service provider or the Site, matched by
 * catalog name, created from a type name, then configured and given the cell context.
 * InitializeComponent must run before anything touches _catalogTree, since that is where the tree
 * is created.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;

using Syritia.Components;


#nullable enable

namespace BelneVel.TreeViews.StructureViews
{
    public class CatalogStructureView : UserControl, IStructureViewControl
    {
        private readonly IServiceProvider? serviceProvider;
        private CatalogViewFilterConfiguration[]? catalogViewFilterConfigurations;
        private object? cellContext;
        private ISyritiaConfigurationService? configurationService;
        private IContainer? components;
        private System.Windows.Forms.Integration.ElementHost? elementHost;
        private CatalogTree? _catalogTree;

        private readonly string catalogViewFiltersSectionName = "BelneVel.TreeViews.CatalogViewFilters";
        /// <summary>
        /// Default factory used by the parameterless constructor; the other constructor replaces it
        /// before InitializeComponent runs.
        /// </summary>
        private readonly ITreeControlFactory treeControlFactory = new CatalogTreeControlFactory();

        /// <summary>
        /// With no injected service provider, configuration lookups fall back to the Site, so
        /// filters resolve only once the control is sited.
        /// </summary>
        public CatalogStructureView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because _catalogTree stays null until the factory
            // has created it.
            RegisterOnCatalogTreeEvents();
        }

        private void RegisterOnCatalogTreeEvents()
        {
            _catalogTree!.SelectedObjectChanged += OnCatalogTreeSelectedObjectChanged;
            _catalogTree.TreeItemDoubleClicked += OnCatalogTreeItemDoubleClicked;
            _catalogTree.TreeRefreshStateChanged += OnTreeRefreshStateChanged;
        }

        /// <summary>
        /// The second argument is true only when an object was double-clicked; the third is always
        /// false.
        /// </summary>
        private void OnCatalogTreeItemDoubleClicked(object sender, ItemDoubleClickedEventArgs e)
        {
            RaiseTreeItemDoubleClicked(
                new StructureViewEventArgs(e.SelectedObject,
                    e.SelectedObject != null, false));
        }

        private void OnTreeRefreshStateChanged(object? sender, TreeRefreshStateChangedEventArgs e)
        {
            RaiseTreeRefreshStateChanged(e);
        }
        

        public CatalogStructureView(IServiceProvider? serviceProvider,
            IStructureProvider structureProvider,
            ITreeControlFactory treeControlFactory,
            object? rootObject,
            object? cellContext,
            bool isExtendedFilterActive)
        {
            // Assigned before InitializeComponent so that the tree is created by the caller's
            // factory rather than the default one.
            this.treeControlFactory = treeControlFactory;

            InitializeComponent();
            RegisterOnCatalogTreeEvents();
            
            this.serviceProvider = serviceProvider;
            StructureProvider = structureProvider;
            // RootObject is set last, so the filter provider chosen in its setter already has the
            // service provider and cell context to work with.
            CellContext = cellContext;
            IsExtendedFilterActive = isExtendedFilterActive;
            RootObject = rootObject;
        }

        #region implementation of TreeView View

        public event EventHandler<StructureViewEventArgs>? DropTargetSelected;

        public event EventHandler<StructureViewEventArgs>? ObjectChecked;

        public event EventHandler<StructureViewEventArgs>? SelectedObjectChanged;

        public event EventHandler<StructureViewEventArgs>? TreeItemDoubleClicked;
        
        public event EventHandler<TreeRefreshStateChangedEventArgs>? TreeRefreshStateChanged;

        public string? ContextMenuName { get; set; }


        public object? RootObject
        {
            get => _catalogTree!.RootObject;
            set
            {
                // Assigning null over a null root does nothing, so no filter provider is built for
                // an empty view.
                if (_catalogTree!.RootObject == null && value == null)
                {
                    return;
                }

                _catalogTree.RootObject = value;

                // Only a missing or default provider is replaced, so a configured provider
                // survives later root changes, even to another catalog. A root that is not an
                // ICatalog falls back to DefaultFilterProvider.
                if (_catalogTree.FilterProvider == null || _catalogTree.FilterProvider is DefaultFilterProvider)
                {
                    _catalogTree.FilterProvider = GetFilterProviderForCatalog(_catalogTree.RootObject as ICatalog);
                }
            }
        }

        public object? SelectedObject
        {
            get => _catalogTree!.SelectedObject;

            set => _catalogTree!.SelectedObject = value;
        }

        public System.Collections.IEnumerable? SelectedObjects => _catalogTree!.SelectedObjects;

        public StructureViewSelectionMode SelectionMode
        {
            get => _catalogTree!.SelectionMode;
            set => _catalogTree!.SelectionMode = value;
        }

        public bool ShowCheckBoxes
        {
            // Checkboxes are never shown. Setting false is accepted silently; setting true throws.
            get => false;

            set
            {
                if (value)
                {
                    throw new NotSupportedException("Checkboxes not supported!");
                }
            }
        }

        public bool ShowRoot
        {
            get => _catalogTree!.ShowRoot;
            set => _catalogTree!.ShowRoot = value;
        }

        public IStructureProvider? StructureProvider
        {
            get => _catalogTree!.StructureProvider;

            set
            {
                // A non-null provider gets a back-reference to this control. Assigning null leaves
                // the previous provider's Control untouched.
                _catalogTree!.StructureProvider = value;
                if (value != null)
                {
                    value.Control = this;
                }
            }
        }

        public bool SupportEnabling => _catalogTree!.SupportEnabling;

        public bool SupportTriState => _catalogTree!.SupportTriState;

        #endregion

        /// <summary>
        /// Reads the configuration at most once while it succeeds. A null result is not cached, so
        /// the read is retried on each access until a configuration service and a matching array
        /// exist.
        /// </summary>
        protected CatalogViewFilterConfiguration[]? CatalogViewFilterConfigurations =>
            catalogViewFilterConfigurations ?? (catalogViewFilterConfigurations = ReadConfiguration(catalogViewFiltersSectionName));

        /// <summary>
        ///     Gets or sets the cell context that is passed to the filter presets.
        /// </summary>
        public object? CellContext
        {
            get => cellContext;
            set
            {
                // Compares by reference. The same instance assigned again skips the preset reset.
                if (cellContext == value)
                {
                    return;
                }
                cellContext = value;

                // Presets are reinitialized with the new context only when the tree reports
                // extended filters.
                if (_catalogTree?.ExtendedFilters != null)
                {
                    _catalogTree!.FilterProvider.InitFilterPresets(cellContext);
                }
            }
        }

        public bool IsExtendedFilterActive
        {
            get => _catalogTree!.IsExtendedFilterActive;
            set => _catalogTree!.IsExtendedFilterActive = value;
        }

        protected internal ISyritiaConfigurationService? ConfigurationService
        {
            get
            {
                // Resolved on first use and cached. A null lookup is retried on the next access.
                if (configurationService == null)
                {
                    configurationService = (ISyritiaConfigurationService?)GetServiceProvider()?.GetService(typeof(ISyritiaConfigurationService));
                }
                return configurationService;
            }
        }

        public void BeginLabelEdit()
        {
            _catalogTree!.BeginLabelEdit();
        }

        public void BeginUpdate()
        {
            _catalogTree!.BeginUpdate();
        }

        public void EndUpdate()
        {
            _catalogTree!.EndUpdate();
        }

        public void EnsureVisible(object? parent, object child)
        {
            _catalogTree!.EnsureVisible(parent, child);
        }

        public void Expand(object? obj)
        {
            _catalogTree!.Expand(obj);
        }

        public void ExpandAll(object? obj)
        {
            _catalogTree!.ExpandAll(obj);
        }

        public object? GetObjectAtMousePosition()
        {
            return _catalogTree!.GetObjectAtMousePosition();
        }

        public bool IsObjectVisible(object? obj)
        {
            return _catalogTree!.IsObjectVisible(obj);
        }

        public void UpdateView()
        {
            _catalogTree!.UpdateView();
        }

        protected virtual void OnSelectedObjectChanged(StructureViewEventArgs e)
        {
            SelectedObjectChanged?.Invoke(this, e);
        }

        private void OnCatalogTreeSelectedObjectChanged(object? o, StructureViewEventArgs args)
        {
            OnSelectedObjectChanged(args);
        }

        /// <summary>
        /// Type.GetType with throwOnError set throws when the name cannot be resolved, and the cast
        /// throws if the created object is not a T. Activator needs a public parameterless
        /// constructor.
        /// </summary>
        private T CreateInstance<T>(string type)
        {
            Type? providerType = Type.GetType(type, true);
            object filterProvider = Activator.CreateInstance(providerType!);
            return (T)filterProvider;
        }

        /// <summary>
        /// Each of three cases yields a fresh DefaultFilterProvider: no configuration, a root that
        /// is not a catalog, or no entry whose CatalogName equals the catalog's Name.
        /// </summary>
        private IFilterProvider GetFilterProviderForCatalog(ICatalog? catalog)
        {
            if (CatalogViewFilterConfigurations == null || catalog == null)
            {
                return new DefaultFilterProvider();
            }

            CatalogViewFilterConfiguration filterConfiguration =
                CatalogViewFilterConfigurations.FirstOrDefault(c => c?.CatalogName == catalog.Name);
            if (filterConfiguration == null)
            {
                return new DefaultFilterProvider();
            }

            // Filters are configured before presets are initialized with the current cell context.
            // A misconfigured type name throws here rather than falling back.
            var filterProvider = CreateInstance<IFilterProvider>(filterConfiguration.FilterProvider);
            filterProvider.ConfigureFilters(ConfigurationService);
            filterProvider.InitFilterPresets(CellContext);
            return filterProvider;
        }

        private CatalogViewFilterConfiguration[]? ReadConfiguration(string sectionName)
        {
            if (ConfigurationService == null)
            {
                return null;
            }
            object? tmpObj = ConfigurationService.ReadConfiguration(sectionName);
            // Any value that is not a CatalogViewFilterConfiguration array, including null, yields
            // null and so disables configured filters.
            return tmpObj as CatalogViewFilterConfiguration[];
        }

        private IServiceProvider? GetServiceProvider()
        {
            // An injected provider takes precedence. Otherwise the control's ISite serves as the
            // provider, and it is null while the control is unsited.
            if (serviceProvider != null)
            {
                return serviceProvider;
            }
            return Site;
        }

        /// <summary>
        ///     Selects the first item of the tree, if available.
        /// </summary>
        public void SelectFirstItem()
        {
            _catalogTree!.SelectFirstTreeItem();
        }

        /// <summary>
        ///     Sets the focus into the search box.
        /// </summary>
        public void FocusSearchBox()
        {
            _catalogTree!.FocusSearchBox();
        }

        protected virtual void RaiseTreeItemDoubleClicked(StructureViewEventArgs e)
        {
            TreeItemDoubleClicked?.Invoke(this, e);
        }
        
        protected virtual void RaiseTreeRefreshStateChanged(TreeRefreshStateChangedEventArgs e)
        {
            TreeRefreshStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Tree handlers are detached before the tree is disposed, so no events reach this control
        /// during teardown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                _catalogTree!.SelectedObjectChanged -= OnCatalogTreeSelectedObjectChanged;
                _catalogTree.TreeItemDoubleClicked -= OnCatalogTreeItemDoubleClicked;
                _catalogTree.TreeRefreshStateChanged  -= OnTreeRefreshStateChanged;
                _catalogTree.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup: the factory-made tree becomes the ElementHost's child, and the
        /// host fills the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this._catalogTree = treeControlFactory.CreateTreeControl();
            this.SuspendLayout();
            // 
            // elementHost
            // 
            this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(319, 261);
            this.elementHost.TabIndex = 0;
            this.elementHost.Text = "elementHost1";
            this.elementHost.Child = this._catalogTree;
            // 
            // CatalogStructureView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.elementHost);
            this.Name = "CatalogStructureView";
            this.Size = new System.Drawing.Size(319, 261);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The explicit interface events forward to the inherited Control events, so interface
        /// subscribers see the ordinary WinForms notifications.
        /// </summary>
        event EventHandler IStructureViewControl.Load
        {
            add { base.Load += value; }
            remove { base.Load -= value; }
        }

        event EventHandler IStructureViewControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        event EventHandler IStructureViewControl.Enter
        {
            add { base.Enter += value; }
            remove { base.Enter -= value; }
        }

        /// <summary>
        /// The getter reads the inherited UserControl BorderStyle, and the setter writes the same
        /// base property.
        /// </summary>
        BorderStyle IStructureViewControl.BorderStyle
        {
            get { return BorderStyle; }
            set { base.BorderStyle = value; }
        }

        bool IStructureViewControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }
    }
}
