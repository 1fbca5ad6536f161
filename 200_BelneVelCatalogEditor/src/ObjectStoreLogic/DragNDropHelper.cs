/*
 * Decides whether dragged data may be dropped on a catalog tree node, and carries out the drop or
 * move when asked. Data is either a VMTemplate, which is turned into a new object through
 * ObjectCreator, or clipboard descriptors resolved by the object store's ClipboardManager into
 * existing domain objects. Those objects are copied or linked under the target, and tree moves
 * re-home them between catalog and folder lists. The same analysis methods serve both the query
 * and the action: a canDrop flag of true only answers, and false performs the work and always
 * returns false. Changes run inside object store transactions, which are committed only when this
 * code opened them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CatalogEditor.ViewModel;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.CatalogEditor.ObjectStoreLogic
{
    /// <summary>
    /// Holds no state of its own beyond the three injected services, so one instance can serve
    /// every drag-and-drop event of a tree view.
    /// </summary>
    public class DragNDropHelper
    {
        #region Constructors

        /// <summary>
        /// Stores the services without checking them for null; a null store or creator only fails
        /// later, when a drop is analysed or performed.
        /// </summary>
        public DragNDropHelper(IUIFramework2 uiFramework, IObjectStore objectStore, ObjectCreator objectCreator)
        {
            this.uiFramework = uiFramework;
            this.objectStore = objectStore;
            this.objectCreator = objectCreator;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Handles drops of existing objects. A first pass checks every dragged object against the
        /// target. The second pass runs only for a real drop that passed, and adds copies or links
        /// under parentNode.
        /// </summary>
        public bool AnalyseDomainObjectWithNode(IDataObject dataObject, IDomainObject parentNode, bool canDrop)
        {
            // Starts true so that an empty descriptor list passes the check: with canDrop set, an
            // empty drop returns true.
            var allProperAtoms = true;
            // Get the data objects
            var descriptors = objectStore.ClipboardManager.GetDropData(dataObject);
            // Null means the data holds no clipboard descriptors, and the method returns false in
            // both modes.
            if (descriptors != null)
            {
                foreach (var descriptor in descriptors)
                {
                    var domObj = (IDomainObject)objectStore.ClipboardManager.GetObject(descriptor);
                    // Cases are tried top to bottom and the first matching interface wins, so an
                    // object implementing several of them is judged only by the earliest. A null
                    // object matches no type pattern and falls to default, which rejects the whole
                    // drop.
                    switch (domObj)
                    {
                        case IDeviceController _:
                            allProperAtoms &= CanDropDeviceControllerOn(parentNode);
                            break;
                        case IKinematicMachine _:
                            allProperAtoms &= CanDropKinematicMachineOn(parentNode);
                            break;
                        case IKinematicNode _:
                            allProperAtoms &= CanDropKinematicNodeOn(parentNode);
                            break;
                        case IDrive _:
                            allProperAtoms &= CanDropDriveOn(parentNode);
                            break;
                        case IServo _:
                            allProperAtoms &= CanDropServoOn(parentNode);
                            break;
                        case IMotor _:
                            allProperAtoms &= CanDropMotorOn(parentNode);
                            break;
                        case IDeviceInterface _:
                            allProperAtoms &= CanDropDeviceInterfaceOn(parentNode, (IDeviceInterface)domObj);
                            break;
                        case IActiveDevice _:
                            allProperAtoms &= CanDropActiveDeviceOn(parentNode);
                            break;
                        case IPhysicalObject _:
                            allProperAtoms &= CanDropPhysicalOn(parentNode);
                            break;
                        default:
                            allProperAtoms = false;
                            break;
                    }

                    // Stops at the first rejected object, since one failure already makes the
                    // whole drop invalid.
                    if (allProperAtoms == false)
                        break;
                }

                // Query mode ends here. Example: a motor and a servo dragged onto a drive both
                // pass, so true is returned.
                if (canDrop)
                    return allProperAtoms;

                // The returned value is always false from here on; the caller learns nothing from
                // it in action mode.
                if (allProperAtoms)
                {
                    foreach (var descriptor in descriptors)
                    {
                        var domObj = (IDomainObject)objectStore.ClipboardManager.GetObject(descriptor);
                        // A catalog or folder target takes any accepted object through
                        // AddItemToRootOrFolder. The return right after means only the first
                        // dragged object is added.
                        switch (parentNode)
                        {
                            case IDomainCatalog _:
                            case IDomainCatalogFolder _:
                                AddItemToRootOrFolder(domObj, parentNode);
                                return false;
                        }

                        // Other targets attach the object to the node itself. Drive, servo, motor
                        // and device interface return after the first object. A kinematic node
                        // only breaks from the switch, so every dragged node is added in turn.
                        switch (domObj)
                        {
                            case IDrive _:
                                AddDomainObject((IDrive)domObj, parentNode);
                                return false;
                            case IServo _:
                                AddDomainObject((IServo)domObj, parentNode);
                                return false;
                            case IMotor _:
                                AddDomainObject((IMotor)domObj, parentNode);
                                return false;
                            case IDeviceInterface _:
                                AddDomainObject((IDeviceInterface)domObj, parentNode);
                                return false;
                            case IKinematicNode _:
                                AddDomainObject((IKinematicNode)domObj, parentNode);
                                break;
                        }
                    }
                    return false;
                }
            }
            return false;

        }

        /// <summary>
        /// Uses the single object selected in the UI as the drop target. With no selection, or a
        /// selection that is not a domain object, it returns false without looking at the data.
        /// </summary>
        public bool AnalyseObject(IDataObject obj, bool canDrop)
        {
            var parentNode = uiFramework.GetSingleSelectedObject() as IDomainObject;
            return parentNode != null && AnalyseObjectWithNode(obj, parentNode, canDrop);
        }

        /// <summary>
        /// Maps each template type to the matching drop rule or creation call. In action mode the
        /// new object is created under parentObject and false is returned.
        /// </summary>
        public bool AnalyseTemplateWithNode(VMTemplate template, IDomainObject parentObject, bool canDrop)
        {
            switch (template.Type)
            {
                case VMTemplateTypes.PhysicalObject:
                    if (canDrop)
                        return CanDropPhysicalOn(parentObject);
                    objectCreator.CreatePhysicalObject(parentObject);
                    return false;
                case VMTemplateTypes.ActiveDevice:
                    if (canDrop)
                        return CanDropActiveDeviceOn(parentObject);
                    objectCreator.CreateActiveDevice(parentObject);
                    return false;
                case VMTemplateTypes.KinematicMachine:
                    if (canDrop)
                        return CanDropKinematicMachineOn(parentObject);
                    objectCreator.CreateExternalKinematic(parentObject, template.TemplatePath);
                    return false;
                // KMC templates share the kinematic machine drop rule but are built by a separate
                // creator method; both kinds pass the template's path.
                case VMTemplateTypes.KMC:
                    if (canDrop)
                        return CanDropKinematicMachineOn(parentObject);
                    objectCreator.CreateKMCMachine(parentObject, template.TemplatePath);
                    return false;
                case VMTemplateTypes.Base:
                    if (canDrop)
                        return CanDropBaseOn(parentObject);
                    objectCreator.CreateBase(parentObject);
                    return false;
                case VMTemplateTypes.Tcp:
                    if (canDrop)
                        return CanDropTcpOn(parentObject);
                    objectCreator.CreateTcp(parentObject);
                    return false;
                case VMTemplateTypes.KinematicNode:
                    if (canDrop)
                        return CanDropKinematicNodeOn(parentObject);
                    objectCreator.CreateKinematicNode(parentObject);
                    return false;
                case VMTemplateTypes.DeviceInterface:
                    if (canDrop)
                        return CanDropTemplateDeviceInterfaceOn(parentObject);
                    objectCreator.CreateDeviceInterface(parentObject);
                    return false;
                case VMTemplateTypes.Folder:
                    if (canDrop)
                        return CanDropFolderOn(parentObject);
                    objectCreator.CreateFolder(parentObject);
                    return false;
                case VMTemplateTypes.ParameterDescription:
                    if (canDrop)
                        return CanDropParameterDescriptionOn(parentObject);
                    objectCreator.CreateParameterDescription(parentObject);
                    return false;
                case VMTemplateTypes.CommandSubroutineDescription:
                    if (canDrop)
                        return CanDropCommandSubroutineDescriptionOn(parentObject);
                    objectCreator.CreateCommandSubroutineDescription(parentObject);
                    return false;
                case VMTemplateTypes.KinematikDrive:
                    if (canDrop)
                        return CanDropDriveOn(parentObject);
                    objectCreator.CreateDrive(parentObject);
                    return false;
                case VMTemplateTypes.KinematikMotor:
                    if (canDrop)
                        return CanDropMotorOn(parentObject);
                    objectCreator.CreateMotor(parentObject);
                    return false;
                case VMTemplateTypes.KinematikServo:
                    if (canDrop)
                        return CanDropServoOn(parentObject);
                    objectCreator.CreateServo(parentObject);
                    return false;
                case VMTemplateTypes.SignalGroup:
                    if (canDrop)
                        return CanDropSignalGroupOn(parentObject);
                    objectCreator.CreateSignalGroup(parentObject);
                    return false;
                case VMTemplateTypes.Signal:
                    if (canDrop)
                        return CanDropSignalOn(parentObject);
                    objectCreator.CreateSignal(parentObject);
                    return false;
                case VMTemplateTypes.Option:
                    if (canDrop)
                        return CanDropOptionOn(parentObject);
                    objectCreator.CreateOption(parentObject);
                    return false;
                case VMTemplateTypes.BlobFile:
                    if (canDrop)
                        return CanDropBlobFileOn(parentObject);
                    objectCreator.CreateBlobFile(parentObject);
                    return false;
                // Unknown template types are neither droppable nor creatable.
                default:
                    return false;
            }
        }

        /// <summary>
        /// A read-only working catalog refuses every drop before the data is even inspected. The
        /// root is reached by a direct cast, so a catalog that is not an IRoot throws here.
        /// </summary>
        public bool CanDrop(IDataObject obj, IDomainObject parentNode)
        {
            var root = (IRoot)objectStore.Solution.WorkingCatalog;
            if (root.ReadOnly)
                return false;
            return AnalyseObjectWithNode(obj, parentNode, true);
        }

        /// <summary>
        /// Same read-only guard, but the target is the current UI selection rather than a given
        /// node.
        /// </summary>
        public bool CanDrop(IDataObject obj)
        {
            var root = (IRoot)objectStore.Solution.WorkingCatalog;
            if (root.ReadOnly)
                return false;
            return AnalyseObject(obj, true);
        }

        /// <summary>
        /// Answers whether dragged objects may be moved within the tree. Only a catalog or folder
        /// target can accept a move, and every dragged object must qualify. Missing or unresolvable
        /// data gives false.
        /// </summary>
        public bool CanMove(IDataObject dataObject, IDomainObject parent)
        {
            if (dataObject == null || parent == null)
                return false;
            if (parent is IDomainCatalog || parent is IDomainCatalogFolder)
            {
                var descriptors = objectStore.ClipboardManager.GetDropData(dataObject);
                if (descriptors != null)
                {
                    foreach (var descriptor in descriptors)
                    {
                        var obj = objectStore.ClipboardManager.GetObject(descriptor);
                        if (parent is IDomainCatalog || parent is IDomainCatalogFolder)
                        {
                            // When the target is a folder, the as-cast hands over null.
                            // CanMoveToCatalogOrFolder does not read that argument, so the check
                            // is the same for catalogs and folders.
                            if (!CanMoveToCatalogOrFolder(obj, parent as IDomainCatalog))
                                return false;
                        }
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rejects non-domain objects and the kinds that belong inside other objects: catalogs,
        /// geometric frames, TCPs, parameter and subroutine descriptions, and kinematic nodes. A
        /// device interface is refused when the domain object manager reports a subject for it.
        /// Everything else may move.
        /// </summary>
        public bool CanMoveToCatalogOrFolder(object obj, IDomainCatalog catalog)
        {
            if (!(obj is IDomainObject ido))
                return false;

            if (ido is IDomainCatalog || ido is IGeometricFrame || ido is IGeometricTcp
                || ido is IParameterDescription || ido is ICommandSubroutineDescription || ido is IKinematicNode)
            {
                return false;
            }

            if (ido is IDeviceInterface di)
            {
                if (objectStore.DomainObjectManager.GetSubject(di) != null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Performs a drop onto the current selection; the boolean result of the analysis is always
        /// false here and is discarded.
        /// </summary>
        public void CreateObject(IDataObject obj)
        {
            AnalyseObject(obj, false);
        }

        public void CreateObject(IDataObject obj, IDomainObject parentNode)
        {
            AnalyseObjectWithNode(obj, parentNode, false);
        }

        /// <summary>
        /// Moves every dragged object under a catalog or folder target. It does not call CanMove,
        /// so objects are moved as given. Any other target kind leaves the objects where they are.
        /// </summary>
        public void Move(IDataObject dataObject, IDomainObject parentNode)
        {
            if (dataObject == null || parentNode == null)
                return;

            // StartTransactionIf reports whether it opened a new transaction; the commit below
            // runs only in that case, leaving an outer transaction to its owner.
            var didOpen = objectStore.CurrentTransactionDomain.StartTransactionIf("Move");
            var descriptors = objectStore.ClipboardManager.GetDropData(dataObject);
            if (descriptors != null)
            {
                foreach (var descriptor in descriptors)
                {
                    var obj = objectStore.ClipboardManager.GetObject(descriptor);

                    // The target's type picks the helper; the dragged object's own type picks the
                    // list inside it.
                    if (parentNode is IDomainCatalog)
                    {
                        MoveItemToRoot(obj as IDomainObject, parentNode as IDomainCatalog);
                    }
                    else if (parentNode is IDomainCatalogFolder)
                    {
                        MoveItemToFolder(obj as IDomainObject, parentNode as IDomainCatalogFolder);
                    }
                }
            }
            if (didOpen)
                objectStore.CurrentTransactionDomain.CommitTransaction();
        }

        /// <summary>
        /// Active devices and device controllers are top-level items and may sit only directly in a
        /// catalog or a folder.
        /// </summary>
        private static bool CanDropActiveDeviceOn(IDomainObject domainObject)
        {
            if (domainObject is IDomainCatalog)
                return true;
            else if (domainObject is IDomainCatalogFolder)
                return true;
            return false;
        }

        /// <summary>
        /// Bases and TCPs (see CanDropTcpOn) may only be placed on a physical object.
        /// </summary>
        private static bool CanDropBaseOn(IDomainObject domainObject)
        {
            if (domainObject is IPhysicalObject)
                return true;
            return false;
        }

        private static bool CanDropDeviceControllerOn(IDomainObject domainObject)
        {
            if (domainObject is IDomainCatalog)
                return true;
            else if (domainObject is IDomainCatalogFolder)
                return true;
            return false;
        }

        /// <summary>
        /// A drive may go into a catalog or folder as a standalone item, or onto a kinematic node,
        /// where it becomes that node's master drive.
        /// </summary>
        private static bool CanDropDriveOn(IDomainObject domainObject)
        {
            if (domainObject is IDomainCatalog)
                return true;
            if (domainObject is IDomainCatalogFolder)
                return true;
            if (domainObject is IKinematicNode)
                return true;
            return false;
        }

        private static bool CanDropFolderOn(IDomainObject domainObject)
        {
            if (domainObject is IDomainCatalog)
                return true;
            if (domainObject is IDomainCatalogFolder)
                return true;
            return false;
        }

        private static bool CanDropKinematicMachineOn(IDomainObject domainObject)
        {
            if (domainObject is IDomainCatalog)
                return true;
            if (domainObject is IDomainCatalogFolder)
                return true;
            return false;
        }

        /// <summary>
        /// Kinematic nodes may only be dropped on a kinematic machine, never into a catalog or
        /// folder.
        /// </summary>
        private static bool CanDropKinematicNodeOn(IDomainObject domainObject)
        {
            if (domainObject is IKinematicMachine)
                return true;
            return false;
        }

        /// <summary>
        /// Motors and servos (see CanDropServoOn) accept a drive as parent besides catalog and
        /// folder; on a drive, the action pass sets the drive's Motor or Servo.
        /// </summary>
        private static bool CanDropMotorOn(IDomainObject domainObject)
        {
            if (domainObject is IDomainCatalog)
                return true;
            if (domainObject is IDomainCatalogFolder)
                return true;
            if (domainObject is IDrive)
                return true;
            return false;
        }

        private static bool CanDropPhysicalOn(IDomainObject domainObject)
        {
            if (domainObject is IDomainCatalog)
                return true;
            if (domainObject is IDomainCatalogFolder)
                return true;
            return false;
        }

        private static bool CanDropServoOn(IDomainObject domainObject)
        {
            if (domainObject is IDomainCatalog)
                return true;
            if (domainObject is IDomainCatalogFolder)
                return true;
            if (domainObject is IDrive)
                return true;
            return false;
        }

        private static bool CanDropTcpOn(IDomainObject domainObject)
        {
            if (domainObject is IPhysicalObject)
                return true;
            return false;
        }

        /// <summary>
        /// A device interface template accepts an active device as well as catalog and folder. An
        /// existing interface dragged from the store is limited by CanDropDeviceInterfaceOn
        /// instead.
        /// </summary>
        private static bool CanDropTemplateDeviceInterfaceOn(IDomainObject domainObject)
        {
            if (domainObject is IDomainCatalog)
                return true;
            if (domainObject is IDomainCatalogFolder)
                return true;
            if (domainObject is IActiveDevice)
                return true;
            return false;
        }

        /// <summary>
        /// Returns null when the data has no format for T or holds something that is not a T, which
        /// lets callers test for a template with a simple null check.
        /// </summary>
        private static T GetData<T>(IDataObject data)
            where T : class
        {
            return data.GetData(typeof(T)) as T;
        }

        /// <summary>
        /// Moves an object from its current list into a folder. Folders live in SubFolders and all
        /// other items in Contents, for source and destination alike.
        /// </summary>
        private static void MoveItemToFolder(IDomainObject ido, IDomainCatalogFolder folder)
        {
            if (ido == null || folder == null)
                return;

            // If the current parent is neither a catalog nor a folder, fromOwner stays null and
            // the move is skipped.
            var fromParent = ido.Parent;
            IDomainObjectList fromOwner = null;
            if (fromParent is IDomainCatalog)
            {
                var catalog = fromParent as IDomainCatalog;
                if (ido is IDomainCatalogFolder)
                    fromOwner = catalog.SubFolders;
                else
                    fromOwner = catalog.Contents;
            }
            else if (fromParent is IDomainCatalogFolder)
            {
                var catFolder = fromParent as IDomainCatalogFolder;
                if (ido is IDomainCatalogFolder)
                    fromOwner = catFolder.SubFolders;
                else
                    fromOwner = catFolder.Contents;
            }

            // Example: moving a folder out of a catalog into another folder takes it from the
            // catalog's SubFolders and puts it into the target's SubFolders.
            IDomainObjectList toOwner;
            if (ido is IDomainCatalogFolder)
                toOwner = folder.SubFolders;
            else
                toOwner = folder.Contents;

            // No transaction is opened here; the list move runs in whatever transaction Move has
            // started.
            if (fromOwner == null || toOwner == null)
                return;

            fromOwner.Move(ido, toOwner);
        }

        /// <summary>
        /// Same as MoveItemToFolder, but the destination lists are the catalog's own SubFolders or
        /// Contents.
        /// </summary>
        private static void MoveItemToRoot(IDomainObject ido, IDomainCatalog catalog)
        {
            if (ido == null || catalog == null)
                return;

            var fromParent = ido.Parent;
            IDomainObjectList fromOwner = null;
            if (fromParent is IDomainCatalog)
            {
                var cat = fromParent as IDomainCatalog;
                if (ido is IDomainCatalogFolder)
                    fromOwner = cat.SubFolders;
                else
                    fromOwner = cat.Contents;
            }
            else if (fromParent is IDomainCatalogFolder)
            {
                var catFolder = fromParent as IDomainCatalogFolder;
                if (ido is IDomainCatalogFolder)
                    fromOwner = catFolder.SubFolders;
                else
                    fromOwner = catFolder.Contents;
            }

            IDomainObjectList toOwner;
            if (ido is IDomainCatalogFolder)
                toOwner = catalog.SubFolders;
            else
                toOwner = catalog.Contents;

            if (fromOwner == null || toOwner == null)
                return;

            fromOwner.Move(ido, toOwner);
        }

        /// <summary>
        /// Attaches a copy of the dragged motor to a drive target; any other target kind, or a null
        /// argument, does nothing. The dragged motor itself stays where it was.
        /// </summary>
        private void AddDomainObject(IMotor motor, IDomainObject parentNode)
        {
            if (motor != null)
            {
                if (parentNode != null)
                {
                    if (parentNode is IDrive drive)
                    {
                        var didOpen = objectStore.CurrentTransactionDomain.StartTransactionIf("Add motor to drive.");
                        try
                        {
                            // The copy is created under the working catalog's root, so the drive
                            // receives a new object owned by the working catalog.
                            var copyMotor = objectStore.DomainObjectManager.Copy(motor, objectStore.Solution.WorkingCatalog.Root as IDomainRoot) as IMotor;
                            drive.Motor = copyMotor;
                            // Commit and rollback both receive the didOpen flag from
                            // StartTransactionIf. A failure in copying or assigning is logged and
                            // rolled back rather than thrown to the drag-and-drop caller.
                            objectStore.CurrentTransactionDomain.CommitTransaction(didOpen);
                        }
                        catch (Exception ex)
                        {
                            DebugLogger.WriteError(ex);
                            objectStore.CurrentTransactionDomain.RollbackTransaction(didOpen);
                        }
                    }
                }
            }
        }

        private void AddDomainObject(IServo servo, IDomainObject parentNode)
        {
            if (servo != null)
            {
                if (parentNode != null)
                {
                    if (parentNode is IDrive drive)
                    {
                        var didOpen = objectStore.CurrentTransactionDomain.StartTransactionIf("Add servo to drive.");
                        try
                        {
                            var copyServo = objectStore.DomainObjectManager.Copy(servo, objectStore.Solution.WorkingCatalog.Root as IDomainRoot) as IServo;
                            drive.Servo = copyServo;
                            objectStore.CurrentTransactionDomain.CommitTransaction(didOpen);
                        }
                        catch (Exception ex)
                        {
                            DebugLogger.WriteError(ex);
                            objectStore.CurrentTransactionDomain.RollbackTransaction(didOpen);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a copy of the dragged node to a kinematic machine, then runs a separate command to
        /// hang the dragged node as a child at an attachment frame. The second step runs outside
        /// the transaction and has its own error handling.
        /// </summary>
        private void AddDomainObject(IKinematicNode kinematicNode, IDomainObject parentNode)
        {
            if (kinematicNode != null)
            {
                if (parentNode != null)
                {
                    if (parentNode is IKinematicMachine kinematicMachine)
                    {
                        // End nodes are read before the new node is added, so the new node cannot
                        // be chosen as its own attachment point.
                        var listOfEndNodes = kinematicMachine.GetEndNodes();
                        IKinematicNode copyKinNode = null;

                        var didOpen = objectStore.CurrentTransactionDomain.StartTransactionIf("Add kinematic node to KinematicMachine1KinematicNode.");
                        try
                        {
                            copyKinNode = objectStore.DomainObjectManager.Copy(kinematicNode, objectStore.Solution.WorkingCatalog.Root as IDomainRoot) as IKinematicNode;
                            // The node stored in the machine is the one Add returns, and that
                            // value replaces the freshly copied one.
                            copyKinNode = ((IKinematicMachine)parentNode).KinematicNodes.Add(copyKinNode);
                            objectStore.CurrentTransactionDomain.CommitTransaction(didOpen);
                        }
                        catch (Exception ex)
                        {
                            DebugLogger.WriteError(ex);
                            objectStore.CurrentTransactionDomain.RollbackTransaction(didOpen);
                        }

                        // The attachment step runs only when the copy step produced a node.
                        if (copyKinNode != null)
                        {
                            try
                            {
                                // The command's child is the dragged node, not the copy added
                                // above.
                                var command = new AddPhysicalObjectAsChildCommand(objectStore);
                                command.ChildObject = kinematicNode;
                                // With at least one end node, attachment frames are searched only
                                // in the first end node's geometric states; a machine without end
                                // nodes is searched in its own states.
                                if (listOfEndNodes.Count > 0)
                                {
                                    foreach (var geometricState in listOfEndNodes[0].GeometricStates)
                                    {
                                        foreach (var frameReference in geometricState.FrameReferences)
                                        {
                                            // The loops keep going after a match, so the last
                                            // frame whose display name contains the text wins. If
                                            // none matches, ParentObjectBase is left as the
                                            // command's default.
                                            if (frameReference.GeometricFrame != null && frameReference.GeometricFrame.DisplayName.Contains("Attachment point"))
                                            {
                                                command.ParentObjectBase = frameReference;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (var geometricState in kinematicMachine.GeometricStates)
                                    {
                                        foreach (var frameReference in geometricState.FrameReferences)
                                        {
                                            if (frameReference.GeometricFrame != null && frameReference.GeometricFrame.DisplayName.Contains("Attachment point"))
                                            {
                                                command.ParentObjectBase = frameReference;
                                            }
                                        }
                                    }
                                }
                                // Errors from the command are logged and swallowed, so a node may
                                // stay in the machine even when the attachment fails.
                                command.Execute();
                            }
                            catch (Exception ex)
                            {
                                DebugLogger.WriteError(ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets a copy of the dragged drive as the master drive of a kinematic node target. Other
        /// targets are ignored, and failures are logged and rolled back.
        /// </summary>
        private void AddDomainObject(IDrive drive, IDomainObject parentNode)
        {
            if (drive != null)
            {
                if (parentNode != null)
                {
                    if (parentNode is IKinematicNode kinematicNode)
                    {
                        var didOpen = objectStore.CurrentTransactionDomain.StartTransactionIf("Add drive to joint.");
                        try
                        {
                            var copyDrive = objectStore.DomainObjectManager.Copy(drive, objectStore.Solution.WorkingCatalog.Root as IDomainRoot) as IDrive;
                            // Assigning MasterDrive replaces any drive the node already had.
                            kinematicNode.MasterDrive = copyDrive;
                            objectStore.CurrentTransactionDomain.CommitTransaction(didOpen);
                        }
                        catch (Exception ex)
                        {
                            DebugLogger.WriteError(ex);
                            objectStore.CurrentTransactionDomain.RollbackTransaction(didOpen);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the dragged interface itself to the device's interface list, with no copy made.
        /// </summary>
        private void AddDomainObject(IDeviceInterface deviceInterface, IDomainObject parentNode)
        {
            // A direct cast with no null or type check; it relies on the drop check, which accepts
            // device interfaces only on active devices.
            var device = (IActiveDevice)parentNode;
            var didOpen = objectStore.CurrentTransactionDomain.StartTransactionIf("Add Device Interface Reference");
            try
            {
                device.DeviceInterfaces.Add(deviceInterface);
                objectStore.CurrentTransactionDomain.CommitTransaction(didOpen);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(didOpen);
            }
        }

        /// <summary>
        /// Puts a dropped object into a catalog or folder. Physical objects are built through the
        /// add-to-cell command and all other objects are copied into the working catalog.
        /// </summary>
        private void AddItemToRootOrFolder(IDomainObject obj, IDomainObject parentNode)
        {
            if (obj == null || parentNode == null)
                return;

            // Folders go to SubFolders and everything else to Contents. Any other parent leaves
            // toOwner null, and nothing happens.
            IDomainObjectList toOwner = null;
            if (parentNode is IDomainCatalog)
            {
                var catalog = parentNode as IDomainCatalog;
                if (obj is IDomainCatalogFolder)
                    toOwner = catalog.SubFolders;
                else
                    toOwner = catalog.Contents;
            }
            else if (parentNode is IDomainCatalogFolder)
            {
                var catFolder = parentNode as IDomainCatalogFolder;
                if (obj is IDomainCatalogFolder)
                    toOwner = catFolder.SubFolders;
                else
                    toOwner = catFolder.Contents;
            }

            if (toOwner != null)
            {
                var didOpen = objectStore.CurrentTransactionDomain.StartTransactionIf("Add or Copy non physical object");
                IDomainObject objToAdd;
                // The transaction is already open here, so whatever the command or the copy adds
                // becomes part of it.
                if (obj is IPhysicalObject)
                {
                    // The command gets a zero frame and null for its other optional arguments. The
                    // object it produces, not the dragged one, is what is added to the list.
                    var command = new AddPhysicalObjectToCellCommand(objectStore, obj as IPhysicalObject, null, Frame.Zero, null);
                    command.Execute();
                    objToAdd = command.PhysicalObject;
                }
                else
                {
                    // A failed copy is logged and leaves objToAdd null; the Add below still runs,
                    // and its failure is handled there.
                    try
                    {
                        objToAdd = objectStore.DomainObjectManager.Copy(obj, objectStore.Solution.WorkingCatalog.Root as IDomainRoot);
                    }
                    catch (Exception ex)
                    {
                        DebugLogger.WriteError(ex);
                        objToAdd = null;
                    }
                }
                // Commit or rollback depends only on whether adding to the list succeeds.
                try
                {
                    toOwner.Add(objToAdd);
                    objectStore.CurrentTransactionDomain.CommitTransaction(didOpen);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    objectStore.CurrentTransactionDomain.RollbackTransaction(didOpen);
                }
            }
        }

        /// <summary>
        /// A template in the data wins over clipboard descriptors. Data with neither gives false
        /// for both query and action.
        /// </summary>
        private bool AnalyseObjectWithNode(IDataObject obj, IDomainObject parentNode, bool canDrop)
        {
            VMTemplate template = GetData<VMTemplate>(obj);
            if (template != null)
                return AnalyseTemplateWithNode(template, parentNode, canDrop);
            if (objectStore.ClipboardManager.GetDropData(obj) != null)
                return AnalyseDomainObjectWithNode(obj, parentNode, canDrop);
            return false;
        }

        /// <summary>
        /// Blob files may only be attached to an option description.
        /// </summary>
        private bool CanDropBlobFileOn(IDomainObject domainObject)
        {
            return domainObject is IOptionDescription;
        }

        /// <summary>
        /// Parameter descriptions (see CanDropParameterDescriptionOn) and subroutine descriptions
        /// may only go on a device interface for which the domain object manager reports no
        /// subject.
        /// </summary>
        private bool CanDropCommandSubroutineDescriptionOn(IDomainObject domainObject)
        {
            if (domainObject is IDeviceInterface && objectStore.DomainObjectManager.GetSubject(domainObject) == null)
                return true;
            return false;
        }

        /// <summary>
        /// Unlike the template rule, this checks the dragged interface for a subject, not the
        /// target. The target must be an active device, never a catalog or folder.
        /// </summary>
        private bool CanDropDeviceInterfaceOn(IDomainObject domainObject, IDeviceInterface deviceInterface)
        {
            return domainObject is IActiveDevice && objectStore.DomainObjectManager.GetSubject(deviceInterface) == null;
        }

        /// <summary>
        /// Option templates may only be placed directly in a catalog or folder.
        /// </summary>
        private bool CanDropOptionOn(IDomainObject domainObject)
        {
            return domainObject is IDomainCatalog || domainObject is IDomainCatalogFolder;
        }

        private bool CanDropParameterDescriptionOn(IDomainObject domainObject)
        {
            if (domainObject is IDeviceInterface && objectStore.DomainObjectManager.GetSubject(domainObject) == null)
                return true;
            return false;
        }

        /// <summary>
        /// Signal groups may go on a device interface or inside another signal group, so groups can
        /// be nested.
        /// </summary>
        private bool CanDropSignalGroupOn(IDomainObject domainObject)
        {
            return domainObject is IDeviceInterface || domainObject is ISignalsGroup;
        }

        /// <summary>
        /// Individual signals always need a signal group as parent.
        /// </summary>
        private bool CanDropSignalOn(IDomainObject domainObject)
        {
            return domainObject is ISignalsGroup;
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// Used only by AnalyseTemplateWithNode to build objects from templates.
        /// </summary>
        private readonly ObjectCreator objectCreator;
        /// <summary>
        /// Supplies clipboard decoding, transactions, copying and the working catalog for every
        /// non-template path.
        /// </summary>
        private readonly IObjectStore objectStore;
        /// <summary>
        /// Consulted only to find the selected node when no target node is passed in.
        /// </summary>
        private readonly IUIFramework2 uiFramework;

        #endregion Fields
    }
}
