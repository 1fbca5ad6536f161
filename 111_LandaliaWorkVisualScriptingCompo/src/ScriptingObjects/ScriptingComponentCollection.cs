/*
 * Exposes a scripting controller's components to scripts. The constructor unwraps the controller's
 * original object as the device controller. Enumeration reads that device's component list, while
 * adding and removing go through the domain object service. Components can be added by name or by
 * vendor id and product code, and both forms default to the controllers catalog from
 * KnownCatalogs. Every returned item is a new ScriptingControllerComponent that shares the same
 * service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
  public class ScriptingComponentCollection : IScriptingComponentCollection
  {
    private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingComponentCollection>();

    #region Constructor

    public ScriptingComponentCollection([NotNull] ScriptingController controller, [NotNull] IDomainObjectService domainObjectService)
    {
      if (controller == null)
        throw new ArgumentNullException(nameof(controller));

      if (domainObjectService == null)
        throw new ArgumentNullException(nameof(domainObjectService));

      this.Controller = controller;
      // This is a direct cast, so a controller whose OriginalObject is not an IDeviceController
      // throws InvalidCastException here.
      this.DeviceController = (IDeviceController) controller.OriginalObject;
      this.DomainObjectService = domainObjectService;
    }

    #endregion

    #region Methods

    #region Adding

    public IScriptingControllerComponent Add(string name)
    {
      // When no catalog is given, name-based adding falls back to the controllers catalog named in
      // KnownCatalogs.
      return this.Add(name, KnownCatalogs.LandaliaControllersCatalogName);
    }

    public IScriptingControllerComponent Add(string name, string catalogName)
    {
      var controllerComponent = this.DomainObjectService.AddControllerComponent(this.DeviceController, name, catalogName);
      this.logger.Debug($"Added component {controllerComponent.DisplayName} [Catalog: {catalogName}] to controller {this.DeviceController.DisplayName}.");
      return new ScriptingControllerComponent(controllerComponent, this.DomainObjectService);
    }

    public IScriptingControllerComponent Add(int vendorId, int productCode)
    {
      // Uses the same default catalog as the name-based overload.
      return this.Add(vendorId, productCode, KnownCatalogs.LandaliaControllersCatalogName);
    }

    public IScriptingControllerComponent Add(int vendorId, int productCode, string catalogName)
    {
      var controllerComponent = this.DomainObjectService.AddControllerComponent(this.DeviceController, vendorId, productCode, catalogName);
      this.logger.Debug($"Added component {controllerComponent.DisplayName} [Catalog: {catalogName}] to controller {this.DeviceController.DisplayName}.");
      return new ScriptingControllerComponent(controllerComponent, this.DomainObjectService);
    }

    #endregion

    #region Removing

    public void Remove(string name)
    {
      // Matches DisplayName exactly and copies the hits into an array, so the query is complete
      // before the service removes anything.
      var controllerComponents = this.DeviceController.ControllerComponents.Where(x => x.DisplayName == name).ToArray();
      // The outcome depends on the match count: one match is removed, none is a silent no-op, and
      // two or more raise ScriptException because the name does not pick a single component.
      if (controllerComponents.Length == 1)
      {
        this.DomainObjectService.Remove(controllerComponents[0]);
      }
      else if (controllerComponents.Length == 0)
      {
        return;
      }
      else
      {
        throw new ScriptException("The controller contains multiple components with the given name.");
      }
    }

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Returns the controller.
    /// </summary>
    public ScriptingController Controller { get; }

    /// <summary>
    /// Gets the object that activates the live update mechanism when adding or removing objects.
    /// </summary>
    public IDomainObjectService DomainObjectService { get; }

    private IDeviceController DeviceController { get; }

    #endregion

    #region IEnumerable<IScriptingComponent>

    /// <summary>
    /// Returns an enumerator that iterates through the components of the controller.
    /// </summary>
    public IEnumerator<IScriptingControllerComponent> GetEnumerator()
    {
      // As an iterator this runs lazily: the component list is first read on the first MoveNext,
      // and a new wrapper is created for each step.
      foreach (IControllerComponent controllerComponent in this.DeviceController.ControllerComponents)
      {
        yield return new ScriptingControllerComponent(controllerComponent, this.DomainObjectService);
      }
    }

    #endregion

    #region IEnumerable

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }
}
