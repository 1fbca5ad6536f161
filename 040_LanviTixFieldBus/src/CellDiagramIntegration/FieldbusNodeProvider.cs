/*
 * Builds the fieldbus branch of the cell diagram: a controller node gets one FieldbusRootNode, the
 * root gets one FieldbusNode per DTM proxy at the top of an FDT project, and each FieldbusNode
 * gets nodes for its proxy's DTM children. For the active controller the project comes from the
 * shared FDT container. For any other controller the configuration is extracted into a temp folder
 * and loaded into a new container, and those folders are deleted when the application layout
 * closes. TopologyChanged events from the shared container are forwarded as StructureChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Caliburn.Micro;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Device;
using TelveVo.Create3D;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.FieldBus.CellDiagramIntegration.Interfaces;
using LanviTix.FieldBus.CellDiagramIntegration.Util;

namespace LanviTix.FieldBus.CellDiagramIntegration
{
  [Export(typeof(IStructureProvider))]
  public class FieldbusNodeProvider : IFieldbusNodeProvider
  {
    /// <summary>
    /// Both fields are filled lazily from the Caliburn.Micro IoC container on first use by the
    /// properties below.
    /// </summary>
    private IApplication application;
    private ISyritiaComponentFramework componentFramework;

    /// <summary>
    /// Temp folders of extracted projects, kept until ApplicationOnLayoutClosed deletes them and
    /// clears the list.
    /// </summary>
    private readonly IList<ProjectFolder> createdTempDirs = new List<ProjectFolder>();

    /// <summary>
    /// Constructor
    /// </summary>
    public FieldbusNodeProvider()
    {
      // The constructor already resolves the application and the component framework through IoC,
      // so both must be registered before this provider is created.
      Application.LayoutClosed += ApplicationOnLayoutClosed;
      SubscribeFdtContainer();
    }

    /// <summary>
    ///   Gets application.
    /// </summary>
    private IApplication Application => application ?? (application = IoC.Get<IApplication>(null));

    /// <summary>
    ///   Gets componentFramework.
    /// </summary>
    private ISyritiaComponentFramework ComponentFramework =>
      componentFramework ?? (componentFramework = IoC.Get<ISyritiaComponentFramework>(null));

    /// <summary>
    ///   Gets fdtContainer.
    /// </summary>
    private ISyritiaFdtContainer FdtContainer =>
      ComponentFramework.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer;

    #region IStructureProvider Members

    public event EventHandler StructureChanged;

    public IEnumerable<INode> GetChildNodes(INode parentNode)
    {
      if (parentNode is IControllerNode controllerNode)
        return new[] {new FieldbusRootNode(controllerNode.DeviceController, this)};

      if (parentNode is IFieldbusRootNode fieldbusRootNode)
        return CreateFieldbusNodes(fieldbusRootNode);

      if (parentNode is IFieldbusNode fieldbusNode)
        return CreateFieldbusNodes(fieldbusNode.DtmProxy, ComponentFramework);

      // Nodes of any other kind have no fieldbus children.
      return new List<INode>();
    }

    #endregion

    /// <summary>
    /// IDisposable implementation.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    public void SubscribeAndCallFdtContainerChanged()
    {
      SubscribeFdtContainer();
      // Passing null arguments makes the handler's ProjectNode check fail, so this call raises no
      // StructureChanged event by itself.
      SyritiaFdtContainerOnTopologyChanged(this, null);
    }

    public void UnSubscribeFdtContainer()
    {
      FdtContainer.TopologyChanged -= SyritiaFdtContainerOnTopologyChanged;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
        Application.LayoutClosed -= ApplicationOnLayoutClosed;
    }

    private static IEnumerable<INode> CreateFieldbusNodes(IDtmProxy parent,
      ISyritiaComponentFramework componentFramework)
    {
      foreach (var child in parent.DtmChildren)
        yield return new FieldbusNode(child, componentFramework);
    }

    private void SyritiaFdtContainerOnTopologyChanged(object sender, TopologyChangedEventArgs e)
    {
      // Only events that name a project node are forwarded, and the event args go out unchanged to
      // StructureChanged subscribers.
      if (e?.ProjectNode != null)
        StructureChanged?.Invoke(this, e);
    }

    private void ApplicationOnLayoutClosed(object sender, LayoutClosedEventArgs e)
    {
      foreach (var createdTempDir in createdTempDirs)
      {
        if (!createdTempDir.Directory.Exists)
          continue;

        // Deletion errors, for example a file still in use, are swallowed so the remaining folders
        // are still tried.
        try
        {
          createdTempDir.Directory.Delete(true);
        }
        catch (Exception)
        {
          // ignored
        }
      }

      createdTempDirs.Clear();
    }

    private IEnumerable<INode> CreateFieldbusNodes(ISyritiaFdtContainer syritiaFdtContainer)
    {
      var result = new List<INode>();
      if (syritiaFdtContainer?.Project == null)
        return result;

      // Only top-level project children that are DTM proxies become nodes; deeper proxies appear
      // through GetChildNodes of their parent FieldbusNode.
      foreach (var child in syritiaFdtContainer.Project.Children)
        if (child is IDtmProxy dtmProxy)
          result.Add(new FieldbusNode(dtmProxy, ComponentFramework));

      return result;
    }

    private IEnumerable<INode> CreateFieldbusNodes(IFieldbusRootNode fieldbusRootNode)
    {
      if (fieldbusRootNode.DeviceController == null)
        return Array.Empty<INode>();

      if (fieldbusRootNode.DeviceController.IsActive())
        return CreateFieldbusNodes(FdtContainer);

      // The Fieldbus components are active only on the controller that currently has the focus. 
      // This controller is stored in the context: "BelneVel.ActiveDeviceController". 
      // Other controllers has to extract their Fieldbus configurations and open this files with additional FdtContainers.
      var projectFolder =
          ProjectHandler.ExtractProject(fieldbusRootNode.DeviceController, true);
      // ExtractProject returns null when the needed project files are missing, and then the root
      // shows no children.
      if (projectFolder != null)
      {
        var mediator = fieldbusRootNode.DeviceController.GetService<IFdtMediator2>();
        var atom = fieldbusRootNode.DeviceController.GetService<IStorageHandler>();
        // Each call for an inactive controller creates a new FDT container and extracts a new temp
        // folder.
        var container = mediator.CreateFdtContainer(UserLevel.Engineer, ComponentFramework as System.ComponentModel.ISite);
        var project = atom.LoadProject(projectFolder.FdtProject) as IProject;
        container.LoadProject(project);

        createdTempDirs.Add(projectFolder);
        return CreateFieldbusNodes(container);
      }

      return Array.Empty<INode>();
    }

    private void SubscribeFdtContainer()
    {
      FdtContainer.TopologyChanged += SyritiaFdtContainerOnTopologyChanged;
    }
  }
}
