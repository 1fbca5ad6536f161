/*
 * Imports a device from a partial project into the solution's working catalog rather than into a
 * project. ImportActiveDevice takes the active device from the node's Tag and adds it to the
 * catalog with a command. ImportBusStructure then runs a second command that attaches the partial
 * project controller's bus structure to the device the first step returned. After each command
 * runs, the matching optional callback from the constructor is invoked. The command provider,
 * nodes handler and adapter helper are created on first use, and ProConOS import does nothing
 * here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.PartialProjectHandler.Contracts;

namespace BelneVel.PartialProjectHandler.Shared
{
  public class PartialProjectIntoCatalogImporter : IPartialProjectImporter
  {
    /// <summary>
    /// Called with the device that the catalog command leaves in its ActiveDevice property; when
    /// null, ImportActiveDevice skips the callback through the null-conditional invoke.
    /// </summary>
    private readonly Action<IActiveDevice> activeDeviceAddedAction;
    /// <summary>
    /// Called with the device after its bus structure command has run; a null value means no
    /// notification.
    /// </summary>
    private readonly Action<IActiveDevice> busStructureAddedAction;
    private readonly IObjectStore objectStore;
    private ICommandProvider commandProvider;
    private IProjectNodeAdapterHelper projectNodeAdapterHelper;

    private IProjectNodesHandler projectNodesHandler;

    public PartialProjectIntoCatalogImporter
      ([NotNull] IObjectStore objectStore, Action<IActiveDevice> activeDeviceAddedAction, 
      Action<IActiveDevice> busStructureAddedAction)
    {
      if (objectStore == null)
      {
        throw new ArgumentNullException(nameof(objectStore));
      }

      this.objectStore = objectStore;
      this.activeDeviceAddedAction = activeDeviceAddedAction;
      this.busStructureAddedAction = busStructureAddedAction;
    }

    public ImportTarget ImportTarget
    {
      get { return ImportTarget.Catalog; }
    }

    public IProjectNodeAdapterHelper ProjectNodeAdapterHelper
    {
      // A default helper is created on the first read unless internal code assigned one before
      // then; once created it is kept.
      get { return projectNodeAdapterHelper ?? (projectNodeAdapterHelper = new ProjectNodeAdapterHelper()); }
      internal set { projectNodeAdapterHelper = value; }
    }

    public IProjectNodesHandler ProjectNodesHandler
    {
      get { return projectNodesHandler ?? (projectNodesHandler = new ProjectNodesHandler()); }
      internal set { projectNodesHandler = value; }
    }

    public IActiveDevice ImportActiveDevice([NotNull] ProjectNodeAdapter projectNode, IDeviceController projectDeviceController)
    {
      if (projectNode == null)
      {
        throw new ArgumentNullException(nameof(projectNode));
      }

      // The node must carry an IActiveDevice in its Tag; a null Tag or any other object ends in an
      // ArgumentException that names the node.
      var importedActiveDevice = projectNode.Tag as IActiveDevice;
      if (importedActiveDevice == null)
      {
        throw new ArgumentException(
          string.Format(CultureInfo.InvariantCulture, "Project node {0} is not containing an active device",
            projectNode.NodeName));
      }

      // projectDeviceController is ignored, because a catalog import has no target controller.
      return ImportActiveDevice(importedActiveDevice);
    }

    public bool ImportBusStructure(ProjectNodeAdapter projectNode, IDeviceController projectDeviceController,
      IDeviceController partialProjectDeviceController, IActiveDevice addedDevice, bool importAllConnections)
    {
      // ignore importAllConnections
      if (addedDevice == null)
      {
        // The bus structure is attached to the device that ImportActiveDevice returned, so that
        // import must run first.
        throw new InvalidOperationException("Unable to import bus structure without device");
      }

      // projectNode and projectDeviceController are not used, and once a device is given the
      // method always returns true.
      ImportBusStructure(partialProjectDeviceController, addedDevice);
      return true;
    }

    public bool ImportBusStructure(ProjectNodeAdapter projectNode, IDeviceController projectDeviceController,
      IDeviceController partialProjectDeviceController, IActiveDevice addedDevice)
    {
      if (addedDevice == null)
      {
        throw new InvalidOperationException("Unable to import bus structure without device");
      }

      // Behaves the same as the five-argument overload.
      ImportBusStructure(partialProjectDeviceController, addedDevice);
      return true;
    }

    public void ImportProConOS(IDeviceController projectDeviceController, IDeviceController partialProjectDeviceController,
      IObjectStore partialProjectObjectStore)
    {
      // ProConOS is not supported for the partial project
    }

    public IEnumerable<ProjectNodeAdapter> GetProjectNodes(IDeviceController partialProjectController)
    {
      return ProjectNodesHandler.GetCatalogImportProjectNodes(partialProjectController);
    }

    public ImportExportPrecondition GetPrecondition()
    {
      return ImportExportPrecondition.ControllerImportIntoCatalog;
    }

    public ICommandProvider CommandProvider
    {
      // Taken from the object store's services on first access and cached; the public setter
      // replaces it for all later commands.
      get { return commandProvider ?? (commandProvider = objectStore.GetService<ICommandProvider>()); }
      set { commandProvider = value; }
    }

    internal IActiveDevice ImportActiveDevice(IActiveDevice activeDevice)
    {
      var addActiveDeviceToCatalogCommand = CommandProvider.GetCommand<IAddActiveDeviceToCatalogCommand>();
      addActiveDeviceToCatalogCommand.ActiveDevice = activeDevice;
      // The command runs against objectStore.Solution.WorkingCatalog, so the solution must already
      // be loaded.
      addActiveDeviceToCatalogCommand.Execute(objectStore.Solution.WorkingCatalog);
      // ActiveDevice is read back from the command after it runs, so the callback and the return
      // value get whatever the command stored there, which may be a different object from the
      // input.
      activeDeviceAddedAction?.Invoke(addActiveDeviceToCatalogCommand.ActiveDevice);
      return addActiveDeviceToCatalogCommand.ActiveDevice;
    }

    internal void ImportBusStructure(IDeviceController partialProjectController, IActiveDevice addedDevice)
    {
      var addBusstructureCommand = CommandProvider.GetCommand<IAddBusstructureToActiveDeviceCommand>();
      // The partial project controller is the source of the bus structure, and addedDevice is the
      // target.
      addBusstructureCommand.Execute(addedDevice, partialProjectController);
      busStructureAddedAction?.Invoke(addedDevice);
    }
  }
}
