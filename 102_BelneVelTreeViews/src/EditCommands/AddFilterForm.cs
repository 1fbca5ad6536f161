/*
 * Shows a modal dialog that lists, in one tab per source, the objects and templates that can be
 * added under the currently selected object, and reports the user's choice through
 * SelectedObjects. When the form is shown, the filter types returned by FilterProvider decide
 * which tabs are built: an all-options tree, the KRL template list, and one tab for each remaining
 * catalog, either as a flat list or as a machine tree. Every tab pushes its selection into
 * SelectedObjects. Each change to that collection re-evaluates the add button against the same
 * filter list. ServiceProvider and FilterProvider must be set before the form is shown, because
 * the services and filters are fetched through them on demand.
 */
namespace BelneVel.TreeViews.EditCommands
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Linq;
  using System.Windows.Forms;
  using System.Windows.Media.Imaging;
  using System.Windows.Resources;

  using Syritia.Archive;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStore.Model;
  using Syritia.ObjectStoreUI.StructureProvider;

  using AtomsServicesInterfaces;

  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.AtomsServices.Commands;
  using BelneVel.MadaConfiguration.Interfaces;
  using BelneVel.Templates;
  using BelneVel.TreeViews.StructureProviders;
  using BelneVel.TreeViews.StructureViews;

  /// <summary>
  /// A form window which is shown when the add command is started by right clicking in the application explorer.
  /// </summary>
  internal class AddFilterForm : Form
  {
    /// <summary>
    /// Name of the catalog whose contents are shown as a tree tab by
    /// AddAllOptionsCatalogToTabControl.
    /// </summary>
    private const string AllOptionsContainer = "AllOptionsContainer";
    /// <summary>
    /// Name of the catalog that only supplies the tab caption for templates; the items themselves
    /// come from the template manager.
    /// </summary>
    private const string KrlTemplatesCatalog = "KRL Templates";

    /// <summary>
    /// Catalog keys that never get a tab of their own when AddFilterFormShown enumerates the
    /// solution's catalogs.
    /// </summary>
    private static readonly IList<string> CatalogsToIgnore = new List<string> { "clpcat", "prjcat", "DtmCatalog" };

    /// <summary>
    /// Maps an icon's hash code to its index in imageList, so the same icon object reached under
    /// another id reuses that entry instead of adding a duplicate image.
    /// </summary>
    private readonly IDictionary<int, int> imageHashIndices;
    /// <summary>
    /// Maps an icon id (a name from DefaultImageAttribute, or "KRL Templates_" plus a template
    /// name) to its index in imageList; GetImageIndex checks this first.
    /// </summary>
    private readonly IDictionary<string, int> imageNameIndices;
    /// <summary>
    /// The current choice of the active tab; its CollectionChanged event drives the enabled state
    /// of the add button, and callers read it after the dialog closes.
    /// </summary>
    private readonly ObservableCollection<object> selectedObjects;

    private IContainer components;
    private IAtomsServices atomsServices;
    private IObjectStore objectStore;

    #region Private Controls

    private TabControl tabControlCatalogs;
    private Button buttonAdd;
    private Button buttonCancel;
    private TextBox textBoxNotEnoughCatalogs;
    private ImageList imageList;

    #endregion
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="AddFilterForm"/> class.
    /// </summary>
    internal AddFilterForm()
    {
      // The designer setup must run first, because the lines below touch buttonAdd and every
      // control is created there.
      this.InitializeComponent();

      // Nothing is selected yet, so adding must be impossible until a tab fills SelectedObjects
      // with filter-conforming objects.
      this.buttonAdd.Enabled = false;

      this.selectedObjects = new ObservableCollection<object>();
      // From here on every Clear or Add on the selection re-runs UpdateAddButtonState.
      this.selectedObjects.CollectionChanged += this.SelectedObjectsCollectionChanged;

      // Both icon caches start empty, and imageList grows only through GetImageIndex, so the
      // cached indices stay aligned with imageList positions.
      this.imageNameIndices = new Dictionary<string, int>();
      this.imageHashIndices = new Dictionary<int, int>();
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets an instance of the service aggregator.
    /// </summary>
    public IAtomsServices AtomsServices
    {
      // Resolved lazily on first use and then cached; ServiceProvider must already be assigned,
      // otherwise this access throws a NullReferenceException.
      get { return this.atomsServices ?? (this.atomsServices = (IAtomsServices)this.ServiceProvider.GetService(typeof(IAtomsServices))); }
    }

    /// <summary>
    /// Gets or sets the name of the context.
    /// </summary>
    /// <value>
    /// The name of the context.
    /// </value>
    public string ContextName { get; set; }

    /// <summary>
    /// Gets or sets the filter provider.
    /// </summary>
    /// <value>
    /// The filter provider.
    /// </value>
    public IAddFilter FilterProvider { get; set; }

    /// <summary>
    /// Gets an instance of the objectStore service.
    /// </summary>
    public IObjectStore ObjectStore
    {
      // Same lazy, cached lookup as AtomsServices; AddFilterFormShown treats a null result as
      // "nothing to show" and returns early.
      get { return this.objectStore ?? (this.objectStore = (IObjectStore)this.ServiceProvider.GetService(typeof(IObjectStore))); }
    }

    /// <summary>
    /// Gets an instance of selected object as an <see cref="IDomainObject"/>.
    /// </summary>
    public IDomainObject SelectedDomainObject
    {
      // Null when the selection is not a domain object, for example an archive folder;
      // GetTypeFiltersForSelectedObject then falls back to SelectedObject.
      get { return this.SelectedObject as IDomainObject; }
    }

    /// <summary>
    /// Gets or sets an instance of the selected object.
    /// </summary>
    public object SelectedObject { get; set; }

    /// <summary>
    /// Gets the selected objects.
    /// </summary>
    /// <value>
    /// The selected objects.
    /// </value>
    public ObservableCollection<object> SelectedObjects
    {
      // Exposes the form's own collection, so handlers attached by callers also see every clear
      // and add made by the tabs.
      get { return this.selectedObjects; }
    }

    /// <summary>
    /// Gets or sets an instance of the service provider.
    /// </summary>
    public IServiceProvider ServiceProvider { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Converts WPF bitmap icons into a WinForms Icon loaded from the bitmap's resource URI, so
    /// they can go into imageList; any other icon object is returned unchanged and left for AddIcon
    /// to accept or reject.
    /// </summary>
    public object GetImage(ITemplate template)
    {
      var bitmapImg = template.Icon as BitmapImage;
      if (bitmapImg != null)
      {
        return GetIconFromBitmapImage(bitmapImg);
      }

      return template.Icon;
    }

    /// <summary>
    /// Called when [closed].
    /// </summary>
    /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
    protected override void OnClosed(EventArgs e)
    {
      // Detaches the form's handlers from every kind of tab before the pages are removed, for each
      // of the three tab types that AddFilterFormShown creates.
      foreach (var catalogTabPage in this.tabControlCatalogs.TabPages.OfType<CatalogTabPage>())
      {
        catalogTabPage.ListItemDoubleClicked -= this.OnListItemDoubleClicked;
        catalogTabPage.listBoxItems.ItemSelectionChanged -= this.ListBoxItemsOnItemSelectionChanged;
        catalogTabPage.listBoxItems.ItemSelectionChanged -= this.OnSelectedTemplateChanged;
      }

      foreach (var treeTabPage in this.tabControlCatalogs.TabPages.OfType<TreeTabPage>())
      {
        treeTabPage.TabTree.TreeItemDoubleClicked -= this.OnListItemDoubleClicked;
        treeTabPage.TabTree.SelectedObjectChanged -= this.TabTreeOnSelectedObjectChanged;
      }

      foreach (var catalogTreeTabPage in this.tabControlCatalogs.TabPages.OfType<CatalogTreeTabPage>())
      {
        catalogTreeTabPage.TreeItemDoubleClicked -= this.OnCatalogTreeTabPageItemDoubleClicked;
        catalogTreeTabPage.SelectedObjectChanged -= this.OnCatalogTreeTabPageSelectedObjectChanged;
      }

      // Clearing the pages after detaching handlers means a reopened form starts
      // AddFilterFormShown with an empty tab control.
      this.tabControlCatalogs.TabPages.Clear();

      base.OnClosed(e);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Only Icon and Image values can be stored; for anything else this returns false and
    /// GetImageIndex reports -1 (no image) without caching.
    /// </summary>
    private static bool AddIcon(ImageList imageList, object icon)
    {
      if (icon is Icon)
      {
        imageList.Images.Add((Icon)icon);
        return true;
      }

      if (icon is Image)
      {
        imageList.Images.Add((Image)icon);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Gets a catalog with the given name.
    /// </summary>
    private static ICatalog GetCatalog(IObjectStore objectStore, string catalogName)
    {
      // A missing store, a closed solution or an empty name all yield null, so callers can skip
      // their tab with one null check.
      if (objectStore == null || !objectStore.Solution.IsOpen || string.IsNullOrEmpty(catalogName))
      {
        return null;
      }

      ICatalog catalog;
      return objectStore.Solution.Catalogs.TryGetValue(catalogName, out catalog)
        ? catalog
        : null;
    }

    /// <summary>
    /// Returns the domain object from the object store which has the same name as the given one.
    /// This is neccessary because the catalog elements do not necessarily have parents.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="domainObject">The domain object.</param>
    /// <returns>
    /// The domain object from the object store.
    /// </returns>
    private static IDomainObject GetDomainObjectFromObjectStore(
      IObjectStore objectStore, IDomainObject domainObject, IList<Type> filterList)
    {
      if (domainObject == null)
      {
        return null;
      }

      // Objects without a parent are not mapped; TabTreeOnSelectedObjectChanged then falls back to
      // checking the tree object against the filter itself.
      if (domainObject.Parent == null)
      {
        return null;
      }

      // The root's name is used as the catalog key. For example, an item "X" whose topmost
      // ancestor is named "R" is looked up as the first element named "X" in catalog "R" that
      // passes the filter types.
      var rootObject = GetRootObject(domainObject);
      if (rootObject == null)
      {
        return null;
      }

      return GetElementsFromCatalog(objectStore.Solution.Catalogs[rootObject.Name], filterList)
        .FirstOrDefault(x => x.Name == domainObject.Name);
    }

    /// <summary>
    /// Gets the elements from the given catalog.
    /// </summary>
    /// <param name="catalog">The catalog.</param>
    private static IList<IDomainObject> GetElementsFromCatalog(IEnumerable<IObject> catalog, IList<Type> types)
    {
      // Flattens the catalog depth-first: folders are descended into, and only domain objects
      // whose InterfaceType is assignable to at least one filter type are kept. types must not be
      // null; an empty list matches nothing.
      var result = new List<IDomainObject>(20);
      foreach (var element in catalog)
      {
        if (element is IFolder)
        {
          // Recursion follows folders to any depth, so elements in nested folders appear in the
          // same flat list as top-level ones.
          result.AddRange(GetElementsFromCatalog((IFolder)element, types));
        }
        else
        {
          var domainCatalogElement = element as IDomainObject;
          if (domainCatalogElement != null && types.Any(
                                                t => t.IsAssignableFrom(domainCatalogElement.InterfaceType)))
          {
            result.Add(domainCatalogElement);
          }
        }
      }

      return result;
    }

    private static Icon GetIconFromBitmapImage(BitmapImage image)
    {
      if (image == null)
      {
        return null;
      }

      try
      {
        // The icon is rebuilt from the bitmap's source URI through the WPF application resource
        // lookup, not from its decoded pixels.
        Uri uriOfBitmapImage = image.UriSource;

        StreamResourceInfo streamResourceInfo = System.Windows.Application.GetResourceStream(uriOfBitmapImage);
        // GetResourceStream returns null when no matching resource exists, which falls through to
        // the final null; any exception while resolving or reading is also turned into null.
        if (streamResourceInfo != null)
        {
          // The resource stream is disposed as soon as the Icon has been constructed from it.
          using (var stream = streamResourceInfo.Stream)
          {
            return new Icon(stream);
          }
        }
      }
      catch (Exception)
      {
        return null;
      }

      return null;
    }

    private static IDomainObject GetRootObject(IDomainObject domainObject)
    {
      var result = domainObject;
      // Climbs parent links until it reaches an object with no parent; an object without a parent
      // is its own root.
      while (result.Parent != null)
      {
        result = result.Parent;
      }

      return result;
    }

    private static bool IsAssignableToFilter(object candidate, IEnumerable<Type> filters)
    {
      // A null filter list accepts any candidate, whereas an empty list rejects every candidate.
      if (filters == null)
      {
        return true;
      }

      // IsInstanceOfType returns false for a null candidate, so null only passes when the filter
      // list itself is null.
      return filters.Any(f => f.IsInstanceOfType(candidate));
    }

    private static void SelectFirstCatalogTabPageItem(CatalogTabPage catalogTabPage)
    {
      // Focus goes to the search box, while the first list item is selected so that Enter or the
      // add button acts on it right away.
      catalogTabPage.searchTextBox.Focus();
      catalogTabPage.listBoxItems.SelectedItems.Clear();

      if (catalogTabPage.listBoxItems.Items.Count > 0)
      {
        // Setting Selected raises ItemSelectionChanged on the list view, and the tab's handler
        // turns that into the new SelectedObjects content.
        catalogTabPage.listBoxItems.Items[0].Focused = catalogTabPage.listBoxItems.Items[0].Selected = true;
      }
    }

    private static void SelectFirstTreeItem(TreeTabPage treeTabPage)
    {
      // Tabs without a tree are left unchanged.
      if (treeTabPage.TabTree == null)
      {
        return;
      }

      treeTabPage.TabTree.SelectFirstTreeItem();
    }

    private void AddAllOptionsCatalogToTabControl()
    {
      // The tab only appears if the solution contains this catalog.
      var catalog = GetCatalog(this.ObjectStore, AllOptionsContainer);
      if (catalog == null)
      {
        return;
      }

      // Builds a type-to-flag map for TreeTabPage: every filter type maps to false, and the two
      // catalog types are set to true afterwards, overriding any false entry they had.
      // ToDictionary throws if the filter list contains the same type twice.
      var catalogList = this.GetTypeFiltersForSelectedObject().ToDictionary(f => f, f => false);
      catalogList[typeof(IDomainCatalog)] = true;
      catalogList[typeof(IDomainCatalogFolder)] = true;

      var catalogTabPage = new TreeTabPage(catalogList, AllOptionsCatalogProvider.Instance);

      // A tree with nothing to show adds no tab, so the tab control can stay hidden when nothing
      // at all qualifies.
      if (!catalogTabPage.TabTree.HasItems)
      {
        return;
      }

      catalogTabPage.Text = catalog.DisplayName;
      catalogTabPage.TabTree.TreeItemDoubleClicked += this.OnListItemDoubleClicked;
      catalogTabPage.TabTree.SelectedObjectChanged += this.TabTreeOnSelectedObjectChanged;
      this.tabControlCatalogs.TabPages.Add(catalogTabPage);
    }

    private void AddDomainObjectsToTabControl(ICatalog catalog, IList<IDomainObject> result)
    {
      // Catalogs with no matching elements get no tab.
      if (!result.Any())
      {
        return;
      }

      // All list tabs share the form's imageList, so the icon indices from GetImageIndex are valid
      // in every tab.
      var catalogTabPage = new CatalogTabPage { Text = catalog.DisplayName };
      catalogTabPage.listBoxItems.SmallImageList = this.imageList;
      // BeginUpdate and EndUpdate enclose the whole fill so the list view redraws only once.
      catalogTabPage.listBoxItems.BeginUpdate();

      foreach (var domainObject in result)
      {
        string itemText = domainObject.DefaultName();
        var implementedOption = domainObject as IOptionDescription;
        if (implementedOption != null)
        {
          // Option descriptions show their display name and a minimum version. A two-part
          // MinVersion such as 8.3 has Build -1, and calling ToString(3) on it would throw, so it
          // is padded to "8.3.0"; 8.3.1 prints as is. The item then reads, for example, "Name
          // (V8.3.0)".
          if (implementedOption.MinVersion == null)
          {
            itemText = implementedOption.DisplayName;
          }
          else
          {
            string minVersion = implementedOption.MinVersion.Build == -1
              ? string.Format("{0}.0", implementedOption.MinVersion.ToString(2))
              : implementedOption.MinVersion.ToString(3);
            itemText = string.Format("{0} (V{1})", implementedOption.DisplayName, minVersion);
          }
        }

        // The image id is looked up before the icon value, so an id that is already cached returns
        // its index even if this object's icon differs.
        var iconId = DefaultImageAttribute.GetName(domainObject);
        object icon = DefaultImageAttribute.GetValue(domainObject);
        var item = new ListViewItem(new[] { itemText, string.Empty }, this.GetImageIndex(iconId, icon))
                     {
                       // The Tag carries the domain object; ListBoxItemsOnItemSelectionChanged
                       // reads it back into SelectedObjects.
                       Tag = domainObject
                     };
        catalogTabPage.listBoxItems.Items.Add(item);
      }

      catalogTabPage.listBoxItems.EndUpdate();

      catalogTabPage.ListItemDoubleClicked += this.OnListItemDoubleClicked;
      catalogTabPage.listBoxItems.ItemSelectionChanged += this.ListBoxItemsOnItemSelectionChanged;
      this.tabControlCatalogs.TabPages.Add(catalogTabPage);
    }

    /// <summary>
    /// Shows the catalogs from which elements can be added.
    /// </summary>
    private void AddFilterFormShown(object sender, EventArgs e)
    {
      // A missing store or a closed solution leaves the dialog without tabs.
      if (this.ObjectStore == null || !this.ObjectStore.Solution.IsOpen)
      {
        return;
      }

      // A null filter list means the provider offers nothing for this selection, so no tabs are
      // built. The later calls in this method rely on this check.
      var filterList = this.GetTypeFiltersForSelectedObject();
      if (filterList == null)
      {
        return;
      }

      // Starts each showing with an empty selection; the clear raises CollectionChanged, and with
      // nothing selected the add button is disabled until a tab selects its first
      // item.
      this.SelectedObjects.Clear();

      this.SetIconAndTextOfDialog();

      // Tab order follows insertion: the all-options tree first, then templates, then the
      // remaining catalogs in the order they are enumerated.
      this.AddAllOptionsCatalogToTabControl();
      // Templates are listed only when the filter allows template descriptions.
      if (filterList.Contains(typeof(ITemplateDescription)))
      {
        this.AddKrlTemplatesToTabControl();
      }

      // Add tabs for user defined catalogs
      foreach (var catalogPair in this.ObjectStore.Solution.Catalogs
                                      .Where(c => !CatalogsToIgnore.Contains(c.Key))
                                      .Where(c => c.Value.All(d => d.InterfaceType != typeof(IOptionDescription))))
      {
        var addWithTree = false;

        // The machine service is only asked when the filter accepts machines or machine
        // references; a catalog that has machines then becomes a tree tab instead of a flat list.
        if (filterList.Contains(typeof(IKinematicMachineReference)) ||
            filterList.Contains(typeof(IKinematicMachine)))
        {
          var service = (IMachineCatalogService)this.ServiceProvider.GetService(typeof(IMachineCatalogService));
          if (service.GetMachinesCatalogHandler(catalogPair.Value).GetMachines().Any())
            addWithTree = true;
        }

        if (addWithTree)
        {
          this.AddMachinesToCatalogTreeTab(catalogPair.Key, catalogPair.Value);
          continue;
        }

        // add via TabControl
        var result = GetElementsFromCatalog(catalogPair.Value, filterList);
        this.AddDomainObjectsToTabControl(catalogPair.Value, result);
      }

      // With no tab at all, the tab control is hidden.
      this.tabControlCatalogs.Visible = this.tabControlCatalogs.TabPages.Count > 0;

      // Called directly so that the tab selected at this point gets its first item selected and
      // its search box focused.
      this.OnTabControlCatalogsSelectedIndexChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Fills the tabControl with tabPages.
    /// </summary>
    private void AddKrlTemplatesToTabControl()
    {
      var krlTemplatesCatalog = GetCatalog(this.ObjectStore, KrlTemplatesCatalog);
      if (krlTemplatesCatalog == null)
      {
        return;
      }

      // The caption comes from the catalog, while the items are templates returned by the template
      // manager for the current insertion context.
      var catalogTabPage = new CatalogTabPage { Text = krlTemplatesCatalog.DisplayName };
      catalogTabPage.listBoxItems.SmallImageList = this.imageList;
      catalogTabPage.listBoxItems.BeginUpdate();

      this.AddTemplatesFromTemplateManagerToTab(catalogTabPage);

      catalogTabPage.listBoxItems.EndUpdate();

      // Template tabs report selection through OnSelectedTemplateChanged, which keeps ITemplate
      // tags rather than domain objects.
      catalogTabPage.listBoxItems.ItemSelectionChanged += this.OnSelectedTemplateChanged;
      this.tabControlCatalogs.TabPages.Add(catalogTabPage);
    }

    private void AddMachinesToCatalogTreeTab(string catalogName, ICatalog catalog)
    {
      // The provider and the structure view each need the other: the view is built with the
      // provider, and the provider's Control is set to the view afterwards.
      var provider = new MadaServiceCatalogProvider { Site = this.Site };
      var factory = new TabTreeControlFactory();
      var structureView = new CatalogStructureView(
        this.Site,
        provider, 
        factory, 
        catalog, 
        this.SelectedObject, 
        true);
      provider.Control = structureView;

      var catalogTreeTabPage = new CatalogTreeTabPage(structureView);
      catalogTreeTabPage.Text = catalogName;
      catalogTreeTabPage.TreeItemDoubleClicked += this.OnCatalogTreeTabPageItemDoubleClicked;
      catalogTreeTabPage.SelectedObjectChanged += this.OnCatalogTreeTabPageSelectedObjectChanged;
      catalogTreeTabPage.TreeRefreshStateChanged += this.CatalogTreeTabPageTreeRefreshStateChanged;
      this.tabControlCatalogs.TabPages.Add(catalogTreeTabPage);
      // The first item is selected immediately after adding, so this tab already has a selection
      // when the user switches to it.
      catalogTreeTabPage.SelectFirstItem();
    }

    /// <summary>
    /// Fills the tabControl with templates from the template manager.
    /// </summary>
    private void AddTemplatesFromTemplateManagerToTab(CatalogTabPage tabPage)
    {
      // Without a template manager the tab stays empty but is still added by the caller.
      var templateManager = (ITemplateManager)this.ServiceProvider.GetService(typeof(ITemplateManager));
      if (templateManager == null)
      {
        return;
      }

      foreach (var template in templateManager.GetTemplates(this.ComputeInsertionContext()))
      {
        // The id is prefixed with "KRL Templates_" so template icons are cached apart from the
        // catalog image names used by other tabs.
        var imageId = this.GetImageIndex("KRL Templates_" + template.DisplayName, this.GetImage(template));
        this.AddToListBox(tabPage, imageId, template.DisplayName, template.Description, template);
      }
    }

    private void AddToListBox(CatalogTabPage tabPage, int imageIndex, string displayName, string description, object tag)
    {
      var item = new ListViewItem(new[] { displayName, description }, imageIndex) { Tag = tag };
      tabPage.listBoxItems.Items.Add(item);
    }

    private void CatalogTreeTabPageTreeRefreshStateChanged(object sender, StructureViews.TreeRefreshStateChangedEventArgs e)
    {
      // The add button stays disabled while the tree is refreshing; afterwards its state is
      // recomputed from the current selection.
      if (e.IsRefreshing)
      {
        this.buttonAdd.Enabled = false;
        return;
      }

      this.UpdateAddButtonState();
    }

    private InsertionContext ComputeInsertionContext()
    {
      string path;
      // Only an archive folder selection yields a controller and a path; every other selection
      // inserts with InsertionContext.Empty.
      var controller = this.GetController(this.SelectedObject, out path);
      if (controller == null)
      {
        return InsertionContext.Empty;
      }

      return new InsertionContext
               {
                 InsertionPath = path,
                 BaseAddress = controller.BaseAddress,
                 ControllerType = controller.ControllerType,
                 ControllerVersion = this.GetVersion(controller.FirmwareVersion)
               };
    }

    private void FocusSearchBox(TreeTabPage treeTabPage)
    {
      treeTabPage.TabTree.FocusSearchBox();
    }

    private TabPage GetActiveTabPage()
    {
      // Returns the selected tab, which is null when the control has no pages.
      return this.tabControlCatalogs.SelectedTab == null
               ? null
               : this.tabControlCatalogs.SelectedTab;
    }

    /// <summary>
    /// Gets the controller.
    /// </summary>
    /// <param name="selectedObject">The selected object.</param>
    /// <param name="path">The path of the controller within the ArchiveProject.</param>
    /// <returns>The controller or null.</returns>
    private IDeviceController GetController(object selectedObject, out string path)
    {
      var archiveFolder = selectedObject as IArchiveFolder;
      if (archiveFolder != null)
      {
        // The path is the folder's full archive name; the controller is the parent of the archive
        // file URI built from that name, and it is null if that parent is not an
        // IDeviceController.
        path = archiveFolder.FullName;

        var folderUri = ExternalFilesUtilities.CreateArchiveFileUri(archiveFolder.FullName);
        return ExternalFilesUtilities.GetArchiveFileParent(this.AtomsServices, folderUri) as IDeviceController;
      }
      else
      {
        path = null;
        return null;
      }
    }

    private int GetImageIndex(string iconId, object icon)
    {
      int index;
      if (this.imageNameIndices.TryGetValue(iconId, out index))
      {
        return index;
      }

      if (icon == null)
      {
        // A null icon gives -1, which a ListViewItem shows as no image; this result is not cached.
        return -1;
      }

      int hashCode = icon.GetHashCode();
      if (this.imageHashIndices.TryGetValue(hashCode, out index))
      {
        return index;
      }

      if (!AddIcon(this.imageList, icon))
      {
        return -1;
      }

      // The new image is the last one in imageList, so its index is Count - 1, and that index is
      // recorded under both the name and the hash.
      index = this.imageList.Images.Count - 1;
      this.imageNameIndices.Add(iconId, index);
      this.imageHashIndices.Add(hashCode, index);

      return index;
    }

    private IList<Type> GetTypeFiltersForSelectedObject()
    {
      // The provider is asked with the domain object view first, which is null for non-domain
      // selections, then with the raw object. The result may still be null.
      return this.FilterProvider.GetFilterList(this.SelectedDomainObject)
             ?? this.FilterProvider.GetFilterList(this.SelectedObject);
    }

    private Version GetVersion(string firmwareVersion)
    {
      // Firmware strings such as "V8.5.2" or "v8.5.2" lose their leading letters and parse to
      // 8.5.2. A null or unparsable string gives 0.0.0.0.
      var defaultVersion = new Version(0, 0, 0, 0);
      if (firmwareVersion == null)
      {
        return defaultVersion;
      }

      if (!Version.TryParse(firmwareVersion.TrimStart(new[] { 'V', 'v' }), out defaultVersion))
      {
        // TryParse sets its out value to null on failure, so the default has to be assigned again
        // here.
        defaultVersion = new Version(0, 0, 0, 0);
      }

      return defaultVersion;
    }

    private void ListBoxItemsOnItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs listViewItemSelectionChangedEventArgs)
    {
      var listBox = sender as ListView;
      if (listBox != null)
      {
        // The selection is rebuilt from all currently selected items rather than from the one item
        // that changed; tags that are not domain objects are dropped.
        this.SelectedObjects.Clear();

        foreach (object selectedItem in listBox.SelectedItems)
        {
          var tagObject = ((ListViewItem)selectedItem).Tag as IDomainObject;
          if (tagObject != null)
          {
            this.SelectedObjects.Add(tagObject);
          }
        }
      }
    }

    private void OnCatalogTreeTabPageItemDoubleClicked(object sender, ItemDoubleClickedEventArgs e)
    {
      var filterList = this.GetTypeFiltersForSelectedObject();
      // The double-click only triggers the add button when the object fits the filter.
      // PerformClick does nothing while the button is disabled; otherwise the button's OK dialog
      // result ends a modally shown form.
      if (IsAssignableToFilter(e.SelectedObject, filterList))
      {
        this.buttonAdd.PerformClick();
      }
    }

    private void OnCatalogTreeTabPageSelectedObjectChanged(object sender, StructureViewEventArgs e)
    {
      if (sender is CatalogTreeTabPage)
      {
        // Tree tabs always hold a single selected object, replacing whatever was selected before.
        this.SelectedObjects.Clear();
        this.SelectedObjects.Add(e.TagObject);
      }
    }

    /// <summary>
    /// Called when [list item double clicked].
    /// </summary>
    private void OnListItemDoubleClicked(object sender, ItemDoubleClickedEventArgs e)
    {
      var filterList = this.GetTypeFiltersForSelectedObject();
      // Same filter check as for catalog tree tabs, shared by list tabs and the all-options tree.
      if (IsAssignableToFilter(e.SelectedObject, filterList))
      {
        this.buttonAdd.PerformClick();
      }
    }

    /// <summary>
    /// Called when [selected template changed].
    /// </summary>
    /// <param name="sender">An <see cref="System.Object"/> that contains the event data.</param>
    /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
    private void OnSelectedTemplateChanged(object sender, EventArgs e)
    {
      this.SelectObjectFromListBoxItem<ITemplate>(sender);
    }

    private void OnTabControlCatalogsSelectedIndexChanged(object sender, EventArgs e)
    {
      // Runs for each tab change and once from AddFilterFormShown; the tab's own selection logic
      // refreshes SelectedObjects through its handlers.
      var tabPage = this.GetActiveTabPage();
      if (tabPage == null)
      {
        return;
      }

      var catalogTabPage = tabPage as CatalogTabPage;
      if (catalogTabPage != null)
      {
        SelectFirstCatalogTabPageItem(catalogTabPage);
      }

      var treeTabPage = tabPage as TreeTabPage;
      if (treeTabPage != null)
      {
        SelectFirstTreeItem(treeTabPage);
        this.FocusSearchBox(treeTabPage);
      }

      var treeCatalogTabPage = tabPage as CatalogTreeTabPage;
      if (treeCatalogTabPage != null)
      {
        treeCatalogTabPage.SelectFirstItem();
        treeCatalogTabPage.FocusSearchBox();
      }
    }

    /// <summary>
    ///  Updates the add button whenever the collection of selected objects changes.
    /// </summary>
    /// <param name="sender">An <see cref="System.Object"/> that contains the event data</param>
    /// <param name="notifyCollectionChangedEventArgs">A <see cref="NotifyCollectionChangedEventArgs"/> that contains the event data</param>
    private void SelectedObjectsCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
    {
      // Each clear or add raises this event, so the button is re-evaluated many times during one
      // rebuild of the selection.
      this.UpdateAddButtonState();
    }

    /// <summary>
    /// Selects the object from list box item.
    /// </summary>
    /// <typeparam name="T">The type of the tag.</typeparam>
    private void SelectObjectFromListBoxItem<T>(object sender) where T : class
    {
      var listBox = sender as ListView;
      if (listBox != null)
      {
        // The button is disabled up front and re-enabled only as each matching tag is added, so an
        // empty selection leaves it off.
        this.SelectedObjects.Clear();
        this.buttonAdd.Enabled = false;

        foreach (var item in listBox.SelectedItems.OfType<ListViewItem>())
        {
          // Tags that are not of type T are ignored, so for templates only ITemplate tags reach
          // SelectedObjects.
          var tagObject = item.Tag as T;
          if (tagObject != null)
          {
            this.SelectedObjects.Add(tagObject);
            this.UpdateAddButtonState();
          }
        }
      }
    }

    /// <summary>
    /// Sets the icon and text of the dialog.
    /// </summary>
    private void SetIconAndTextOfDialog()
    {
      if (this.SelectedDomainObject != null)
      {
        // The caption uses the selected domain object's default name; other selections use
        // ContextName instead.
        this.Text = string.Format(Resources.AddFormCaptionFormat, this.SelectedDomainObject.DefaultName());
        // The attribute value is used as the window icon only when it is an Icon; any other value
        // clears the icon.
        this.Icon = DefaultImageAttribute.GetValue(this.SelectedDomainObject) as Icon;
      }
      else
      {
        this.Text = string.Format(Resources.AddFormCaptionFormat, this.ContextName);
      }
    }

    private void TabTreeOnSelectedObjectChanged(object sender, StructureViewEventArgs structureViewEventArgs)
    {
      var tabTree = sender as TabTree;
      if (tabTree != null)
      {
        // The button is disabled before the selection is rebuilt, so it stays off if nothing in
        // the tree maps to an allowed object.
        this.buttonAdd.Enabled = false;
        this.SelectedObjects.Clear();

        var filterList = this.GetTypeFiltersForSelectedObject();
        foreach (var selectedObject in tabTree.SelectedObjects)
        {
          // Tree objects are swapped for the matching catalog element from the object store when
          // one exists, so the caller receives store objects rather than tree copies.
          var objectStoreObject = GetDomainObjectFromObjectStore(this.ObjectStore, selectedObject as IDomainObject, filterList);
          if (objectStoreObject != null)
          {
            this.SelectedObjects.Add(objectStoreObject);
          }
          else if (IsAssignableToFilter(selectedObject, filterList))
          {
            this.SelectedObjects.Add(selectedObject);
          }
        }

        this.UpdateAddButtonState();
      }
    }

    private void UpdateAddButtonState()
    {
      var filterList = this.GetTypeFiltersForSelectedObject();
      // An empty selection keeps the button disabled; otherwise every selected object must pass
      // the filter.
      this.buttonAdd.Enabled = this.SelectedObjects.Any()
                               && this.SelectedObjects.All(s => IsAssignableToFilter(s, filterList));
    }

    #endregion

    #region Dispose, Wizard Form Designer

    /// <summary>
    /// Releases all resources used by this <see cref="T:System.Windows.Forms.Form"/>.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components owns imageList, so disposing it also releases the cached icon images.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls and applies their layout from resources. It also subscribes to
    /// SelectedIndexChanged and Shown, which start the tab selection logic and AddFilterFormShown,
    /// and sets the add and cancel buttons as the accept and cancel buttons, so Enter and Escape
    /// close the form with OK and Cancel.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(AddFilterForm));
      this.tabControlCatalogs = new TabControl();
      this.buttonAdd = new Button();
      this.buttonCancel = new Button();
      this.textBoxNotEnoughCatalogs = new TextBox();
      this.imageList = new ImageList(this.components);
      this.SuspendLayout();
      // 
      // tabControlCatalogs
      // 
      resources.ApplyResources(this.tabControlCatalogs, "tabControlCatalogs");
      this.tabControlCatalogs.HotTrack = true;
      this.tabControlCatalogs.Name = "tabControlCatalogs";
      this.tabControlCatalogs.SelectedIndex = 0;
      this.tabControlCatalogs.SelectedIndexChanged += this.OnTabControlCatalogsSelectedIndexChanged;
      // 
      // buttonAdd
      // 
      resources.ApplyResources(this.buttonAdd, "buttonAdd");
      this.buttonAdd.DialogResult = DialogResult.OK;
      this.buttonAdd.Name = "buttonAdd";
      this.buttonAdd.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // textBoxNotEnoughCatalogs
      // 
      resources.ApplyResources(this.textBoxNotEnoughCatalogs, "textBoxNotEnoughCatalogs");
      this.textBoxNotEnoughCatalogs.BackColor = SystemColors.Control;
      this.textBoxNotEnoughCatalogs.BorderStyle = BorderStyle.None;
      this.textBoxNotEnoughCatalogs.Cursor = Cursors.Default;
      this.textBoxNotEnoughCatalogs.Name = "textBoxNotEnoughCatalogs";
      this.textBoxNotEnoughCatalogs.ReadOnly = true;
      // 
      // imageList
      // 
      this.imageList.ColorDepth = ColorDepth.Depth32Bit;
      resources.ApplyResources(this.imageList, "imageList");
      this.imageList.TransparentColor = Color.Transparent;
      // 
      // AddFilterForm
      // 
      this.AcceptButton = this.buttonAdd;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.tabControlCatalogs);
      this.Controls.Add(this.textBoxNotEnoughCatalogs);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonAdd);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AddFilterForm";
      this.ShowInTaskbar = false;
      this.Shown += this.AddFilterFormShown;
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
