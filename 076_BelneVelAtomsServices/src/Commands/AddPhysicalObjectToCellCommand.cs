using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// A command which adds a physical object to the specified cell.
  /// </summary>
  public class AddPhysicalObjectToCellCommand : CommandBase, IAddPhysicalObjectToCellCommand
  {
    #region Fields

    /// <summary>
    /// the parent cell the physical element should be added to; if this is <code>null</code>
    /// the physical object will be created but not added to any cell!
    /// </summary>
    private readonly ICell parentCell;

    /// <summary>
    /// the physical object which has been added to the physical objects list of the cell if one has been created
    /// </summary>
    private IPhysicalObject addedPhysicalObject;

    /// <summary>
    /// the physical object which has been created if one has been created
    /// </summary>
    private IPhysicalObject copiedPhysicalObject;

    /// <summary>
    /// the display name of the copied physical object
    /// </summary>
    private string displayName;

    /// <summary>
    /// Offset given to the object's first geometric state on execution; the
    /// Execute(IPhysicalObject) overload fills it from the original's first state, or Frame.Zero if
    /// it has none.
    /// </summary>
    private Frame origin;

    /// <summary>
    /// the original physical object in the catalog which will be copied and added to the cell if one is specified
    /// </summary>
    private IPhysicalObject originalObject;

    /// <summary>
    /// the reference to the frame that is the parent of the frame of the new physical object
    /// </summary>
    private IFrameReference parentFrameReference;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AddPhysicalObjectToCellCommand"/> class with a given physical object
    /// and a reference to the parent frame.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="originalObject">The physical object.</param>
    /// <param name="parentFrameReference">The reference to the parent frame.</param>
    /// <param name="origin">Initial frame offset.</param>
    /// <param name="parentCell">the parent cell reference</param>
    public AddPhysicalObjectToCellCommand([NotNull]IObjectStore objectStore,
                                          [CanBeNull]IPhysicalObject originalObject,
                                          [CanBeNull]IFrameReference parentFrameReference,
                                          [CanBeNull]Frame origin,
                                          [CanBeNull]ICell parentCell)
      : base(objectStore)
    {
      this.originalObject = originalObject;
      this.parentFrameReference = parentFrameReference;
      this.origin = origin;
      this.parentCell = parentCell;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AddPhysicalObjectToCellCommand"/> class with a given physical object.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="parentCell">the parent cell reference</param>
    public AddPhysicalObjectToCellCommand([NotNull]IObjectStore objectStore, [CanBeNull] ICell parentCell)
      : base(objectStore)
    {
      this.parentCell = parentCell;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AddPhysicalObjectToCellCommand"/> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    public AddPhysicalObjectToCellCommand([NotNull]IObjectStore objectStore)
      : base(objectStore)
    {
      // get the default parent cell
      this.parentCell = objectStore.Solution.WorkingProject.GetFirstChild<ICell>();
    }

    #endregion

    #region Properties

    /// <summary>
    /// gets or sets the display name of the new physical object
    /// </summary>
    public string DisplayName
    {
      // An explicit name wins; otherwise the name is made unique against the cell's existing
      // objects, so before execution it is based on the standard text and after copying on the
      // copy's own name.
      get
      {
        if (this.displayName != null)
        {
          return this.displayName;
        }
        else if (this.parentCell != null)
        {
          return this.parentCell.PhysicalObjects.Select(p => p.DisplayName).GetUniqueName(
            this.copiedPhysicalObject != null ? this.copiedPhysicalObject.DisplayName : Resources.TxtPhysicalObjectStandard, true, true, false);
        }
        else
        {
          return this.copiedPhysicalObject != null ? this.copiedPhysicalObject.DisplayName : Resources.TxtPhysicalObjectStandard;
        }
      }

      set
      {
        this.displayName = value;
      }
    }

    /// <summary>
    /// gets or sets the physical object which has been added
    /// </summary>
    /// <value>The physical object which has been added or null if no object has been added (e.g. if command has
    /// not yet been executed).</value>
    public IPhysicalObject PhysicalObject
    {
      get
      {
        return this.addedPhysicalObject;
      }
    }

    /// <summary>
    ///   Gets the name of the command.
    /// </summary>
    /// <value> The command name. </value>
    public override string CommandName
    {
      get
      {
        return "AddPhysicalObjectToCellCommand";
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// executes the command with the specified original physical object and a parent frame as geometric state
    /// </summary>
    /// <param name="physicalObject">the original physical object to copy from if created</param>
    public void Execute(IPhysicalObject physicalObject)
    {
      // Passing null as parent frame attaches the copy to the root frame, which IsValidParentFrame
      // always accepts.
      this.Execute(physicalObject, null, physicalObject.GeometricStates.FirstOrDefault()?.Offset ?? Frame.Zero);
    }

    /// <summary>
    /// Creates a physical object based on the default type. After this, the command tries to get it from the catalog. If the object
    /// could not be found, a default domain object is used.
    /// </summary>
    /// <param name="displayName">The display name.</param>
    /// <returns>The created physical object.</returns>
    public IPhysicalObject Execute(string displayName)
    {
      // A fresh default object stands in for a catalog object here, so DoExecute still copies it
      // like any other original.
      this.originalObject = this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IPhysicalObject)) as IPhysicalObject;
      this.originalObject.SetDefaultName(displayName);
      // Set explicitly so the uniqueness rule in DisplayName is bypassed and the caller's name is
      // used as given.
      this.DisplayName = displayName;
      this.Execute();

      return this.PhysicalObject;
    }

    /// <summary>
    /// executes the command with the specified original physical object and a parent frame reference
    /// </summary>
    /// <param name="physicalObject">the original physical object to copy from if created</param>
    /// <param name="parentFrameRef">the parent frame reference to attach the new physical object to</param>
    /// <param name="originFrame">the origin frame of the new physical object</param>
    public void Execute(IPhysicalObject physicalObject, IFrameReference parentFrameRef, Frame originFrame)
    {
      this.originalObject = physicalObject;
      this.parentFrameReference = parentFrameRef;
      this.origin = originFrame;
      this.Execute();
    }

    /// <summary>
    /// Ensures a frame reference to the frame provided.
    /// </summary>
    /// <param name="geometricState">State of the geometric.</param>
    /// <param name="geometricFrame">The geometric frame.</param>
    public static void EnsureFrameReference(IGeometricState geometricState, IGeometricFrame geometricFrame)
    {
      AddPhysicalObjectToCellCommand.EnsureFrameReference(geometricState, geometricFrame, null);
    }

    /// <summary>
    /// Ensures a frame reference to the frame provided.
    /// </summary>
    /// <param name="geometricState">State of the geometric.</param>
    /// <param name="geometricFrame">The geometric frame.</param>
    /// <param name="referenceName">Name for the newly created reference. Existing references are left untouched.</param>
    public static void EnsureFrameReference(IGeometricState geometricState, IGeometricFrame geometricFrame, string referenceName)
    {
      if (geometricState == null)
      {
        throw new ArgumentNullException("geometricState");
      }

      if (geometricFrame == null)
      {
        throw new ArgumentNullException("geometricFrame");
      }

      // Matching is by frame identity, so calling this twice for the same frame adds only one
      // reference and never renames an existing one.
      foreach (IFrameReference frameReference in geometricState.FrameReferences)
      {
        if (frameReference.GeometricFrame == geometricFrame)
        {
          return;
        }
      }

      IFrameReference newReference = geometricState.FrameReferences.AddNew();
      newReference.GeometricFrame = geometricFrame;
      if (!string.IsNullOrEmpty(referenceName))
      {
        newReference.SetDefaultName(referenceName);
      }
    }

    /// <summary>
    /// Ensures a TCP reference to the TCP provided.
    /// </summary>
    /// <param name="geometricState">State of the geometric.</param>
    /// <param name="tcp">The tcp to create the reference for.</param>
    /// <returns>Returns the created (or existing) reference.</returns>
    public static ITcpReference EnsureTcpReference(IGeometricState geometricState, IGeometricTcp tcp)
    {
      ITcpReference reference;
      AddPhysicalObjectToCellCommand.EnsureTcpReference(geometricState, tcp, out reference);
      return reference;
    }

    /// <summary>
    /// Ensures a TCP reference to the TCP provided.
    /// </summary>
    /// <param name="geometricState">State of the geometric.</param>
    /// <param name="tcp">The tcp to create the reference for.</param>
    /// <param name="referenceName">Name for the newly created reference. For existing references, the default name is only changed, if it is empty!</param>
    /// <returns>Returns the created (or existing) reference.</returns>
    public static ITcpReference EnsureTcpReference(IGeometricState geometricState, IGeometricTcp tcp, string referenceName)
    {
      ITcpReference reference;
      AddPhysicalObjectToCellCommand.EnsureTcpReference(geometricState, tcp, referenceName, out reference);
      return reference;
    }

    /// <summary>
    /// Ensures a TCP reference to the TCP provided.
    /// </summary>
    /// <param name="geometricState">State of the geometric.</param>
    /// <param name="tcp">The tcp.</param>
    /// <param name="createdReference">Output for the created (or existing) reference.</param>
    /// <returns>Returns true, if a new reference has been created, otherwise false.</returns>
    public static bool EnsureTcpReference(IGeometricState geometricState, IGeometricTcp tcp, out ITcpReference createdReference)
    {
      return AddPhysicalObjectToCellCommand.EnsureTcpReference(geometricState, tcp, null, out createdReference);
    }

    /// <summary>
    /// Ensures a TCP reference to the TCP provided.
    /// </summary>
    /// <param name="geometricState">State of the geometric.</param>
    /// <param name="tcp">The tcp.</param>
    /// <param name="referenceName">Name for the newly created reference. For existing references, the default name is only changed, if it is empty!</param>
    /// <param name="createdReference">Output for the created (or existing) reference.</param>
    /// <returns>Returns true, if a new reference has been created, otherwise false.</returns>
    public static bool EnsureTcpReference(IGeometricState geometricState, IGeometricTcp tcp, string referenceName, out ITcpReference createdReference)
    {
      if (geometricState == null)
      {
        throw new ArgumentNullException("geometricState");
      }

      if (tcp == null)
      {
        throw new ArgumentNullException("tcp");
      }

      // With no requested name the TCP's own default name is used, so a reference always receives
      // a non-empty name.
      if (string.IsNullOrEmpty(referenceName))
      {
        referenceName = tcp.DefaultName();
      }

      ITcpReference existingReference = geometricState.TcpReferences.FirstOrDefault(tcpRef => tcpRef.Tcp == tcp);
      if (existingReference != null)
      {
        //if only a temp name is used until now, set the requested name; if not leave it untouched!
        if (existingReference.DefaultName().StartsWith(existingReference.CompositionName(), StringComparison.InvariantCultureIgnoreCase))
        {
          existingReference.SetDefaultName(referenceName);
        }

        createdReference = existingReference;
        return false;
      }

      // Created through the geometric state's object store and then added to its list; the return
      // value tells callers whether anything was created.
      ITcpReference newReference = geometricState.GetService<IObjectStore>().CreateDomainObject<ITcpReference>(tcp.DefaultName());
      newReference.SetDefaultName(referenceName);
      newReference.Tcp = tcp;
      geometricState.TcpReferences.Add(newReference);
      createdReference = newReference;
      return true;
    }

    /// <summary>
    /// Determines whether the specified frame reference is a valid parent frame for the object.
    /// </summary>
    /// <param name="frameReference">The candidate frame reference.</param>
    /// <param name="physicalObject">The new physical object.</param>
    /// <returns>
    ///   <c>true</c> if the frame reference is a valid parent for a new physical object; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsValidParentFrame(IFrameReference frameReference, IPhysicalObject physicalObject)
    {
      if (physicalObject == null)
      {
        throw new ArgumentNullException("physicalObject", "You must provide a valid IPhysicalObject");
      }

      if (frameReference == null)
      {
        // frame reference null will attach physical object to root frame
        return true;
      }

      var docPhysicalObject = physicalObject as IObject;
      // If the candidate frame already lies inside the object's own hierarchy, attaching there
      // would make the object its own ancestor.
      if (docPhysicalObject.IsDescendant((IObject)frameReference))
      {
        // avoid creation of hierarchy loops
        return false;
      }

      // An active device may not end up under a kinematic node whose frames are already used by
      // another kinematic element, so only the nearest kinematic ancestor is checked and the walk
      // stops there.
      if (physicalObject is IActiveDevice)
      {
        // this is an active device: search the parent frames for a kinematic node
        IFrameReference parentFrame = frameReference;
        while (parentFrame != null)
        {
          var geometricState = (IFrameTcpBaseReference)parentFrame;
          if (geometricState.PhysicalObject is IKinematicNode)
          {
            foreach (var reference in geometricState.GeometricState.FrameReferences)
            {
              // do not allow to attach a kinematic device to another kinematic element
              foreach (var customer in reference.GetCustomers(typeof(IGeometricState)))
              {
                if (((IGeometricState)customer).PhysicalObject is IKinematicNode)
                {
                  return false;
                }
              }
            }

            break;
          }

          if (geometricState.GeometricState == null)
          {
            break;
          }

          parentFrame = geometricState.GeometricState.ParentFrame;
        }
      }

      // Walks up the whole parent chain, so a loop is found even when the candidate frame is only
      // indirectly inside the object; the walk ends at a frame without geometric state or at the
      // root.
      while (frameReference != null)
      {
        if (docPhysicalObject.IsDescendant((IObject)frameReference))
        {
          // avoid creation of hierarchy loops
          return false;
        }

        var baseReference = (IFrameTcpBaseReference)frameReference;
        if (baseReference.GeometricState == null)
        {
          break;
        }

        // search in all geometry parents
        frameReference = baseReference.GeometricState.ParentFrame;
      }

      // positive result
      return true;
    }

    /// <summary>
    /// Generates unique coupling group ids for all kinematic nodes that have coupling group id set to <code>&lt;generate&gt;</code>
    /// </summary>
    /// <param name="kinematicNodes">all kinematic nodes that shall be checked for "&lt;generate&gt;" strings to be replaced by generated guids</param>
    /// <exception cref="System.ArgumentNullException"><paramref name="kinematicNodes"/> is <code>null</code>.</exception>
    internal static void GenerateCouplingGroupId([NotNull] IEnumerable<IKinematicNode> kinematicNodes)
    {
      if (kinematicNodes == null)
      {
        throw new ArgumentNullException("kinematicNodes");
      }

      foreach (var kinematicNode in kinematicNodes)
      {
        // Only nodes with properties and exactly the "<generate>" marker (case-insensitive) get a
        // new GUID; other ids, including null, are kept, so ids shared on purpose stay shared.
        if (kinematicNode.PropertiesRoot != null && kinematicNode.CouplingGroupId != null &&
            kinematicNode.CouplingGroupId.Equals("<generate>", StringComparison.InvariantCultureIgnoreCase))
        {
          kinematicNode.CouplingGroupId = Guid.NewGuid().ToString();
        }
      }
    }
    #endregion

    #region Methods Protected

    /// <summary>
    /// executes the command; will be called once in context of framework's 'Do()'
    /// </summary>
    protected override void DoExecute()
    {
      if (this.originalObject == null)
      {
        throw new InvalidOperationException("The provided object cannot be null.");
      }

      // Read from the original before copying, because the owner option is found through the
      // original's parent catalog.
      string owner = GetPhysicalObjectsOwnerOptionName(this.originalObject);

      // copy the original physical object
      this.copiedPhysicalObject = PhysicalObjectManager.CopyPhysicalObject(this.ObjectStore, this.originalObject);
      // Named before the parent check and before it is added to the cell, so the unique name is
      // taken while the copy is not yet among the cell's objects.
      this.copiedPhysicalObject.DisplayName = this.DisplayName;

      // Checked against the copy rather than the original, since the copy is what gets attached to
      // the parent frame.
      if (!IsValidParentFrame(this.parentFrameReference, this.copiedPhysicalObject))
      {
        throw new InvalidOperationException("The specified object cannot have the provided parentFrameReference as parent. Circular reference will occur!");
      }

      // check if there already is a valid geometric state
      var geoStates = this.copiedPhysicalObject.GeometricStates;
      // An existing first state is reused so the copy keeps one geometric state instead of gaining
      // a second.
      var geoState = geoStates.Any() ? geoStates.First() : geoStates.AddNew();

      // set the origin offset
      geoState.Offset = this.origin;
      geoState.ParentFrame = this.parentFrameReference;       // the parent frame is logically the parent for the physical object

      // create frame references for each frame
      foreach (var gF in this.copiedPhysicalObject.GeometricFrames)
      {
        // Each frame of the copy must be reachable through the state so other objects can later
        // use it as their parent frame.
        AddPhysicalObjectToCellCommand.EnsureFrameReference(geoState, gF);
      }

      CopyVisualRepresentation(this.ObjectStore, this.copiedPhysicalObject, this.originalObject);

      string relativePath = null;
      // A stored catalog path is kept so an object copied from an earlier copy still points to its
      // first catalog entry; only if none is stored is the original's own path used.
      if (this.originalObject.ContainsProperty("OriginalCatalogPath"))
      {
        relativePath = this.originalObject.GetPropertyValue<string>("OriginalCatalogPath");
      }

      if (string.IsNullOrEmpty(relativePath))
      {
        relativePath = this.originalObject.AbsolutePath();
      }

      this.copiedPhysicalObject.PersistOriginalCatalogPath(relativePath);
      this.copiedPhysicalObject.PersistOriginalName(this.originalObject);
      this.copiedPhysicalObject.PersistOriginalCatalogVersion(this.originalObject.GetOriginalCatalogVersion());
      CopyIcon(this.copiedPhysicalObject, this.originalObject);

      // check whether to add the object to the cell's physical objects at all (can be null if only a standard object shall be created)
      this.addedPhysicalObject = this.parentCell != null ? this.parentCell.PhysicalObjects.Add(this.copiedPhysicalObject) : this.copiedPhysicalObject;

      // copy external files
      CopyMadas(ObjectStore, PhysicalObject, this.originalObject);

      if (!string.IsNullOrEmpty(owner))
      {
        // this physical object is an option member, so add owner information on this option to the physical object
        this.copiedPhysicalObject.WriteOwnerOptionIdentifier(owner);
      }

      //retrieve generated physical object
      IKinematicMachine machine = this.PhysicalObject as IKinematicMachine;
      if (machine != null)
      {
        AddPhysicalObjectToCellCommand.GenerateCouplingGroupId(machine.KinematicNodes);
      }
    }

    private static void CopyIcon(IDomainModule newObject, IPhysicalObject original)
    {
      if (DomainObjectsHelper.CommonResourceService == null)
      {
        return;
      }

      // Only .ico images that really load as an Icon are copied; any other image leaves the copy
      // without its own image.
      Object imageObject = DefaultImageAttribute.GetValue(original);
      String name = DefaultImageAttribute.GetName(original);

      if (name == null || !name.EndsWith(".ico", StringComparison.InvariantCultureIgnoreCase))
      {
        return;
      }

      Icon imageIcon = imageObject as Icon;

      if (imageIcon == null)
      {
        return;
      }

      newObject.Image = new ImageItem(imageIcon, name);
    }

    private static void CopyMadas(IObjectStore objectStore, IDomainObject physicalObject, IDomainObject originalObject)
    {
      ExternalFilesUtilities.CopyDirectoriesFromCatalog(originalObject, physicalObject);

      var newMachine = physicalObject as IKinematicMachine;
      var originalMachine = originalObject as IKinematicMachine;
      if (newMachine == null || originalMachine == null)
      {
        return;
      }

      if (string.IsNullOrEmpty(originalMachine.MadaRootPath))
      {
        // no mada
        return;
      }

      // get the mada of the original machine
      var originalMada = originalObject.Root().CustomFileArchive.GetFolder(originalMachine.MadaRootPath);

      // check if there really is a mada
      if (originalMada.Exists == false)
      {
        return;
      }

      // create new mada
      var madaRoot = AddMadaDirToMachineCommand.GetMadaRoot(objectStore as IArchiveFolder, newMachine, true);
      IArchiveFolder newMada = madaRoot;
      // The copy runs inside one archive update so the folder content is written as a single
      // change.
      newMada.Archive.BeginUpdate();
      originalMada.Copy(newMada, true);
      newMada.Archive.EndUpdate();

      // set the new relative path
      newMachine.MadaRootPath = newMada.FullName;
    }

    private static void CopyVisualRepresentation(IObjectStore objectStore, IPhysicalObject physicalObject, IPhysicalObject originalObject)
    {
      if (string.IsNullOrEmpty(originalObject.VisualRepresentation))
      {
        return;
      }

      // Only meshes stored in the archive under the ImportedObject root are copied; a relative
      // path to a file is kept as it is.
      if (!originalObject.VisualRepresentation.StartsWith("ImportedObject:\\"))
      {
        //the object has a relative path to an .obj file
        return;
      }

      string pathWithoutArchiveRoot = originalObject.VisualRepresentation.Replace("ImportedObject:\\", string.Empty);
      IArchiveFile originalMeshFile = originalObject.Root().CustomFileArchive.GetFile(pathWithoutArchiveRoot);
      physicalObject.VisualRepresentation = ImportPhysicalObjectCommand.CopyVisualRepresentationToArchive(objectStore, originalMeshFile);
    }

    /// <summary>
    /// Returns the identifier of the option that the physical object belongs to. The option is determined in the catalog which owns the physical object.
    /// </summary>
    /// <param name="physicalObject">The physical object to retrieve the owner option identifier for.</param>
    /// <returns>The identifier of the option or string.empty, if owner option identifier could not be retrieved.</returns>
    private static string GetPhysicalObjectsOwnerOptionName(IPhysicalObject physicalObject)
    {
      ICatalog physicalObjectsCatalog = physicalObject.Parent as ICatalog;
      if (physicalObjectsCatalog == null)
      {
        return string.Empty;
      }

      // An entry named "Option" wins; otherwise the first option description in the catalog is
      // taken. No option means an ordinary object with an empty owner.
      IOptionDescription option = physicalObjectsCatalog["Option"] as IOptionDescription ?? physicalObjectsCatalog.OfType<IOptionDescription>().FirstOrDefault();
      if (option == null)
      {
        return string.Empty; //normal object
      }

      return option.Identifier ?? string.Empty;
    }

    #endregion
  }
}
