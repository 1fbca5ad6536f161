using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// Adds one element to a controller's predefined resource list, refusing when the list is full.
  /// </summary>
  public class AddResourceListElementCommand : CommandBase
  {
    #region Fields
    private PredefinedResourceList predefinedResource;
    #endregion

    #region Constructors and Destructors
    /// <summary>
    /// Initializes a new instance of the <see cref="AddResourceListElementCommand"/> class.
    /// </summary>
    /// <param name="objectStore">
    /// The object store.
    /// </param>
    /// <param name="deviceController">
    /// The device controller to retrieve the resources from.
    /// </param>
    /// <param name="predefinedResourceList">
    /// The predefined resource list to add the new element to.
    /// </param>
    public AddResourceListElementCommand(IObjectStore objectStore, IDeviceController deviceController, PredefinedResourceList predefinedResourceList)
      : this(objectStore, deviceController, predefinedResourceList, 0, true, true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AddResourceListElementCommand"/> class.
    /// </summary>
    /// <param name="objectStore">
    /// The object store.
    /// </param>
    /// <param name="deviceController">
    /// The device controller to retrieve the resources from.
    /// </param>
    /// <param name="predefinedResourceList">
    /// The predefined resource list to add the new element to.
    /// </param>
    /// <param name="targetIndex">
    /// Index of the target.
    /// </param>
    /// <param name="movable">
    /// should the new resource list element be movable
    /// </param>
    /// <param name="deletable">
    /// should the new resource list element be deletable
    /// </param>
    public AddResourceListElementCommand(IObjectStore objectStore, IDeviceController deviceController, PredefinedResourceList predefinedResourceList, int targetIndex, bool movable, bool deletable)
      : base(objectStore)
    {
      if (deviceController == null)
      {
        throw new ArgumentNullException("deviceController", "You have to provide a valid device controller for this operation");
      }

      this.DeviceController = deviceController;
      this.TargetIndex = targetIndex;
      this.Movable = movable;
      this.Deletable = deletable;
      this.PredefinedResource = predefinedResourceList;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the device controller that shall be used.
    /// </summary>
    public IDeviceController DeviceController
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the predefined resource that shall be added.
    /// </summary>
    public PredefinedResourceList PredefinedResource
    {
      get
      {
        return this.predefinedResource;
      }

      set
      {
        this.predefinedResource = value;
        // The setter reads the controller's resources, so DeviceController has to be set before
        // PredefinedResource, as the constructor does; a missing list here is not checked,
        // DoExecute checks it again.
        this.ResourceList = this.DeviceController.Resources[this.predefinedResource.ToString()];
      }
    }

    /// <summary>
    /// Gets or sets the index of the target.
    /// </summary>
    public int TargetIndex
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the name of the system. If empty, the default name is used.
    /// </summary>
    public string SystemName
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether movable (otherwise it is fix).
    /// </summary>
    public bool Movable
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether deletable (otherwise it is fix).
    /// </summary>
    public bool Deletable
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    public string Description
    {
      get;
      set;
    }

    /// <summary>
    /// Gets the resource list element that has been added.
    /// </summary>
    public IResourceListElement ResourceListElement
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets a reference to the resource list that has been retrieved.
    /// </summary>
    public IResourceListDescription ResourceList
    {
      get;
      set;
    }

    /// <summary>
    /// Gets the name of the command.
    /// </summary>
    public override string CommandName
    {
      get
      {
        return "BelneVel.AddResourceListElementCommand";
      }
    }
    #endregion

    #region Overrides of CommandBase

    /// <summary>
    /// Performs the task of the command.
    /// </summary>
    protected override void DoExecute()
    {
      string name = this.PredefinedResource.ToString();

      if (!this.DeviceController.Resources.Contains(name))
      {
        throw new InvalidOperationException(String.Format("The specified Controller does not contain a definition for resource {0}.", this.PredefinedResource));
      }

      IResourceListDescription resList = this.DeviceController.Resources[name];

      IDomainObjectList<IResourceListElement> items = resList.Items;

      // MaxCount is an upper limit on the number of elements; at that count no more is added.
      if (items.Count >= resList.MaxCount)
      {
        throw new InvalidOperationException("The specified controller already contains the maximum alowed number of such items.");
      }

      IResourceListElement newElement;

      // create new element and store it
      if (String.IsNullOrEmpty(this.SystemName))
      {
        newElement = this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IResourceListElement)) as IResourceListElement;
      }
      else
      {
        newElement = this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IResourceListElement), this.SystemName) as IResourceListElement;
      }

      newElement.Movable = this.Movable;
      newElement.Deletable = this.Deletable;
      newElement.Description = this.Description;
      // The target index is stored on the element; adding it to the list is what puts it in order.
      newElement.TargetIndex = this.TargetIndex;

      // now recreate ordered list
      this.ResourceListElement = items.Add(newElement);
    }

    #endregion
  }
}
