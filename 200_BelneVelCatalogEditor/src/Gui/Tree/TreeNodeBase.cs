using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;

using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CatalogEditor.ViewModel;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;

using IDataObject = System.Windows.Forms.IDataObject;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  /// <summary>
  /// Base for tree nodes that need services from the hosting site; every service lookup goes
  /// through Site, so a node cannot exist without one.
  /// </summary>
  internal abstract class TreeNodeBase : NodeObject, IServiceProvider
  {
    #region private members

    [NotNull]
    private IAtomsServices atomsServices;

    #endregion

    #region constructor

    protected TreeNodeBase([NotNull] IStructureProvider provider, [NotNull] ISite site)
      : base(provider)
    {
      // The site is checked here because every later service lookup, including AtomsServices, goes
      // through it.
      if (site == null)
      {
        throw new ArgumentNullException("site");
      }

      Site = site;
    }

    #endregion

    #region public members

    #region read-only public properties

    public IObjectStore ObjectStore
    {
      get
      {
        return Provider.ObjectStore;
      }
    }

    public IAtomsServices AtomsServices
    {
      get
      {
        // Resolved lazily on first access and cached; if the site returns null, the lookup is
        // repeated on every later access.
        if (this.atomsServices == null)
        {
          this.atomsServices = this.GetService<IAtomsServices>();
        }

        return this.atomsServices;
      }
    }

    public ISite Site { get; private set; }

    #endregion read-only public properties

    #region public methods

    public override bool CanAdd(IDataObject dataObject, int index)
    {
      // A drop is accepted only when the data object carries a VMTemplate and the concrete node
      // accepts that template; the base CanAddTemplate refuses everything.
      return ContainsTemplate(dataObject) && CanAddTemplate(this.GetTemplate<VMTemplate>(dataObject));
    }

    /// <summary>
    ///   Returns service, if this service type is contained in the object structure tree;
    ///   otherwise null is returned.
    /// </summary>
    /// <param name="serviceType">Type of desired service object</param>
    /// <returns>Service object</returns>
    public object GetService(Type serviceType)
    {
      return Site.GetService(serviceType);
    }

    /// <summary>
    ///   Returns service, if this service type is contained in the object structure tree;
    ///   otherwise null is returned.
    /// </summary>
    /// <typeparam name="T">Type of desired service object</typeparam>
    /// <returns>Service object</returns>
    public virtual T GetService<T>() where T : class
    {
      // Returns null when the service is missing or has a different type, because of the "as"
      // cast.
      return GetService(typeof(T)) as T;
    }

    /// <summary>
    /// Called, if the user double clicks on the node
    /// </summary>
    public virtual void OnDoubleClick()
    {
    }

    /// <summary>
    /// Called, if the user double clicks on the node. Can be used to open an editor only on double click.
    /// </summary>
    /// <param name="providedControl">Control that should be opened in an editor</param>
    /// <param name="titleKey">Key of the title string</param>
    /// <param name="iconKey">Key of the icon</param>
    /// <returns>True, if an editor should be opened, false otherwise</returns>
    public virtual bool OpenEditorOnDoubleClick(out object providedControl, out string titleKey, out string iconKey)
    {
      providedControl = null;
      titleKey = null;
      iconKey = null;

      // Default means no editor is opened on double click; the out values are set to null because
      // out parameters must be assigned.
      return false;
    }

    #endregion public methods

    #endregion public members

    #region protected methods

    protected bool AreCatalogObjects<TObject>([NotNull] IEnumerable<TObject> objects)
      where TObject : class, IDomainObject
    {
      // An object counts as a catalog object when its root is not the working catalog.
      ICatalog workingCatalog = Provider.ObjectStore.Solution.WorkingCatalog;

      // For an empty sequence All returns true, so an empty set counts as catalog objects.
      return objects.All(d => d.Root() != workingCatalog);
    }

    /// <summary>
    /// Returns true, if the given template can be inserted into the current tree node.
    /// </summary>
    /// <param name="template" />
    /// <returns></returns>
    protected virtual bool CanAddTemplate(VMTemplate template)
    {
      return false;
    }

    /// <summary>
    /// Returns true, if the data object contains a template.
    /// </summary>
    /// <param name="dataObject" />
    /// <returns></returns>
    protected bool ContainsTemplate(IDataObject dataObject)
    {
      return dataObject.GetData(typeof(VMTemplate)) != null;
    }

    /// <summary>
    /// Returns the matching data objects from a clipboard data object.
    /// </summary>
    /// <typeparam name="TData">Type of the returned objects</typeparam>
    /// <param name="dataObject" />
    /// <returns></returns>
    protected IEnumerable<TData> GetClipboardData<TData>(IDataObject dataObject)
      where TData : class
    {
      // Iterated lazily: the clipboard is read only when the caller enumerates, not when this
      // method is called.
      ObjectDescriptor[] dropData = Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

      if (dropData == null)
      {
        yield break;
      }

      foreach (ObjectDescriptor descriptor in dropData)
      {
        var data = Provider.ObjectStore.ClipboardManager.GetObject(descriptor) as TData;
        // Descriptors whose object is not a TData are skipped silently, so the result may hold
        // fewer items than the drop data.
        if (data == null)
        {
          continue;
        }

        yield return data;
      }
    }

    /// <summary>
    /// Returns the template of the given data object
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <returns></returns>
    protected T GetTemplate<T>(IDataObject data)
      where T : class
    {
      return data.GetData(typeof(T)) as T;
    }

    protected bool IsCatalogObject([NotNull] IDomainObject domainObject)
    {
      // Same rule as AreCatalogObjects, for a single object.
      ICatalog workingCatalog = ObjectStore.Solution.WorkingCatalog;

      return domainObject.Root() != workingCatalog;
    }

    #endregion protected methods
  }
}
