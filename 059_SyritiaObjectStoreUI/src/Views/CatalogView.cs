/*
 * Shows each catalog of the open object store solution as a tab that hosts a structure view, built
 * from configuration entries read in Initialize. Initialize needs Site to be set. It resolves the
 * UI contexts and services, keeps the configurations that match this control's position, and adds
 * a tab for each visible catalog. Later solution events add, remove or clear tabs, and they are
 * marshalled onto the UI thread first. Selection flows both ways through two shared contexts: view
 * selections and tab changes are written to the catalog-object and catalog contexts, and outside
 * changes to those contexts select the matching tab and object.
 */
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStoreUI.Views
{
    /// <summary>
    /// Ties the configuration key that Initialize reads to CatalogViewConfiguration as the type of
    /// its entries.
    /// </summary>
    [SyritiaComponentConfiguration("Syritia.ObjectStoreUI.CatalogViews", typeof(CatalogViewConfiguration))]
    public class CatalogView : UserControl, IControlBarControl
    {
        private IObjectStore objectStore;
        /// <summary>
        /// Context for the application-wide selection, written only while this control contains
        /// focus.
        /// </summary>
        private IContext selectedObjectContext;
        /// <summary>
        /// Shared context holding the catalog of the active tab; read back in
        /// SelectedCatalogContext_ValueChanged to switch tabs.
        /// </summary>
        private IContext selectedCatalogContext;
        /// <summary>
        /// Shared context holding the selection inside a catalog; the view selection is published
        /// here.
        /// </summary>
        private IContext selectedCatalogObjectContext;
        /// <summary>
        /// Context that receives the tag object of the current drop target reported by any view.
        /// </summary>
        private IContext currentDropTargetObject;
        /// <summary>
        /// Configurations left after the name filter in Initialize; GetConfiguration searches them
        /// in array order.
        /// </summary>
        private CatalogViewConfiguration[] configurations;
        private ICommonResourceService2 resourceService;
        /// <summary>
        /// Guards against subscribing twice and lets unregistering run safely before Initialize has
        /// resolved the context.
        /// </summary>
        private bool selectedCatalogHandlerRegistered;
        private bool selectedCatalogObjectHandlerRegistered;
        /// <summary>
        /// Created lazily; holds one check instance per type name so each check is built and sited
        /// once.
        /// </summary>
        private Dictionary<string, ICatalogCheck> catalogCheckCache;
        private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private ImageList imageList;

        /// <summary>
        /// Re-raised with this control as sender whenever any hosted view reports a checked object.
        /// </summary>
        public event EventHandler<StructureViewEventArgs> ObjectCkecked;

        public CatalogView()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Runs even when disposing is false, so solution and context subscriptions are dropped
            // in both cases.
            UnregisterEventListeners();
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The tab control is not part of components, so its pages can still be walked here
                // to dispose each view's provider.
                foreach (var item in this.StructureViewControls)
                {
                    if ((item != null) && (item.StructureProvider != null))
                    {
                        item.StructureProvider.Dispose();
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Needs Site to be set; a missing UI framework or service throws ServiceNotFoundException
        /// rather than leaving the control half set up.
        /// </summary>
        public void Initialize()
        {
            IUIFramework2 ui = this.Site.GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (ui == null)
            {
                throw new ServiceNotFoundException(typeof(IUIFramework2).FullName);
            }
            // The contexts are resolved before the Register calls below, because those calls
            // subscribe to them.
            this.selectedObjectContext = ui.GetContext("Syritia.UIFramework.SelectedObject");
            this.selectedCatalogContext = ui.GetContext("Syritia.ObjectStore.SelectedCatalog");
            this.currentDropTargetObject = ui.GetContext("Syritia.ObjectStoreUI.CurrentDropTarget");
            this.selectedCatalogObjectContext = ui.GetContext("Syritia.ObjectStore.SelectedCatalogObject");
            this.RegisterSelectedCatalogHandler();
            this.RegisterSelectedCatalogObjectHandler();

            this.objectStore = this.GetService<IObjectStore>();
            this.objectStore.Solution.SolutionClosed += Solution_SolutionClosed;
            this.objectStore.Solution.CatalogAdded += Solution_CatalogAdded;
            // An opened catalog is handled exactly like an added one, so it gets a tab under the
            // same rules.
            this.objectStore.Solution.CatalogOpened += Solution_CatalogAdded;
            this.objectStore.Solution.CatalogRemoved += Solution_CatalogRemoved;
            this.resourceService = this.GetService<ICommonResourceService2>();
            var configurationService = this.GetService<ISyritiaConfigurationService>();
            // Uses the same key as the attribute on the class; a missing or empty result falls
            // back to one default-constructed configuration.
            var configurations = configurationService.ReadConfiguration("Syritia.ObjectStoreUI.CatalogViews") as CatalogViewConfiguration[];
            if ((configurations == null) || (configurations.Length == 0))
            {
                configurations = new CatalogViewConfiguration[] { new CatalogViewConfiguration() };
            }
            var list = new List<CatalogViewConfiguration>();
            foreach (var viewConfig in configurations)
            {
                // An entry with no view name applies to every CatalogView. Otherwise its slash
                // path must match this control's name and its parents' names, as MatchName checks.
                if (String.IsNullOrEmpty(viewConfig.CatalogViewName) 
                    || MatchName(viewConfig.CatalogViewName))
                {
                    list.Add(viewConfig);
                }
            }
            this.configurations = list.ToArray();

            // When the solution is already open, tabs for its catalogs are built at once;
            // otherwise the CatalogAdded and CatalogOpened events build them later.
            if (this.objectStore.Solution.IsOpen)
            {
                // If the control was visible it is hidden while tabs are added and then shown
                // again. Showing it raises VisibleChanged, which publishes the active tab's
                // catalog. A control that started hidden stays hidden.
                var oldVisibility = this.Visible;
                if (this.Visible)
                {
                    this.Visible = false;
                }
                foreach (ICatalog catalog in this.objectStore.Solution.Catalogs.Values)
                {
                    var config = this.GetConfiguration(catalog);
                    // The working catalog never gets a tab, and neither does a catalog whose
                    // configuration is marked Hidden.
                    if ((catalog != objectStore.Solution.WorkingCatalog) && !config.Hidden)
                    {
                        this.AddView(catalog, config);
                    }
                }
                if (oldVisibility != this.Visible)
                {
                    this.Visible = true;
                }
            }
        }

        /// <summary>
        /// Undoes the subscriptions made in Initialize and AddView. It may run more than once,
        /// because the Register and Unregister helpers check their flags.
        /// </summary>
        public void UnregisterEventListeners()
        {
            UnregisterSelectedCatalogHandler();
            UnregisterSelectedCatalogObjectHandler();
            if ((this.objectStore != null) && (this.objectStore.Solution != null))
            {
                this.objectStore.Solution.SolutionClosed -= new EventHandler<EventArgs>(Solution_SolutionClosed);
                this.objectStore.Solution.CatalogAdded -= new EventHandler<CatalogEventArgs>(Solution_CatalogAdded);
                this.objectStore.Solution.CatalogOpened -= new EventHandler<CatalogEventArgs>(Solution_CatalogAdded);
                this.objectStore.Solution.CatalogRemoved -= new EventHandler<CatalogEventArgs>(Solution_CatalogRemoved);
            }
            // Every page is expected to host its structure view as its first child control.
            foreach (TabPage page in this.tabControl.TabPages)
            {
                var v = page.Controls[0] as IStructureViewControl;
                if (v != null)
                {
                    v.SelectedObjectChanged -= View_SelectedObjectChanged;
                    v.DropTargetSelected -= View_DropTargetSelected;
                    v.ObjectChecked -= View_ObjectChecked;
                    v.Load -= CatalogView_Load;
                }
            }
        }

        public IList<IStructureViewControl> StructureViewControls
        {
            get
            {
                // Returns a read-only snapshot; tabs added or removed later are not reflected in a
                // list already returned.
                var list = new List<IStructureViewControl>();
                foreach (TabPage page in this.tabControl.TabPages)
                {
                    var v = page.Controls[0] as IStructureViewControl;
                    if (v != null)
                    {
                        list.Add(v);
                    }
                }
                return list.AsReadOnly();
            }
        }

        public IStructureViewControl StructureViewControl
        {
            get
            {
                // Returns null when the tab control is missing, has no tabs or has no selected
                // tab.
                if ((this.tabControl != null) && (this.tabControl.TabCount > 0) && (this.tabControl.SelectedTab != null))
                {
                    return this.tabControl.SelectedTab.Controls[0] as IStructureViewControl;
                }
                return null;
            }
        }

        /// <summary>
        /// Compares the path from its last segment upward. For "Main/panel/CatalogView", this
        /// control must be named CatalogView, its parent panel and its grandparent Main. If the
        /// parent chain ends before every segment is checked, the remaining segments are not
        /// compared and the result is true.
        /// </summary>
        private bool MatchName(string name)
        {
            var parts = name.Split('/');
            Control control = this;
            for (int i = parts.Length - 1; (i >= 0) && (control != null); control = control.Parent, i--)
            {
                if (parts[i] != control.Name)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The handler is detached around the write so that this control does not react to the
        /// change it made itself.
        /// </summary>
        private void SetSelectedCatalog(ICatalog value)
        {
            if (this.selectedCatalogContext != null)
            {
                UnregisterSelectedCatalogHandler();
                this.selectedCatalogContext.Value = value;
                RegisterSelectedCatalogHandler();
            }
        }

        /// <summary>
        /// Builds the provider and view types named by the configuration, adds a page tagged with
        /// the catalog, and wires the view. RootObject is assigned last, after the provider and the
        /// handlers are in place.
        /// </summary>
        private void AddView(ICatalog catalog, CatalogViewConfiguration config)
        {
            var provider = this.CreateProvider(config.Provider);
            var view = CreateStructureViewControl(config.StructureViewControl);
            var page = new TabPage(catalog.DisplayName)
            {
                ImageIndex = this.RegisterImage(catalog, config.IconName),
                Tag = catalog,
            };
            this.tabControl.TabPages.Add(page);
            // The page is added to the tab control before the view is configured, so the view
            // already has a parent when its properties are set.
            page.Controls.Add(view as Control);

            // Shown again here because Solution_SolutionClosed hides the tab control after
            // clearing all pages.
            this.tabControl.Visible = true;
            view.Site = this.Site;
            view.ShowRoot = config.ShowRoot;
            view.SelectionMode = config.SelectionMode;
            view.Dock = DockStyle.Fill;
            view.BorderStyle = BorderStyle.None;
            view.StructureProvider = provider;
            view.Visible = true;
            view.ShowCheckBoxes = config.ShowCheckBoxes;
            view.AllowDrop = config.AllowDrop;
            view.ContextMenuName = config.ContextMenuName;
            view.ObjectChecked += View_ObjectChecked;
            view.SelectedObjectChanged += View_SelectedObjectChanged;
            view.DropTargetSelected += View_DropTargetSelected;
            view.Load += CatalogView_Load;
            view.RootObject = catalog;
            // Selecting the first page raises the tab control's Selected event, which publishes
            // the catalog. When the new page is already the selected one, assigning it would
            // change nothing, so the catalog is published directly.
            if (this.tabControl.SelectedTab == null)
            {
                this.tabControl.SelectedTab = page;
            }
            else if (this.tabControl.SelectedTab == page)
            {
                this.SetSelectedCatalog(catalog);
            }
        }

        /// <summary>
        /// Expands each object listed in the catalog's EnsureVisible setting. For ["a","b"] where
        /// "a" does not resolve, "b" is made visible and selected. If no entry resolves, the
        /// selected object is set to null.
        /// </summary>
        private void CatalogView_Load(object sender, EventArgs e)
        {
            var view = (IStructureViewControl)sender;
            var config = this.GetConfiguration((ICatalog)view.RootObject);
            if ((config.EnsureVisible != null) && (config.EnsureVisible.Length > 0))
            {
                object lastObject = null;
                foreach (var item in config.EnsureVisible)
                {
                    var o = this.objectStore.ObjectManager.GetObject(item);
                    if (o != null)
                    {
                        view.StructureProvider.EnsureVisible(o);
						// Only the first resolved object is kept, and that one becomes the
						// selection.
						if(lastObject == null)
						{
							lastObject = o;
						}
                    }
                }
                view.SelectedObject = lastObject;
            }
        }

        private static IStructureViewControl CreateStructureViewControl(string typeName)
        {
            // The second argument makes an unresolvable type name throw instead of returning null.
            var type = Type.GetType(typeName, true);
            return (IStructureViewControl)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Resolves the tab icon in this order: an image named by the configuration, an icon with
        /// that name, then the catalog's default image or icon keyed by the catalog name. It
        /// returns -1, meaning no image, when none is found.
        /// </summary>
        private int RegisterImage(ICatalog obj, string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                var img = this.resourceService.GetImage(name);
                if (img != null)
                {
                    // The tab control uses imageList from InitializeComponent, so images added
                    // here become available as tab icons by index.
                    this.tabControl.ImageList.Images.Add(name, img);
                    return this.tabControl.ImageList.Images.IndexOfKey(name);
                }
                var ico = this.resourceService.GetIcon(name);
                if (ico != null)
                {
                    this.tabControl.ImageList.Images.Add(name, ico);
                    return this.tabControl.ImageList.Images.IndexOfKey(name);
                }
            }
            var defImage = Syritia.ObjectStore.DefaultImageAttribute.GetValue(obj);
            Image typeImage;
            Icon typeIcon;
            typeImage = defImage as Image;
            if (typeImage != null)
            {
                this.tabControl.ImageList.Images.Add(obj.Name, typeImage);
                return this.tabControl.ImageList.Images.IndexOfKey(obj.Name);
            }
            else
            {
                typeIcon = defImage as Icon;
                if (typeIcon != null)
                {
                    this.tabControl.ImageList.Images.Add(obj.Name, typeIcon);
                    return this.tabControl.ImageList.Images.IndexOfKey(obj.Name);
                }
            }
            return -1;
        }

        /// <summary>
        /// Detaches the view's handlers, clears its root, disposes its provider, then removes and
        /// disposes the page, which also disposes the child view.
        /// </summary>
        private void RemoveView(TabPage page)
        {
            var view = (IStructureViewControl)page.Controls[0];
            view.SelectedObjectChanged -= View_SelectedObjectChanged;
            view.DropTargetSelected -= View_DropTargetSelected;
            view.ObjectChecked -= View_ObjectChecked;
            view.Load -= CatalogView_Load;
            view.RootObject = null;
            var provider = view.StructureProvider;
            // The provider is detached from the view before it is disposed, so the view no longer
            // holds a disposed provider.
            view.StructureProvider = null;
            if (provider != null)
            {
                provider.Dispose();
            }
            this.tabControl.TabPages.Remove(page);
            page.Dispose();
        }

        /// <summary>
        /// Lookup order: exact catalog name, then the first entry whose catalog check accepts the
        /// catalog, then the first entry with neither a name nor a check. If none match, a new
        /// configuration that uses CatalogStructureProvider is returned, so the result is never
        /// null.
        /// </summary>
        private CatalogViewConfiguration GetConfiguration(ICatalog catalog)
        {
            var result = this.GetConfigurationByCatalogName(catalog.Name);
            if (result != null)
            {
                return result;
            }
            result = this.GetConfigurationByCatalogCheck(catalog);
            if (result != null)
            {
                return result;
            }
            result = this.GetDefaultConfiguration();
            if (result != null)
            {
                return result;
            }

            result = new CatalogViewConfiguration();
            var type = typeof(CatalogStructureProvider);
            // Builds an assembly-qualified name, type name plus assembly name, in the form that
            // CreateProvider passes to Type.GetType.
            result.Provider = type.FullName + ", " + type.Assembly.GetName().Name;
            return result;
        }

        private CatalogViewConfiguration GetConfigurationByCatalogCheck(ICatalog catalog)
        {
            if (this.configurations == null)
            {
                return null;
            }
            // Entries are tried in configuration order and the first check whose CanHandle returns
            // true wins. A check type that cannot be resolved throws from GetOrCreateCatalogCheck.
            foreach (var item in this.configurations.Where(c => !String.IsNullOrWhiteSpace(c.CatalogCheck)))
            {
                if (this.GetOrCreateCatalogCheck(item.CatalogCheck).CanHandle(catalog))
                {
                    return item;
                }
            }
            return null;
        }

        private CatalogViewConfiguration GetConfigurationByCatalogName(string catalogName)
        {
            var configs = this.configurations;
            if (configs == null)
            {
                return null;
            }
            // Uses ordinal string equality, so the catalog name must match exactly, including
            // case.
            return configs.FirstOrDefault(config => config.CatalogName == catalogName);
        }

        private CatalogViewConfiguration GetDefaultConfiguration()
        {
            var configs = this.configurations;
            if (configs == null)
            {
                return null;
            }
            return configs.FirstOrDefault(config => String.IsNullOrEmpty(config.CatalogName) && String.IsNullOrEmpty(config.CatalogCheck));
        }

        private IStructureProvider CreateProvider(string typeName)
        {
            var type = Type.GetType(typeName);
            var mapper = (IStructureProvider)Activator.CreateInstance(type);
            // The provider is sited with this control's Site so it can resolve services of its
            // own.
            mapper.Site = this.Site;
            return mapper;
        }

        private ICatalogCheck GetOrCreateCatalogCheck(string typeName)
        {
            if (this.catalogCheckCache == null)
            {
                this.catalogCheckCache = new Dictionary<string, ICatalogCheck>();
            }
            ICatalogCheck result;
            // A cache miss resolves the type, creates it, sites it if it is a component, and
            // stores it under the type name string, so spelling variants of the same type become
            // separate entries.
            if (!this.catalogCheckCache.TryGetValue(typeName, out result))
            {
                var type = Type.GetType(typeName);
                if (type == null)
                {
                    throw new InvalidOperationException("\"" + typeName + "\" could not be resolved.");
                }
                result = (ICatalogCheck)Activator.CreateInstance(type);
                var c = result as System.ComponentModel.IComponent;
                if (c != null)
                {
                    c.Site = this.Site;
                }
                this.catalogCheckCache[typeName] = result;
            }
            return result;
        }

        /// <summary>
        /// Matches by reference on each view's RootObject and returns null when no tab shows the
        /// catalog.
        /// </summary>
        private TabPage GetPage(ICatalog catalog)
        {
            foreach (TabPage page in this.tabControl.TabPages)
            {
                var view = (IStructureViewControl)page.Controls[0];
                if ((view != null) && (view.RootObject == catalog))
                {
                    return page;
                }
            }
            return null;
        }

        /// <summary>
        /// With more than one selected item, the selection is published as a multi-selection with
        /// the view's SelectedObject as focus. With zero or one item, only a non-null
        /// SelectedObject is published. An empty selection publishes nothing, so the contexts keep
        /// their previous value.
        /// </summary>
        private void View_SelectedObjectChanged(object sender, StructureViewEventArgs e)
        {
            var view = (IStructureViewControl)sender;
            var list = new List<object>();
            foreach (var item in view.SelectedObjects)
            {
                list.Add(item);
            }
            if (list.Count > 1)
            {
                this.SetSelectedCatalogObject(new SelectionObject(list, view.SelectedObject));
            }
            else if (view.SelectedObject != null)
            {
                this.SetSelectedCatalogObject(new SelectionObject(view.SelectedObject));
            }
        }

        private void View_DropTargetSelected(object sender, StructureViewEventArgs e)
        {
            // Stores the tag object as it is, including null, so listeners of the drop-target
            // context see the latest value the view reported.
            this.currentDropTargetObject.Value = e.TagObject;
        }

        private void View_ObjectChecked(object sender, StructureViewEventArgs e)
        {
            if (this.ObjectCkecked != null)
            {
                this.ObjectCkecked(this, e);
            }
        }

        /// <summary>
        /// Publishes the catalog stored in the selected page's Tag, or null when no page is
        /// selected, into the shared catalog context.
        /// </summary>
        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            if (this.tabControl.SelectedTab != null)
            {
                SetSelectedCatalog(this.tabControl.SelectedTab.Tag as ICatalog);
            }
            else
            {
                SetSelectedCatalog(null);
            }
        }

        /// <summary>
        /// Solution events may arrive off the UI thread, so the handler re-invokes itself on the
        /// control's thread before touching the tabs.
        /// </summary>
        private void Solution_CatalogRemoved(object sender, CatalogEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<CatalogEventArgs>(Solution_CatalogRemoved), sender, e);
                return;
            }
            // A catalog without a tab, such as the working catalog or a hidden one, is ignored.
            var page = this.GetPage(e.Catalog);
            if (page != null)
            {
                this.RemoveView(page);
            }
        }

        private void Solution_CatalogAdded(object sender, CatalogEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<CatalogEventArgs>(Solution_CatalogAdded), sender, e);
                return;
            }
            var config = GetConfiguration(e.Catalog);
            // Applies the same working-catalog and Hidden rules as Initialize.
            if ((e.Catalog != this.objectStore.Solution.WorkingCatalog) && !config.Hidden)
            {
                AddView(e.Catalog, config);
            }
        }

        private void Solution_SolutionClosed(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<EventArgs>(Solution_SolutionClosed), sender, e);
                return;
            }
            // The shared catalog context is cleared before the tabs go away, with this control's
            // handler detached during the write.
            SetSelectedCatalog(null);
            foreach (TabPage page in this.tabControl.TabPages)
            {
                var view = (IStructureViewControl)page.Controls[0];
                view.SelectedObjectChanged -= View_SelectedObjectChanged;
                view.RootObject = null;
                var provider = view.StructureProvider;
                view.StructureProvider = null;
                if (provider != null)
                {
                    provider.Dispose();
                }
                // Views are disposed here, as in RemoveView, because every page is discarded
                // by the Clear below.
                view.Dispose();
            }
            this.tabControl.TabPages.Clear();
            // Hidden while there are no tabs; AddView makes it visible again.
            this.tabControl.Visible = false;
        }

        /// <summary>
        /// Marshals to the UI thread, then takes the catalog from the new value. For a selection
        /// wrapper this is its SelectedObject, or its FocusedObject when only SelectedObjects is
        /// set; otherwise the raw value is used. The tab whose view has that root is selected.
        /// </summary>
        private void SelectedCatalogContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ContextValueChangedEventHandler(SelectedCatalogContext_ValueChanged), sender, e);
                return;
            }
            var catalog = e.NewValue as ISelectedObject;
            object catalog2 = null;
            if (catalog != null)
            {
                if (catalog.SelectedObject != null)
                {
                    catalog2 = catalog.SelectedObject;
                }
                else
                {
                    if (catalog.SelectedObjects != null)
                    {
                        catalog2 = catalog.FocusedObject;
                    }
                }
            }
            else
            {
                catalog2 = e.NewValue;
            }
            foreach (TabPage page in this.tabControl.TabPages)
            {
                var view = (page.Controls[0] as IStructureViewControl);
                if (view == null)
                {
                    // Every page is required to host a structure view first; any other content is
                    // treated as a broken state and throws.
                    throw new InvalidOperationException();
                }
                if (view.RootObject == catalog2)
                {
                    // Switching tabs raises Selected, which writes the same catalog back through
                    // SetSelectedCatalog with this handler detached, so the update does not loop.
                    if (this.tabControl.SelectedTab != page)
                    {
                        this.tabControl.SelectedTab = page;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Marshals to the UI thread and extracts the selected object as
        /// SelectedCatalogContext_ValueChanged does. The object's catalog is found through its
        /// root; an association role is resolved through its Supplier first.
        /// </summary>
        private void SelectedCatalogObjectContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ContextValueChangedEventHandler(SelectedCatalogObjectContext_ValueChanged), sender, e);
                return;
            }
            var selection = e.NewValue as ISelectedObject;
            object selectionObject = null, parentObject = null;

            if (selection != null)
            {
                if (selection.SelectedObject != null)
                {
                    selectionObject = selection.SelectedObject;
                }
                else
                {
                    if (selection.SelectedObjects != null)
                    {
                        selectionObject = selection.FocusedObject;
                    }
                }
            }
            else
            {
                selectionObject = e.NewValue;
            }

            var role = selectionObject as IAssociationRoleObject;
            IObject parent;
            if (role != null)
            {
                parent = role.Supplier as IObject;
            }
            else
            {
                parent = selectionObject as IObject;
            }
            parentObject = parent;

            IRoot rootObject = null;
            if (parent != null)
            {
                rootObject = parent.Root;
            }

            // The tab whose root matches gets its catalog published and the object expanded into
            // view when the provider supports it. Every view, matching or not, then has
            // SelectedObject assigned.
            foreach (TabPage page in this.tabControl.TabPages)
            {
                var view = (page.Controls[0] as IStructureViewControl);
                if (view == null)
                {
                    throw new InvalidOperationException();
                }
                if (view.RootObject == rootObject)
                {
                    this.SetSelectedCatalog(rootObject as ICatalog);
                    if (view.StructureProvider.SupportsEnsureVisible && !view.IsObjectVisible(selectionObject))
                    {
                        view.StructureProvider.EnsureVisible(selectionObject);
                    }
                }
                view.SelectedObject = selectionObject;
            }
        }

        /// <summary>
        /// Passes focus on entry to the view in the active tab, so keyboard input reaches the tree
        /// rather than the tab strip.
        /// </summary>
        private void CatalogView_Enter(object sender, EventArgs e)
        {
            var c = this.StructureViewControl as Control;
            if (c != null)
            {
                c.Select();
            }
        }

        /// <summary>
        /// Publishes the active tab's catalog each time the control becomes visible, such as when
        /// Initialize shows it again after building tabs.
        /// </summary>
        private void CatalogView_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                var view = this.StructureViewControl;
                if (view != null)
                {
                    this.SetSelectedCatalog(view.RootObject as ICatalog);
                }
            }
        }

        /// <summary>
        /// A null selection is ignored. The catalog-object context is written with this control's
        /// handler detached, and the application-wide selection is updated only while this control
        /// holds focus.
        /// </summary>
        private void SetSelectedCatalogObject(ISelectedObject selection)
        {
            if (selection != null)
            {
                if (this.selectedCatalogObjectContext != null)
                {
                    this.UnregisterSelectedCatalogObjectHandler();
                    this.selectedCatalogObjectContext.Value = selection;
                    this.RegisterSelectedCatalogObjectHandler();
                }
                if (this.ContainsFocus)
                {
                    this.selectedObjectContext.Value = selection;
                }
            }
        }

        /// <summary>
        /// Throws ServiceNotFoundException with the short type name when the site provides no such
        /// service; a missing Site throws before that.
        /// </summary>
        private T GetService<T>()
        {
            var result = (T)this.Site.GetService(typeof(T));
            if (result == null)
            {
                throw new ServiceNotFoundException(typeof(T).Name);
            }
            return result;
        }

        #region SelectedCatalog Context Channel

        /// <summary>
        /// The flag makes repeated calls harmless, since subscribing twice would run the handler
        /// twice for each change.
        /// </summary>
        private void RegisterSelectedCatalogHandler()
        {
            if (!this.selectedCatalogHandlerRegistered)
            {
                this.selectedCatalogContext.ValueChanged += SelectedCatalogContext_ValueChanged;
                this.selectedCatalogHandlerRegistered = true;
            }
        }

        /// <summary>
        /// Does nothing when the handler was never registered, so Dispose can call it before
        /// Initialize has resolved the context.
        /// </summary>
        private void UnregisterSelectedCatalogHandler()
        {
            if (this.selectedCatalogHandlerRegistered)
            {
                this.selectedCatalogContext.ValueChanged -= SelectedCatalogContext_ValueChanged;
                this.selectedCatalogHandlerRegistered = false;
            }
        }

        #endregion SelectedCatalog Context Channel

        #region SelectedCatalogObject Context Channel

        /// <summary>
        /// Same guarded pattern as the catalog channel, applied to the catalog-object context.
        /// </summary>
        private void RegisterSelectedCatalogObjectHandler()
        {
            if (!this.selectedCatalogObjectHandlerRegistered)
            {
                this.selectedCatalogObjectContext.ValueChanged += SelectedCatalogObjectContext_ValueChanged;
                this.selectedCatalogObjectHandlerRegistered = true;
            }
        }

        /// <summary>
        /// Safe to call before Initialize, because the flag is false and the context is not
        /// touched.
        /// </summary>
        private void UnregisterSelectedCatalogObjectHandler()
        {
            if (this.selectedCatalogObjectHandlerRegistered)
            {
                this.selectedCatalogObjectContext.ValueChanged -= SelectedCatalogObjectContext_ValueChanged;
                this.selectedCatalogObjectHandlerRegistered = false;
            }
        }

        #endregion SelectedCatalogObject Context Channel

        #region Component Designer generated code

        /// <summary>
        /// Wires the tab control's Selected event, shares imageList with the tab control for tab
        /// icons, and hooks Enter and VisibleChanged on this control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogView));
            this.tabControl = new TabControl();
            this.imageList = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.TabStop = false;
            this.tabControl.Selected += new TabControlEventHandler(this.tabControl_Selected);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = Color.Transparent;
            // 
            // CatalogView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "CatalogView";
            this.VisibleChanged += new EventHandler(this.CatalogView_VisibleChanged);
            this.Enter += new EventHandler(this.CatalogView_Enter);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
