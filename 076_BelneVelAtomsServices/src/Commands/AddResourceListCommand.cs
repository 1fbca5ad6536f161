using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using System;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// Command to create and add an BelneVel.Atoms.Device.IResourceListDescription object to the specified
  /// BelneVel.Atoms.Device.IDeviceController.Resources object and fills it with the default data.
  /// </summary>
  /// <seealso cref="BelneVel.Atoms.Device.IResourceListDescription" />
  /// <remarks>
  /// This command cannot be used to remove a resource list! To remove a resource list from the controller,
  /// you need to access the controller resources directly.
  /// </remarks>
  public class AddResourceListCommand : CommandBase
  {
    #region Fields

    private readonly IDomainObjectList<IResourceListDescription> deviceControllerResources;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AddResourceListCommand" /> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="deviceController">The device controller to retrieve the resources from.</param>
    /// <param name="resourceList">The resource list to add or retrieve from the device controller.</param>
    public AddResourceListCommand(IObjectStore objectStore, IDeviceController deviceController, PredefinedResourceList resourceList)
      : this(objectStore, deviceController, resourceList.ToString())
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AddResourceListCommand" /> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="deviceController">The device controller to retrieve the resources from.</param>
    /// <param name="resourceListName">Name of the resource list to add or retrieve from the device controller.</param>
    public AddResourceListCommand(IObjectStore objectStore, IDeviceController deviceController, string resourceListName)
      : this(objectStore, deviceController != null ? deviceController.Resources : null, resourceListName)
    {
      // This check only runs after the chained constructor, which has already thrown for the null
      // resources it was given.
      if (deviceController == null)
      {
        throw new ArgumentNullException("deviceController", "Please provide a valid device controller");
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AddResourceListCommand" /> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="controllerResources">The resources of the device controller to add the element to.</param>
    /// <param name="resourceListName">Name of the resource list to add or retrieve from the device controller.</param>
    /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="controllerResources"/> is null.</exception>
    public AddResourceListCommand(IObjectStore objectStore, IDomainObjectList<IResourceListDescription> controllerResources, string resourceListName)
      : base(objectStore)
    {
      if (controllerResources == null)
      {
        throw new ArgumentNullException("controllerResources");
      }

      this.deviceControllerResources = controllerResources;
      // Null when the resource list's context is not a device controller; the command still works
      // on the list itself.
      this.DeviceController = this.deviceControllerResources.Context as IDeviceController;
      this.ResourceListName = resourceListName;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    ///   Gets the name of the command.
    /// </summary>
    /// <value> The command name. </value>
    public override string CommandName
    {
      get
      {
        return "BelneVel.AddResourceListCommand";
      }
    }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>The description.</value>
    public string Description { get; set; }

    /// <summary>
    /// Gets the device controller the resources belong to.
    /// </summary>
    public IDeviceController DeviceController { get; private set; }

    /// <summary>
    /// Gets or sets the display name.
    /// </summary>
    /// <value>The display name.</value>
    public string DisplayName { get; set; }

    /// <summary>
    /// Gets or sets the display name pattern.
    /// </summary>
    /// <value>The display name pattern.</value>
    public string DisplayNamePattern { get; set; }

    /// <summary>
    /// Gets or sets the last index of the predefined.
    /// </summary>
    /// <value>The last index of the predefined.</value>
    public int LastIndexOfPredefined { get; set; }

    /// <summary>
    /// Gets or sets the maximum count.
    /// </summary>
    /// <value>The maximum count.</value>
    public int MaxCount { get; set; }

    /// <summary>
    /// Gets a reference to the resource list. Only valid after a succesfull execute.
    /// </summary>
    /// <value>A reference to the resource list or null, if reference could not be retrieved.</value>
    public IResourceListDescription ResourceList { get; private set; }

    /// <summary>
    /// Gets the name of the resource list.
    /// </summary>
    /// <value>The name of the resource list.</value>
    public string ResourceListName { get; private set; }

    /// <summary>
    /// Gets or sets the target name pattern.
    /// </summary>
    /// <value>The target name pattern.</value>
    public string TargetNamePattern { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    ///   Performs the task of the command.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">Thrown if execution fails.</exception>
    protected override void DoExecute()
    {
      // The number of predefined items may not exceed the maximum; equal values are allowed.
      if (this.LastIndexOfPredefined > this.MaxCount)
      {
        throw new InvalidOperationException("You cannot have more predefined items than the MaxCount.");
      }

      IResourceListDescription description;

      bool create = false;
      // When the list exists it is updated in place, so running the command again configures the
      // same list and adds no duplicate.
      if (!this.deviceControllerResources.Contains(this.ResourceListName))
      {
        // resource is not set up up to now
        description = (IResourceListDescription)this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IResourceListDescription), this.ResourceListName);
        create = true;
      }
      else
      {
        description = this.deviceControllerResources[this.ResourceListName];
      }

      // Properties are set before the add so a new list enters the controller already configured.
      this.SetProperties(description);

      // only add it to the list if it has been newly created
      if (create)
      {
        this.deviceControllerResources.Add(description);
      }

      // Read back from the controller list so the result is the instance that list holds.
      this.ResourceList = this.deviceControllerResources[this.ResourceListName];
    }

    private void SetProperties(IResourceListDescription resourceListDescription)
    {
      // Each value is written only when it differs, so unchanged properties are not set again.
      if (resourceListDescription.DisplayNamePattern != this.DisplayNamePattern)
      {
        resourceListDescription.DisplayNamePattern = this.DisplayNamePattern;
      }

      if (resourceListDescription.TargetNamePattern != this.TargetNamePattern)
      {
        resourceListDescription.TargetNamePattern = this.TargetNamePattern;
      }

      if (resourceListDescription.LastIndexOfPredefined != this.LastIndexOfPredefined)
      {
        resourceListDescription.LastIndexOfPredefined = this.LastIndexOfPredefined;
      }

      if (resourceListDescription.MaxCount != this.MaxCount)
      {
        resourceListDescription.MaxCount = this.MaxCount;
      }

      // An empty display name keeps the current one; the other values, including null description
      // and patterns and zero counts, always overwrite.
      if (!string.IsNullOrEmpty(this.DisplayName) && resourceListDescription.DisplayName != this.DisplayName)
      {
        resourceListDescription.DisplayName = this.DisplayName;
      }

      if (resourceListDescription.Description != this.Description)
      {
        resourceListDescription.Description = this.Description;
      }
    }

    #endregion Methods
  }
}
