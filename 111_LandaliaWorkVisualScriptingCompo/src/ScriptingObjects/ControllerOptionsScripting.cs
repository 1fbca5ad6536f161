/*
 * Exposes one device controller's options to scripts. Lookups and enumeration read the
 * controller's Options list directly, while Add and Remove go through the domain object service.
 * Every option handed out is wrapped in a new ScriptingOption that shares that service. Contains
 * takes an optional version string, and each component that string gives must equal the installed
 * option's version.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
  public class ControllerOptionsScripting : IControllerOptionsScripting
  {
    protected readonly ILogger logger = LoggerFactory.GetLogger<ControllerOptionsScripting>();
    private readonly BelneVel.Atoms.Device.IDeviceController deviceController;
    private readonly IDomainObjectService domainObjectService;

    public ControllerOptionsScripting([NotNull] BelneVel.Atoms.Device.IDeviceController deviceController, [NotNull] IDomainObjectService domainObjectService)
    {
      if (deviceController == null)
        throw new ArgumentNullException(nameof(deviceController));

      if (domainObjectService == null)
        throw new ArgumentNullException(nameof(domainObjectService));

      this.deviceController = deviceController;
      this.domainObjectService = domainObjectService;
    }

    #region Methods

    public IScriptingOption Add(string name)
    {
      // Options cannot be added until the controller has a firmware version; a null, empty or
      // blank one raises InvalidOperationException before the service is called.
      if (string.IsNullOrWhiteSpace(this.deviceController.FirmwareVersion))
        throw new InvalidOperationException("Controller firmware version not set.");

      var option = this.domainObjectService.AddOption(this.deviceController, name);
      this.logger.Debug($"Added option {name} to controller {deviceController.DisplayName}.");
      return new ScriptingOption(option, domainObjectService);
    }

    public bool Contains(string name)
    {
      // With a null version the overload below stops after the name check, so any installed
      // version counts as a match.
      return this.Contains(name, null);
    }

    public bool Contains(string name, string version)
    {
      // Identifiers are compared with ==, so the match is ordinal and case-sensitive, and the
      // first option with that identifier is the one checked.
      var foundOption = deviceController.Options.FirstOrDefault( x => x.Identifier == name );
      if (foundOption == null)
        return false;

      if (version == null)
        return true; // The option is contained in the controller.

      System.Version expectedVersion;
      // System.Version.TryParse needs at least major and minor, so a string such as "3" raises
      // ArgumentException here instead of returning false.
      if(!System.Version.TryParse(version, out expectedVersion))
        throw new ArgumentException($"The given version '{version}' has an invalid format.");

      if (!VersionMatches(foundOption.Version, expectedVersion))
        return false;

      // Option and version matched
      return true;
    }

    public void Remove(string name)
    {
      this.domainObjectService.RemoveOption(this.deviceController, name);
      this.logger.Debug($"Removed option {name} from controller {deviceController.DisplayName}.");
    }

    #endregion

    #region Properties

    public int Count
    {
      get { return this.deviceController.Options.Count; }
    }

    public IScriptingOption this[int index]
    {
      // Each access builds a fresh wrapper, and the index is passed straight to the controller's
      // Options list.
      get { return new ScriptingOption(deviceController.Options[index], domainObjectService); }
    }

    public IScriptingOption this[string name]
    {
      get
      {
        IOptionDescription option = this.deviceController.Options.FirstOrDefault(x => x.Identifier == name);
        // Unlike Contains, a missing name is an error here and raises ArgumentException naming the
        // parameter.
        if (option == null)
          throw new ArgumentException("The controller does not contain an option with name " + name + ".", nameof(name));

        return new ScriptingOption(option, domainObjectService);
      }
    }

    #endregion

    #region IEnumerable Implementation

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public IEnumerator<IScriptingOption> GetEnumerator()
    {
      return deviceController.Options.Select(x => new ScriptingOption(x, domainObjectService)).GetEnumerator();
    }

    #endregion


    private static bool VersionMatches(Version installedVersion, Version expectedVersion)
    {
      if (expectedVersion.Major != installedVersion.Major)
        return false;

      if (expectedVersion.Minor >= 0 && expectedVersion.Minor != installedVersion.Minor)
        return false;

      if (expectedVersion.Build >= 0 && expectedVersion.Build != installedVersion.Build)
        return false;

      if (expectedVersion.Revision >= 0 && expectedVersion.Revision != installedVersion.Revision)
        return false;

      return true;
    }
  }
}
