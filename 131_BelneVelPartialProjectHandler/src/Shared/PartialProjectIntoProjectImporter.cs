/*
 * Imports a device selected from a partial project into the current project, under a chosen
 * controller. ImportActiveDevice first copies the source system's name onto the target
 * controller's "WorkVisual AddOnVKR" option. It then adds the device to the cell and attaches the
 * result to the project controller. ImportBusStructure builds a DTM tree, either from the checked
 * nodes or from the whole partial project controller, and merges it into the project controller
 * inside an object-store transaction. ImportProConOS does its merge in a separate transaction.
 * Helpers are created on first use. The configuration handler takes the offset-control launcher
 * when it is created, so a launcher assigned later does not reach an existing handler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.IoOffset;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.Shared
{
  public class PartialProjectIntoProjectImporter : IPartialProjectImporter
  {
    /// <summary>
    /// Name of the property on the target controller's option that holds the name of the system
    /// imported most recently.
    /// </summary>
    private const string LastSystemNamePropertyName = "lastSystemName";
    private readonly ISyritiaFdtContainer syritiaFdtContainer;
    private readonly IDtmTreeBuilder dtmTreeBuilder;
    private readonly IFdtMediator2 fdtMediator;
    private readonly IObjectStore objectStore;
    private ICommandProvider commandProvider;
    private IControllerConfigurationHandler controllerConfigurationHandler;
    private IControllerProConOSHandler controllerProConOSHandler;
    private IIoOffsetControlLauncher offsetControlLauncher;
    private IProjectNodeAdapterHelper projectNodeAdapterHelper;
    private IProjectNodesHandler projectNodesHandler;

    public PartialProjectIntoProjectImporter
      (IObjectStore objectStore, [NotNull] IFdtMediator2 fdtMediator, [NotNull] ISyritiaFdtContainer syritiaFdtContainer)
    {
      // The object store is used later to look up commands and to open every transaction in this
      // class.
      this.objectStore = objectStore;
      this.fdtMediator = fdtMediator ?? throw new ArgumentNullException(nameof(fdtMediator));
      this.syritiaFdtContainer = syritiaFdtContainer ?? throw new ArgumentNullException(nameof(syritiaFdtContainer));
      // The builder is used only when the bus structure node is not checked.
      dtmTreeBuilder = new DtmTreeBuilder();
    }

    public ICommandProvider CommandProvider
    {
      get { return commandProvider ?? (commandProvider = objectStore.GetService<ICommandProvider>()); }
      internal set { commandProvider = value; }
    }

    public ImportTarget ImportTarget
    {
      get { return ImportTarget.Project; }
    }

    public IActiveDevice ImportActiveDevice([NotNull] ProjectNodeAdapter projectNode, [NotNull] IDeviceController projectDeviceController)
    {
      if (projectNode == null)
      {
        throw new ArgumentNullException(nameof(projectNode));
      }

      if (projectDeviceController == null)
      {
        throw new ArgumentNullException(nameof(projectDeviceController));
      }

      var importedActiveDevice = projectNode.Tag as IActiveDevice;
      if (importedActiveDevice == null)
      {
        throw new ArgumentException(
          string.Format(CultureInfo.InvariantCulture, "Project node {0} is not containing an active device",
            projectNode.NodeName));
      }

      // add the VKR name of the selected system to the PC system (to identify  the system in IO Mapping)
      var workVisualElementPc = projectDeviceController.Options.FirstOrDefault(x =>
        x.Identifier.Equals("WorkVisual AddOnVKR",
          StringComparison.InvariantCultureIgnoreCase));

      // The same option is looked up, ignoring case, on the controller of the device being
      // imported, which supplies the name to copy.
      var workVisualElementLandalia = importedActiveDevice.Controller.Options.FirstOrDefault(x =>
        x.Identifier.Equals("WorkVisual AddOnVKR",
          StringComparison.InvariantCultureIgnoreCase));

      // The name is copied only when both controllers have the option; otherwise this step is
      // skipped without error.
      if (workVisualElementPc != null && workVisualElementLandalia != null)
      {
        using (var osTrans = new OsTrans(workVisualElementPc))
        {
          // On the first import the property is created; on later imports it is overwritten, so it
          // always holds the latest system's name.
          if (workVisualElementPc.ContainsProperty(LastSystemNamePropertyName))
          {
            workVisualElementPc.SetProperty(LastSystemNamePropertyName, workVisualElementLandalia.Name);
          }
          else
          {
            workVisualElementPc.CreateProperty(LastSystemNamePropertyName, workVisualElementLandalia.Name);
          }

          // EndUpdate is reached only if neither property call threw.
          osTrans.EndUpdate();
        }
      }

      var addPhysicalObjectToCellCommand = CommandProvider.GetCommand<IAddPhysicalObjectToCellCommand>();
      // The command's PhysicalObject, not the input, is the object actually placed in the cell, so
      // the local reference is replaced by it.
      addPhysicalObjectToCellCommand.Execute(importedActiveDevice);

      importedActiveDevice = addPhysicalObjectToCellCommand.PhysicalObject as IActiveDevice;
      // A cell object that is not an IActiveDevice is never added to the controller, and the
      // caller receives null.
      if (importedActiveDevice == null)
      {
        // not supported
        return null;
      }

      var addActiveDeviceToControllerCommand = CommandProvider.GetCommand<IAddActiveDeviceToControllerCommand>();
      addActiveDeviceToControllerCommand.Execute(projectDeviceController, importedActiveDevice);
      // The return value is the device the controller command reports, which may differ from the
      // cell object.
      importedActiveDevice = addActiveDeviceToControllerCommand.ActiveDevice;
      return importedActiveDevice;
    }

    /// <summary>
    /// addedDevice is not used; the tree comes only from the node and the partial project
    /// controller.
    /// </summary>
    public bool ImportBusStructure([NotNull] ProjectNodeAdapter projectNode, IDeviceController projectDeviceController,
      IDeviceController partialProjectDeviceController, IActiveDevice addedDevice, bool importProConOS)
    {
      if (projectNode == null)
      {
        throw new ArgumentNullException(nameof(projectNode));
      }

      IDtmTreeNode newDtmRootNode;

      // tree of new dtms (nodes in partial project to be imported)
      if (ProjectNodeAdapterHelper.IsBusStructureNodeChecked(projectNode))
      {
        newDtmRootNode = ProjectNodeAdapterHelper.BuildDtmTree(projectNode);
      }
      else
      {
        // all dtms in partial project shall be imported (if not already contained in solution)
        var additionalDtmWorkVisualTags = ProjectNodeAdapterHelper.GetDtmSystemTagsOfNotSelectedNodes(projectNode);

        // the node for profinet device stack is needed to check topology
        var profinetDeviceStackNode = ProjectNodeAdapterHelper.FindProfinetDeviceStackNode(projectNode);
        newDtmRootNode =
          dtmTreeBuilder.CreateDtmTree(partialProjectDeviceController, fdtMediator, syritiaFdtContainer,
            additionalDtmWorkVisualTags, profinetDeviceStackNode);
      }

      // Returns whatever ControllerConfigurationHandler.Merge reports.
      return Merge(projectDeviceController, partialProjectDeviceController, newDtmRootNode, importProConOS);
    }

    public bool ImportBusStructure([NotNull] ProjectNodeAdapter projectNode, IDeviceController projectDeviceController,
      IDeviceController partialProjectDeviceController, IActiveDevice addedDevice)
    {
      if (projectNode == null)
      {
        throw new ArgumentNullException(nameof(projectNode));
      }

      // The four-argument form never imports ProConOS.
      return ImportBusStructure(projectNode, projectDeviceController, partialProjectDeviceController, addedDevice, false);
    }

    public void ImportProConOS(IDeviceController projectDeviceController, IDeviceController partialProjectDeviceController,
      IObjectStore partialProjectObjectStore)
    {
      // Both object stores are passed, and the transaction is opened on the project's store.
      // EndUpdate is reached only if Merge does not throw.
      using (var osTrans = new OsTrans(objectStore, "ImportingProConOS"))
      {
        ControllerProConOSHandler.Merge(partialProjectDeviceController, partialProjectObjectStore, projectDeviceController,
          objectStore);
        osTrans.EndUpdate();
      }
    }

    public IEnumerable<ProjectNodeAdapter> GetProjectNodes(IDeviceController partialProjectController)
    {
      // Unlike the catalog import, building the node list here needs the FDT mediator and
      // container.
      return ProjectNodesHandler.GetProjectImportProjectNodes(partialProjectController, fdtMediator, syritiaFdtContainer);
    }

    public IProjectNodesHandler ProjectNodesHandler
    {
      get { return projectNodesHandler ?? (projectNodesHandler = new ProjectNodesHandler()); }
      internal set { projectNodesHandler = value; }
    }

    public ImportExportPrecondition GetPrecondition()
    {
      return ImportExportPrecondition.ControllerImportIntoProject;
    }

    public IProjectNodeAdapterHelper ProjectNodeAdapterHelper
    {
      get { return projectNodeAdapterHelper ?? (projectNodeAdapterHelper = new ProjectNodeAdapterHelper()); }
      internal set { projectNodeAdapterHelper = value; }
    }

    internal IControllerConfigurationHandler ControllerConfigurationHandler
    {
      get
      {
        return controllerConfigurationHandler ?? (controllerConfigurationHandler =
                 new ControllerConfigurationHandler(fdtMediator, syritiaFdtContainer, OffsetControlLauncher));
      }
      set { controllerConfigurationHandler = value; }
    }

    internal IControllerProConOSHandler ControllerProConOSHandler
    {
      get
      {
        // Has no setter, so the default handler is always used once created.
        return controllerProConOSHandler ??
               (controllerProConOSHandler = new ControllerProConOSHandler());
      }
    }

    public IIoOffsetControlLauncher OffsetControlLauncher
    {
      get { return offsetControlLauncher ?? (offsetControlLauncher = new OffsetControlLauncher()); }
      // Replacing the launcher after ControllerConfigurationHandler has been created does not
      // change that handler.
      set { offsetControlLauncher = value; }
    }

    private bool Merge(IDeviceController selectedDeviceController, IDeviceController partialProjectController,
      IDtmTreeNode newDtmRootNode, bool importProConOS)
    {
      // The whole configuration merge runs in one transaction named "ImportingConfiguration".
      // EndUpdate is called only when Merge returns normally, and the result is passed back after
      // that.
      using (var osTrans = new OsTrans(objectStore, "ImportingConfiguration"))
      {
        var result = ControllerConfigurationHandler.Merge(newDtmRootNode, partialProjectController, selectedDeviceController,
          objectStore, importProConOS);
        osTrans.EndUpdate();
        return result;
      }
    }
  }
}
