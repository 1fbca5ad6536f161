/*
 * Hosts one or more tree-style structure views of the open solution and keeps them in step with
 * the shared UI contexts and the object store. Initialize reads the view configurations, builds a
 * provider and a view control for each matching entry, and subscribes to solution open, close,
 * project-added and catalog-added events so every view's root follows the working project or
 * catalog. A single view sits directly in the control with the tab control hidden; once a second
 * view is added, all views move into tab pages. Selection flows both ways: view selections are
 * published to the selected-object contexts, and changes to the solution-object context are pushed
 * back into the views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.Components.Design;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;


namespace Syritia.ObjectStoreUI.Views
{
    /// <summary>
    /// Names the same configuration key that Initialize reads, with SolutionViewConfiguration as
    /// the entry type.
    /// </summary>
    [SyritiaComponentConfigurationAttribute("Syritia.ObjectStoreUI.SolutionViews", typeof(SolutionViewConfiguration))]
    public class SolutionView : UserControl, IControlBarControl, IJumpable
    {
        #region Instance variables

        /// <summary>
        /// Set in Initialize; its Solution events drive the root of every view, and AddView reads
        /// it, so it must be set before the first view is added.
        /// </summary>
        private IObjectStore objectStore;

        /// <summary>
        /// Must be fetched before AddView runs, because AddView and RegisterImage use it for
        /// display names and tab icons.
        /// </summary>
        private ICommonResourceService2 resourceService;
        /// <summary>
        /// Holds the single view while only one is configured; it is set back to null once that
        /// view is moved into a tab page, so null means either no view or tab mode.
        /// </summary>
        private IStructureViewControl theView;
        /// <summary>
        /// Caption and image index of the single view, kept so a tab page can be made for it when a
        /// second view arrives.
        /// </summary>
        private string theDisplayName;
        private int theImageIndex;
        /// <summary>
        /// Global selection context, written only while this control has focus (see
        /// SetSelectedObject).
        /// </summary>
        private IContext selectedObjectContext;
        /// <summary>
        /// Two-way link: written when a view's selection changes and read back in
        /// SelectedSolutionObjectContext_ValueChanged, so writes are done with the handler
        /// detached.
        /// </summary>
        private IContext selectedSolutionObjectContext;
        /// <summary>
        /// Carries the Name of the active view control, which is either the configured
        /// SolutionViewName or the provider's full type name; tab switching matches on this value.
        /// </summary>
        private IContext solutionContext;

        private IContext currentDropTargetObject;
        /// <summary>
        /// Drag hover state for OnDragOver: the index of the tab under the cursor, -1 when none,
        /// and when the hover over it began.
        /// </summary>
        private DateTime hoverTime;
        private int hoverTabIndex = -1;

        #endregion

        #region Constructors

        /// <summary>
        /// Only builds the designer controls; the contexts, services and views need Site and are
        /// set up in Initialize.
        /// </summary>
        public SolutionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called after Site is assigned, since every GetService call reads Site and throws
        /// ServiceNotFoundException when a service is absent.
        /// </summary>
        public void Initialize()
        {
            #region Contexts

            IUIFramework2 uiFramework = GetService<IUIFramework2>();

            selectedObjectContext = uiFramework.GetContext("Syritia.UIFramework.SelectedObject");

            selectedSolutionObjectContext = uiFramework.GetContext("Syritia.ObjectStore.SelectedSolutionObject");
            selectedSolutionObjectContext.ValueChanged += new ContextValueChangedEventHandler(SelectedSolutionObjectContext_ValueChanged);

            currentDropTargetObject = uiFramework.GetContext("Syritia.ObjectStoreUI.CurrentDropTarget");

            solutionContext = uiFramework.GetContext("Syritia.ObjectStore.SelectedSolution");

            #endregion

            #region Object Store

            objectStore = GetService<IObjectStore>();

            // Master
            objectStore.Solution.SolutionOpened += new EventHandler<EventArgs>(Solution_SolutionOpened);
            // Handlers may be raised on another thread; each one marshals itself onto the UI
            // thread with Invoke.
            objectStore.Solution.SolutionClosed += new EventHandler<EventArgs>(Solution_SolutionClosed);

            // Project
            objectStore.Solution.ProjectAdded += new EventHandler<ProjectEventArgs>(Solution_ProjectAdded);

            // Catalogue
            objectStore.Solution.CatalogAdded += new EventHandler<CatalogEventArgs>(Solution_CatalogAdded);

            #endregion

            resourceService = GetService<ICommonResourceService2>();

            // The result is cast with as, so a configuration of any other type is treated like a
            // missing one and the default entry is used.
            SolutionViewConfiguration[] solutionViewConfigurationList = GetService<ISyritiaConfigurationService>().ReadConfiguration("Syritia.ObjectStoreUI.SolutionViews") as SolutionViewConfiguration[];
            if (solutionViewConfigurationList == null || solutionViewConfigurationList.Length == 0)
            {
                // If no configuration found add a default configuration.
                solutionViewConfigurationList = new SolutionViewConfiguration[] { new SolutionViewConfiguration() };
            }

            foreach (SolutionViewConfiguration config in solutionViewConfigurationList)
            {
                // Entries without a SolutionViewName apply to every SolutionView; a named entry is
                // used only when its path matches this control's position among its parents.
                if (!string.IsNullOrEmpty(config.SolutionViewName) && !MatchName(config.SolutionViewName)) continue;

                // config.Provider is resolved without throwOnError, so an unknown type name gives
                // null and CreateInstance then throws instead of the entry being skipped.
                IStructureProvider provider = (IStructureProvider)Activator.CreateInstance(Type.GetType(config.Provider));

                provider.Site = Site;

                AddView(provider, config);
            }

            // Seeds the context with the active view's name before the handler is attached below,
            // so this first write does not trigger SolutionContext_ValueChanged.
            if (StructureViewControl as Control != null)
            {
                solutionContext.Value = ((Control)StructureViewControl).Name;
            }

            solutionContext.ValueChanged += new ContextValueChangedEventHandler(SolutionContext_ValueChanged);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the single view when there is one; in tab mode it returns the first control of
        /// the selected tab, and null when there are no tabs or that control is not a structure
        /// view.
        /// </summary>
        public IStructureViewControl StructureViewControl
        {
            get
            {
                if (theView != null)
                {
                    return theView;
                }
                if (tabControl != null && tabControl.TabCount > 0 && tabControl.SelectedTab != null)
                {
                    return tabControl.SelectedTab.Controls[0] as IStructureViewControl;
                }

                return null;
            }
        }

        #endregion

        #region Implemnenting IJumpable

        /// <summary>
        /// Resolves position through the domain object manager; when an object is found it is
        /// selected in the active view and published as the global selection, otherwise false is
        /// returned and nothing changes.
        /// </summary>
        public bool Jump(string position, object tag)
        {
            bool succeded = false;

            IDomainObject obj = objectStore.DomainObjectManager.GetDomainObject(position);
            if (obj != null)
            {
                StructureViewControl.SelectedObject = obj;
                selectedObjectContext.Value = new SelectionObject(obj);
                succeded = true;
            }

            return succeded;
        }

        #endregion


        #region Protected overrides

        /// <summary>
        /// Detaches every handler attached in Initialize and AddView and disposes each view's
        /// structure provider; removing a newly built delegate works because delegates compare
        /// equal by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            #region UI Framework

            #region Contexts

            if (selectedSolutionObjectContext != null)
            {
                selectedSolutionObjectContext.ValueChanged -= new ContextValueChangedEventHandler(SelectedSolutionObjectContext_ValueChanged);
            }

            if (solutionContext != null)
            {
                solutionContext.ValueChanged -= new ContextValueChangedEventHandler(SolutionContext_ValueChanged);
            }

            #endregion

            #endregion


            #region Object Store

            if (objectStore != null && objectStore.Solution != null)
            {
                // Master
                objectStore.Solution.SolutionOpened -= new EventHandler<EventArgs>(Solution_SolutionOpened);
                objectStore.Solution.SolutionClosed -= new EventHandler<EventArgs>(Solution_SolutionClosed);

                // Project
                objectStore.Solution.ProjectAdded -= new EventHandler<ProjectEventArgs>(Solution_ProjectAdded);

                // Catalogue
                objectStore.Solution.CatalogAdded -= new EventHandler<CatalogEventArgs>(Solution_CatalogAdded);
            }

            #endregion


            #region Dispose view

            // In single-view mode theView holds the only view and the tab pages are empty; in tab
            // mode only the tab loop below finds views.
            if (theView != null)
            {
                theView.SelectedObjectChanged -= new EventHandler<StructureViewEventArgs>(View_SelectedObjectChanged);
                theView.DropTargetSelected -= new EventHandler<StructureViewEventArgs>(View_DropTargetSelected);

                if (theView.StructureProvider != null)
                {
                    theView.StructureProvider.Dispose();
                }
            }

            if (tabControl.TabPages.Count > 0)
            {
                foreach (TabPage tabpage in tabControl.TabPages)
                {
                    if (tabpage.Controls.Count != 0)
                    {
                        IStructureViewControl control = tabpage.Controls[0] as IStructureViewControl;
                        if (control != null)
                        {
                            control.SelectedObjectChanged -= new EventHandler<StructureViewEventArgs>(View_SelectedObjectChanged);
                            control.DropTargetSelected -= new EventHandler<StructureViewEventArgs>(View_DropTargetSelected);

                            if (control.StructureProvider != null)
                            {
                                control.StructureProvider.Dispose();
                            }
                        }
                    }
                }
            }

            #endregion

            base.Dispose(disposing);
        }

        #endregion

        #region UI Framework

        #region Contexts

        /// <summary>
        /// Runs when another component changes the solution-object selection and pushes it into the
        /// views, expanding the tree first when the object lies under the view's root but is not
        /// shown.
        /// </summary>
        private void SelectedSolutionObjectContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            // Invoke is synchronous, so the call on the UI thread finishes before the return
            // below.
            if (this.InvokeRequired)
            {
                this.Invoke(new ContextValueChangedEventHandler(SelectedSolutionObjectContext_ValueChanged), new object[] { sender, e });
                return;
            }

            object selectedObject = null;

            // A selection wrapper gives its single object, or the focused object when only a list
            // is present; any other value is used as is.
            ISelectedObject selection = e.NewValue as ISelectedObject;
            if (selection != null)
            {
                // Selection object
                if (selection.SelectedObject != null)
                {
                    selectedObject = selection.SelectedObject;
                }
                else if (selection.SelectedObjects != null)
                {
                    selectedObject = selection.FocusedObject;
                }
            }
            else
            {
                // Other
                selectedObject = e.NewValue;
            }

            // An empty selection leaves the views untouched rather than clearing them.
            if (selectedObject == null)
            {
                return;
            }

            IObject obj;
            // For an association role the supplier's root decides which view owns the object, so a
            // role is revealed in the tree of the object it points to.
            if (selectedObject is IAssociationRoleObject)
            {
                obj = ((IAssociationRoleObject)selectedObject).Supplier as IObject;
            }
            else
            {
                obj = selectedObject as IObject;
            }

            IRoot root = null;
            if (obj != null)
            {
                root = obj.Root;
            }

            // Default view
            if (theView != null)
            {
                if (theView.RootObject == root)
                {
                    // EnsureVisible is only asked for when the provider supports it, the view
                    // shows the same root and the object is not already visible.
                    if (theView.StructureProvider != null && theView.StructureProvider.SupportsEnsureVisible && !theView.IsObjectVisible(selectedObject))
                    {
                        theView.StructureProvider.EnsureVisible(selectedObject);
                    }
                }

                // The selection is set even when the roots differ; what the view does with an
                // object outside its tree depends on the view control.
                theView.SelectedObject = selectedObject;

                return;
            }

            // Additional views (e.g. error list browser)
            foreach (TabPage tabpage in tabControl.TabPages)
            {
                // Every tab page added by AddView holds exactly one view as its first control, so
                // anything else is treated as a broken state.
                IStructureViewControl control = tabpage.Controls[0] as IStructureViewControl;
                if (control == null)
                {
                    throw new InvalidOperationException();
                }

                if (control.RootObject == root)
                {
                    if (control.StructureProvider != null && control.StructureProvider.SupportsEnsureVisible && !control.IsObjectVisible(selectedObject))
                    {
                        control.StructureProvider.EnsureVisible(selectedObject);
                    }
                }

                control.SelectedObject = selectedObject;
            }
        }

        /// <summary>
        /// Switches to the tab whose view is named by the new context value; nothing happens in
        /// single-view mode, when the name already matches, or when no tab has that name.
        /// </summary>
        private void SolutionContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<ContextValueChangedEventArgs>(SolutionContext_ValueChanged), new object[] { sender, e });
                return;
            }

            if (StructureViewControl as Control != null
                && !object.Equals(solutionContext.Value, ((Control)StructureViewControl).Name))
            {
                foreach (TabPage tabpage in tabControl.TabPages)
                {
                    if (tabpage.Controls.Count > 0 && object.Equals(solutionContext.Value, tabpage.Controls[0].Name))
                    {
                        // Changing SelectedTab raises tabControl_SelectedIndexChanged, which finds
                        // the context already equal to the new view's name and does not write it
                        // again.
                        tabControl.SelectedTab = tabpage;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Matches a slash-separated path from its last part upward: the last part must equal this
        /// control's Name, the part before it the parent's Name, and so on.
        /// </summary>
        private bool MatchName(string name)
        {
            // Format: /ModelView1/ClassView1

            string[] parts = name.Split('/');

            Control parent = this;

            // Stops with true when the parts or the ancestors run out; for
            // "/ModelView1/ClassView1" this control must be named ClassView1 and its parent
            // ModelView1, and the leading slash adds an empty first part that is compared with the
            // grandparent when one exists.
            for (int i = parts.Length - 1; i >= 0 && parent != null; parent = parent.Parent, i--)
            {
                if (parts[i] != parent.Name)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Null clears the solution-object context but never the global one, since the first branch
        /// needs a non-null selection.
        /// </summary>
        private void SetSelectedObject(ISelectedObject selection)
        {
            // The global selection is only claimed while focus is inside this control, so
            // selection changes made from code do not take it over from another view that has
            // focus.
            if (selection != null && selectedObjectContext != null && ContainsFocus)
            {
                selectedObjectContext.Value = selection;
            }

            if (selectedSolutionObjectContext != null)
            {
                // Prevent deadlock.
                selectedSolutionObjectContext.ValueChanged -= new ContextValueChangedEventHandler(SelectedSolutionObjectContext_ValueChanged);
                // With the handler detached this write is not fed back into the views, which would
                // otherwise set SelectedObject again and raise View_SelectedObjectChanged in a
                // loop.
                selectedSolutionObjectContext.Value = selection;
                selectedSolutionObjectContext.ValueChanged += new ContextValueChangedEventHandler(SelectedSolutionObjectContext_ValueChanged);
            }
        }

        #endregion

        /// <summary>
        /// The first call hosts the view directly; the second moves that view into a tab page and
        /// adds itself as a second tab, and later calls add one more tab each. Three configurations
        /// therefore end with three tabs and theView null.
        /// </summary>
        private void AddView(IStructureProvider provider, SolutionViewConfiguration config)
        {
            IStructureViewControl view;

            // Add representation of TheView
            if (theView == null && tabControl.TabPages.Count == 0)
            {

                // CreateStructureViewControl throws when the type name cannot be resolved, and the
                // cast throws when the type is not a structure view control.
                theView = view = CreateStructureViewControl(config.StructureViewControl);
                theView.BorderStyle = BorderStyle.None;
                ((Control)theView).Name = string.IsNullOrEmpty(config.SolutionViewName) ? provider.GetType().FullName : config.SolutionViewName;
                Controls.Add((Control)theView);
                tabControl.Visible = false;

                // Create tab text
                if (!string.IsNullOrEmpty(config.DisplayName))
                {
                    // The configured DisplayName is looked up as a resource key, with the key
                    // itself as the fallback text.
                    theDisplayName = resourceService.GetString(config.DisplayName, config.DisplayName);
                }
                else if (!string.IsNullOrEmpty(config.SolutionViewName))
                {
                    theDisplayName = config.SolutionViewName;
                }
                else
                {
                    theDisplayName = provider.GetType().Name;
                }

                // The caption and image are only stored here; they are shown only if a second view
                // later turns this one into a tab.
                theImageIndex = RegisterImage(config.IconName);
            }
            else
            {
                // Add another view tab
                TabPage tabpage;
                if (theView != null)
                {
                    // Need to convert TheView into a new Tab Page

                    tabpage = new TabPage(theDisplayName);
                    tabpage.ImageIndex = theImageIndex;
                    tabpage.BorderStyle = BorderStyle.None;
                    tabControl.TabPages.Add(tabpage);
                    // The control is taken off this UserControl before being added to the tab
                    // page, so it has only one parent.
                    Controls.Remove((Control)theView);
                    tabpage.Controls.Add((Control)theView);
                    theView.BorderStyle = BorderStyle.None;
                    theView = null;
                }

                // Create tab text
                string displayName;
                if (!string.IsNullOrEmpty(config.DisplayName))
                {
                    displayName = resourceService.GetString(config.DisplayName, config.DisplayName);
                }
                else if (!string.IsNullOrEmpty(config.SolutionViewName))
                {
                    displayName = config.SolutionViewName;
                }
                else
                {
                    displayName = provider.GetType().Name;
                }

                view = CreateStructureViewControl(config.StructureViewControl);
                tabpage = new TabPage(displayName);
                tabpage.ImageIndex = RegisterImage(config.IconName);
                tabControl.TabPages.Add(tabpage);
                ((Control)view).Name = string.IsNullOrEmpty(config.SolutionViewName) ? provider.GetType().FullName : config.SolutionViewName;
                tabpage.Controls.Add((Control)view);

                // From here on theView stays null and every handler works through the tab pages.
                tabControl.Visible = true;
            }

            // Initialize property changes
            view.Site = Site;
            // Applied to both branches; Dock fill makes the view take up the whole control or tab
            // page.
            view.SelectionMode = config.SelectionMode;
            view.Dock = DockStyle.Fill;
            view.StructureProvider = provider;
            view.Visible = true;
            view.AllowDrop = config.AllowDrop;
            view.ContextMenuName = config.ContextMenuName;

            // Add event listeners
            view.SelectedObjectChanged += new EventHandler<StructureViewEventArgs>(View_SelectedObjectChanged);
            view.DropTargetSelected += new EventHandler<StructureViewEventArgs>(View_DropTargetSelected);

            // Set root
            if (objectStore.Solution.IsOpen)
            {
                if (objectStore.Solution.SolutionType == SolutionType.Project)
                {
                    view.RootObject = objectStore.Solution.WorkingProject;
                    view.SelectedObject = objectStore.Solution.WorkingProject;
                }
                else if (objectStore.Solution.SolutionType == SolutionType.CatalogLocal
                    || objectStore.Solution.SolutionType == SolutionType.CatalogRemote)
                {
                    view.RootObject = objectStore.Solution.WorkingCatalog;
                    view.SelectedObject = objectStore.Solution.WorkingCatalog;
                }
            }
        }

        /// <summary>
        /// Any type loading failure surfaces as an exception from Type.GetType with throwOnError
        /// set.
        /// </summary>
        private static IStructureViewControl CreateStructureViewControl(string typeName)
        {
            return (IStructureViewControl)Activator.CreateInstance(Type.GetType(typeName, true));
        }

        /// <summary>
        /// Returns the index of a cached image, otherwise loads an icon and then a plain image
        /// under that key; an empty name or a failed lookup returns 0, the first image in the list,
        /// which the designer keys as "Solution.ico".
        /// </summary>
        private int RegisterImage(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                if (tabControl.ImageList.Images.ContainsKey(name))
                {
                    return tabControl.ImageList.Images.IndexOfKey(name);
                }

                Icon icon = resourceService.GetIcon(name);
                if (icon != null)
                {
                    tabControl.ImageList.Images.Add(name, icon);
                    return tabControl.ImageList.Images.IndexOfKey(name);
                }

                Image image = resourceService.GetImage(name);
                if (image != null)
                {
                    tabControl.ImageList.Images.Add(name, image);
                    return tabControl.ImageList.Images.IndexOfKey(name);
                }
            }

            return 0;
        }

        #region Event handlers

        /// <summary>
        /// The selected objects are copied into a list; with more than one a multi-selection is
        /// published with the view's SelectedObject as the focused item.
        /// </summary>
        private void View_SelectedObjectChanged(object sender, StructureViewEventArgs e)
        {
            IStructureViewControl ctrl = (IStructureViewControl)sender;
            List<object> selection = new List<object>();
            foreach (object obj in ctrl.SelectedObjects)
            {
                selection.Add(obj);
            }
            if (selection.Count > 1)
            {
                SetSelectedObject(new SelectionObject(selection, ctrl.SelectedObject));
                return;
            }

            // With zero or one selected object a single selection is published; a null
            // SelectedObject publishes nothing.
            if (ctrl.SelectedObject != null)
            {
                SetSelectedObject(new SelectionObject(ctrl.SelectedObject));
            }
        }

        private void View_DropTargetSelected(object sender, StructureViewEventArgs e)
        {
            // Publishes the tag of the node under a drag so other components can read the current
            // drop target.
            currentDropTargetObject.Value = e.TagObject;
        }

        private void Solution_SolutionOpened(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<EventArgs>(Solution_SolutionOpened), new object[] { sender, e });
                return;
            }

            // Read before roots are set, so the selection below goes to the view that was active
            // when the event arrived.
            IStructureViewControl structureviewcontrol = StructureViewControl;

            // Project solutions use the working project as root, local and remote catalogs the
            // working catalog; any other solution type leaves the views as they are.
            if (objectStore.Solution.SolutionType == SolutionType.Project)
            {
                // Default view
                if (theView != null)
                {
                    theView.RootObject = objectStore.Solution.WorkingProject;
                }
                else
                {
                    // Additional views
                    foreach (TabPage tabpage in tabControl.TabPages)
                    {
                        ((IStructureViewControl)tabpage.Controls[0]).RootObject = objectStore.Solution.WorkingProject;
                    }
                }

                if (structureviewcontrol != null)
                {
                    structureviewcontrol.SelectedObject = objectStore.Solution.WorkingProject;
                }
            }
            else if (objectStore.Solution.SolutionType == SolutionType.CatalogLocal || objectStore.Solution.SolutionType == SolutionType.CatalogRemote)
            {
                // Default view
                if (theView != null)
                {
                    theView.RootObject = objectStore.Solution.WorkingCatalog;
                }
                else
                {
                    // Additional views
                    foreach (TabPage tabpage in tabControl.TabPages)
                    {
                        ((IStructureViewControl)tabpage.Controls[0]).RootObject = objectStore.Solution.WorkingCatalog;
                    }
                }

                if (structureviewcontrol != null)
                {
                    structureviewcontrol.SelectedObject = objectStore.Solution.WorkingCatalog;
                }
            }
        }

        private void Solution_SolutionClosed(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<EventArgs>(Solution_SolutionClosed), new object[] { sender, e });
                return;
            }

            // Reset selected object.
            SetSelectedObject(null);

            // Default view
            if (theView != null)
            {
                theView.RootObject = null;
                // The provider is detached as well as the root, so the view holds nothing of the
                // closed solution.
                theView.StructureProvider = null;
            }
            else
            {
                foreach (TabPage tabpage in tabControl.TabPages)
                {
                    IStructureViewControl view = (IStructureViewControl)tabpage.Controls[0];
                    view.RootObject = null;
                    view.StructureProvider = null;
                }
            }
        }

        private void Solution_ProjectAdded(object sender, ProjectEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<ProjectEventArgs>(Solution_ProjectAdded), new object[] { sender, e });
                return;
            }

            // Default view
            if (theView != null)
            {
                // Every view is rooted at the working project, not at the project carried by the
                // event arguments.
                theView.RootObject = objectStore.Solution.WorkingProject;
            }
            else
            {
                // Additional views
                foreach (TabPage tabpage in tabControl.TabPages)
                {
                    ((IStructureViewControl)tabpage.Controls[0]).RootObject = objectStore.Solution.WorkingProject;
                }
            }

            IStructureViewControl structureviewcontrol = StructureViewControl;
            if (structureviewcontrol != null)
            {
                structureviewcontrol.SelectedObject = objectStore.Solution.WorkingProject;
            }
        }

        private void Solution_CatalogAdded(object sender, CatalogEventArgs e)
        {
            // Only the working catalog is handled; this check runs on the raising thread before
            // marshaling, and a catalog that is not the working one is ignored.
            if (e.Catalog == objectStore.Solution.WorkingCatalog)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler<CatalogEventArgs>(Solution_CatalogAdded), new object[] { sender, e });
                    return;
                }

                // Default view
                if (theView != null)
                {
                    theView.RootObject = e.Catalog;
                }
                else
                {
                    // Additional views
                    foreach (TabPage tabpage in tabControl.TabPages)
                    {
                        ((IStructureViewControl)tabpage.Controls[0]).RootObject = e.Catalog;
                    }
                }

                IStructureViewControl structureviewcontrol = StructureViewControl;
                if (structureviewcontrol != null)
                {
                    structureviewcontrol.SelectedObject = objectStore.Solution.WorkingCatalog;
                }
            }
        }

        private void SolutionView_Enter(object sender, EventArgs e)
        {
            // Entering the SolutionView passes focus to the active view so keyboard input reaches
            // the tree.
            var control = StructureViewControl as Control;
            if (control != null)
            {
                control.Select();
            }
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Marshals to the tab control's thread like the other handlers, though this event
            // comes from the tab control itself.
            if (tabControl.InvokeRequired)
            {
                tabControl.Invoke(new EventHandler(tabControl_SelectedIndexChanged), new object[] { sender, e });
                return;
            }

            if (tabControl.SelectedTab != null)
            {
                Control control = StructureViewControl as Control;
                // Publishes the newly active view's name with the context handler detached, so the
                // write does not come back and select a tab again.
                if (control != null && !object.Equals(solutionContext.Value, control.Name))
                {
                    solutionContext.ValueChanged -= new ContextValueChangedEventHandler(SolutionContext_ValueChanged);
                    solutionContext.Value = control.Name;
                    solutionContext.ValueChanged += new ContextValueChangedEventHandler(SolutionContext_ValueChanged);
                }
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            // The drag coordinates are in screen space and are converted to this control's client
            // space before hitting the tab rectangles.
            Point point = new Point(drgevent.X, drgevent.Y);
            point = PointToClient(point);
            bool overTab = false;
            // A tab is selected only after the cursor has stayed over it for 500 ms: entering tab
            // 1 at 0 ms records the index and time, a call at 300 ms waits, and a call at 600 ms
            // selects tab 1.
            for (int i = 0; i < tabControl.TabCount; i++)
            {
                if (tabControl.GetTabRect(i).Contains(point))
                {
                    overTab = true;

                    if (i != hoverTabIndex)
                    {
                        hoverTabIndex = i;
                        hoverTime = DateTime.Now;
                        break;
                    }
                    else if ((DateTime.Now - hoverTime).TotalMilliseconds < 500d)
                    {
                        break;
                    }
                    else
                    {
                        tabControl.SelectedIndex = i;
                        break;
                    }
                }
            }
            // Leaving all tabs resets the index, so hovering the same tab again restarts the 500
            // ms wait.
            if (!overTab)
            {
                hoverTabIndex = -1;
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Needs Site to be set; a missing service throws ServiceNotFoundException carrying the
        /// type name instead of returning null.
        /// </summary>
        private T GetService<T>()
        {
            T service = (T)Site.GetService(typeof(T));
            if (service == null)
            {
                throw new ServiceNotFoundException(typeof(T).Name);
            }

            return service;
        }

        private ISelectedObject CreateSelectionObject(IRoot root)
        {
            return new SelectionObject(root);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Hidden at start and shown by AddView only once a second view is added; its ImageList is
        /// the imageList below, which RegisterImage fills.
        /// </summary>
        private TabControl tabControl;
        private ImageList imageList;
        private IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolutionView));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(403, 279);
            this.tabControl.TabIndex = 0;
            this.tabControl.TabStop = false;
            this.tabControl.Visible = false;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Solution.ico");
            // 
            // SolutionView
            // 
            this.AllowDrop = true;
            this.Controls.Add(this.tabControl);
            this.Name = "SolutionView";
            this.Size = new System.Drawing.Size(403, 279);
            this.Enter += new System.EventHandler(this.SolutionView_Enter);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
