/*
 * Builds tree nodes for catalog editor objects and handles copy, move and double-click for them.
 * CreateNodeObject maps each object to a node class by testing types in a fixed order. Site-based
 * nodes get the provider's Site, and item nodes get the lazily fetched drag-and-drop helper.
 * Services for drag-and-drop, the UI framework and the component framework are looked up on first
 * use and cached once found. A double-click is forwarded to the owning provider, or else published
 * in a named UI context and then passed to the node.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Syritia.Archive;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;

using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CoreUtil.Logging;

using IDataObject = System.Windows.Forms.IDataObject;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  public class CatalogEditorTreeStructureProvider : NodeObjectStructureProvider
  {
    #region private members

    [SuppressMessage("Microsoft.Design", "CA1805: DoNotInitializeUnnecessarily", Justification = "Used as a constant. Declared here for better readability.")]
    private const string DoubleClickedObjectContextName = "BelneVel.DoubleClickedObject";

    /// <summary>
    /// Cached service lookups; while a service is unavailable the field stays null and is looked up
    /// again on the next read.
    /// </summary>
    private IContext doubleClickedObjectContext;
    private IDragNDropHelper dragDropHelper;
    private IUIFramework2 uiFramework;
    private Syritia.Components.ISyritiaComponentFramework componentFramework;

    #endregion

    #region public members

    #region properties

    public IDragNDropHelper DragNDropHelper
    {
      get
      {
        if (dragDropHelper == null)
        {
          // A null from GetService is not cached, so the lookup repeats; item nodes built with a
          // null helper throw ArgumentNullException in their constructor.
          dragDropHelper = (IDragNDropHelper)GetService(typeof(IDragNDropHelper));
        }

        return dragDropHelper;
      }
    }

    #endregion properties

    #endregion public members

    #region internal members

    #region properties

    internal IContext DoubleClickedObjectContext
    {
      get
      {
        // Needs the UI framework; without it the property stays null and the double-click is not
        // published.
        if (doubleClickedObjectContext == null && UIFramework != null)
        {
          doubleClickedObjectContext = UIFramework.GetContext(DoubleClickedObjectContextName);
        }
        return doubleClickedObjectContext;
      }
    }

    internal IUIFramework2 UIFramework
    {
      get
      {
        // The 'as' cast makes a service of the wrong type count as missing.
        return uiFramework ?? (uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2);
      }
    }

    internal Syritia.Components.ISyritiaComponentFramework ComponentFramework
    {
      get
      {
        return componentFramework ?? (componentFramework = GetService(typeof(Syritia.Components.ISyritiaComponentFramework)) as Syritia.Components.ISyritiaComponentFramework);
      }
    }

    #endregion properties

    #endregion internal members

    #region public methods

    #region overrides

    public override bool CanCopy(IDataObject dataObject, NodeObject target, InsertMode mode)
    {
      if (dataObject == null || target == null)
      {
        return false;
      }

      // Only plain insertion onto a target is supported; other insert modes refuse the copy.
      if (mode != InsertMode.Insert)
      {
        return false;
      }

      // The index -1 is passed since no position is given; the target decides from the data alone.
      return target.CanAdd(dataObject, -1);
    }

    public override bool CanMove(IDataObject dataObject, NodeObject target, InsertMode mode)
    {
      if (dataObject == null || target == null)
      {
        return false;
      }

      if (mode != InsertMode.Insert)
      {
        return false;
      }

      // Nodes derived from AbstractTreeItemNode always answer false here, so moves onto them are
      // refused.
      return target.CanMove(dataObject, -1);
    }

    public override string GetDisplayName(NodeObject nodeObj)
    {
      if (nodeObj != null)
      {
        return nodeObj.DisplayName;
      }

      return string.Empty;
    }

    public override string GetEditableDisplayName(NodeObject nodeObj)
    {
      return nodeObj.EditableDisplayName;
    }

    public override object GetObject(NodeObject nodeObj)
    {
      if (nodeObj == null)
      {
        return null;
      }

      return nodeObj.Object;
    }

    public override void OnDoubleClick(NodeObject nodeObj)
    {
      // A node owned by another provider is handed to that provider, and nothing else here runs.
      if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
      {
        nodeObj.Provider.OnDoubleClick(nodeObj);
        return;
      }

      base.OnDoubleClick(nodeObj);

      if (DoubleClickedObjectContext != null)
      {
        try
        {
          // Clearing before assigning makes the context value pass through null on every
          // double-click, even when the same node is clicked twice.
          DoubleClickedObjectContext.Value = null;
          if (nodeObj != null)
          {
            DoubleClickedObjectContext.Value = nodeObj;
          }
        }
        catch (Exception e)
        {
          // A failure while setting the context is logged, and the node's own double-click handler
          // still runs.
          DebugLogger.WriteError(e);
        }
      }

      var node = nodeObj as TreeNodeBase;
      if (node != null)
      {
        // Lets TreeNodeBase subclasses react; the base implementation does nothing.
        node.OnDoubleClick();
      }
    }

    protected override NodeObject CreateNodeObject(object obj)
    {
      // The first matching test decides the node class, so an object implementing several of these
      // interfaces gets the earliest one; reordering the tests changes which node appears.
      var catalog = obj as IDomainCatalog;
      if (catalog != null)
      {
        return new CatalogNode(this, Site, catalog);
      }

      var catalogFolder = obj as IDomainCatalogFolder;
      if (catalogFolder != null)
      {
        return new FolderNode(this, Site, catalogFolder);
      }

      var kinematicMachine = obj as IKinematicMachine;
      if (kinematicMachine != null)
      {
        return new KinematicMachineNode(this, Site, kinematicMachine);
      }

      var optionDescription = obj as IOptionDescription;
      if (optionDescription != null)
      {
        return new OptionDescriptionNode(this, Site, optionDescription);
      }

      var signalGroupList = obj as IDomainObjectList<ISignalsGroup>;
      if (signalGroupList != null)
      {
        return new SignalsGroupListNode(this, Site, signalGroupList);
      }

      var signalGroup = obj as ISignalsGroup;
      if (signalGroup != null)
      {
        return new SignalsGroupNode(this, Site, signalGroup);
      }

      var signalDeclaration = obj as ISignalDeclaration;
      if (signalDeclaration != null)
      {
        return new SignalDeclarationNode(this, Site, signalDeclaration);
      }

      var blobFileList = obj as IDomainObjectList<IBlobFile>;
      if (blobFileList != null)
      {
        return new BlobFilesNode(this, Site, blobFileList);
      }

      var blobFile = obj as IBlobFile;
      if (blobFile != null)
      {
        return new BlobFileNode(this, Site, blobFile);
      }

      var kinematicNodeGroup = obj as IKinematicNodeGroup;
      if (kinematicNodeGroup != null)
      {
        // The group's KinematicNodes are passed along as the node's children.
        return new KinematicNodeGroupNode(this, Site, kinematicNodeGroup, kinematicNodeGroup.KinematicNodes);
      }

      // From here on, many nodes take DragNDropHelper instead of Site.
      if (obj is IDeviceController)
      {
        return new DeviceControllerNode(this, DragNDropHelper, obj as IDeviceController);
      }
      if (obj is IActiveDevice)
      {
        return new ActiveDeviceNode(this, DragNDropHelper, obj as IActiveDevice);
      }
      if (obj is IKinematicNode)
      {
        return new KinematicNodeNode(this, Site, obj as IKinematicNode);
      }
      if (obj is IPhysicalObject)
      {
        return new PhysicalObjectNode(this, DragNDropHelper, obj as IPhysicalObject);
      }
      // Typed lists are tested by their element type, so a list of frames becomes a BasesNode,
      // while a single frame, tested further down, becomes a BaseNode.
      var allkdbbases = obj as IDomainObjectList<IGeometricFrame>;
      if (allkdbbases != null)
      {
        return new BasesNode(this, DragNDropHelper, allkdbbases);
      }
      if (obj is IDomainObjectList<IGeometricTcp>)
      {
        return new TcpsNode(this, DragNDropHelper, obj as IDomainObjectList<IGeometricTcp>);
      }
      if (obj is IDomainObjectList<IDeviceInterface>)
      {
        return new DeviceInterfacesNode(this, DragNDropHelper, obj as IDomainObjectList<IDeviceInterface>);
      }
      if (obj is IDomainObjectList<IParameterDescription>)
      {
        return new ParameterDescriptionsNode(this, DragNDropHelper, obj as IDomainObjectList<IParameterDescription>);
      }
      if (obj is IDomainObjectList<IKinematicNode>)
      {
        return new KinematicStructureNode(this, DragNDropHelper, obj as IDomainObjectList<IKinematicNode>);
      }

      if (obj is IGeometricFrame)
      {
        return new BaseNode(this, DragNDropHelper, obj as IGeometricFrame);
      }
      if (obj is IGeometricTcp)
      {
        return new TcpNode(this, DragNDropHelper, obj as IGeometricTcp);
      }
      if (obj is IDeviceInterface)
      {
        // An interface for which the domain object manager returns a subject is shown as a
        // reference node; one without a subject gets the plain interface node.
        if (this.ObjectStore.DomainObjectManager.GetSubject(obj as IDomainObject) == null)
        {
          return new DeviceInterfaceNode(this, DragNDropHelper, obj as IDeviceInterface);
        }
        else
        {
          return new DeviceInterfaceRefNode(this, DragNDropHelper, obj as IDeviceInterface);
        }
      }
      if (obj is IParameterDescription)
      {
        return new ParameterDescriptionNode(this, DragNDropHelper, obj as IParameterDescription);
      }
      if (obj is ICommandSubroutineDescription)
      {
        return new CommandSubroutineDescriptionNode(this, DragNDropHelper, obj as ICommandSubroutineDescription);
      }

      var drive = obj as IDrive;
      if (drive != null)
      {
        // The drive's SlaveDrives are handed to the node.
        return new DriveNode(this, Site, drive, drive.SlaveDrives);
      }

      var component = obj as IControllerComponent;
      if (component != null)
      {
        return new ControllerComponentNode(this, Site, component);
      }

      if (obj is IMotor)
      {
        return new MotorNode(this, DragNDropHelper, obj as IMotor);
      }
      if (obj is IServo)
      {
        return new ServoNode(this, DragNDropHelper, obj as IServo);
      }
      // Description wrappers come from ArchiveFolderNode's child list and carry the parent folder
      // into the new node.
      if (obj is ArchiveFolderDescription)
      {
        var folder = obj as ArchiveFolderDescription;
        return new ArchiveFolderNode(this, folder.ArchiveFolder, folder.Parent);
      }
      if (obj is ArchiveFileDescription)
      {
        var file = obj as ArchiveFileDescription;
        return new ArchiveFileNode(this, file.ArchiveFile, file.Parent);
      }
      // Objects of any other type get no node.
      return null;
    }

    #endregion overrides

    #endregion public methods
  }
}
