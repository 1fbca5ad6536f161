/*
 * Keeps the tool (TCP) and base (frame) references that hang off robots' default end nodes,
 * answers classification and filtering queries about them per device controller, and creates,
 * updates and deletes them. Every query walks the controller's active kinematic machines, each of
 * their end nodes and only geometric state 0, then filters by reference type. A tool is a TCP
 * reference of ToolInteracting, ProbeInteracting, Measurement or Standard type, or a Workpiece
 * frame reference. A base is an ExternalTool TCP reference or a Standard or Measurement frame
 * reference. Changes run inside OsTrans object-store transactions that call EndUpdate as their
 * last step. Index limits come from controller properties, which default to 32 bases and 16 tools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.ToolBaseManagement.Configuration;
using BelneVel.ToolBaseManagement.Properties;

namespace BelneVel.ToolBaseManagement.ToolBaseManagementService
{
    /// <summary>
    /// Holds no reference data of its own. All tool and base state lives in the object store and in
    /// controller properties, so instances can be created per use without syncing anything.
    /// </summary>
    public class ToolBaseManagementService : IToolBaseManagement
    {
        #region Private Fields

        /// <summary>
        /// May be null, because the two-argument constructor passes null. The getters of the two
        /// reset properties then report false.
        /// </summary>
        private readonly ToolBaseManagementConfiguration configurationService;

        #endregion

        #region Internal Properties

        /// <summary>
        /// Called by ImportToolsBasesFromConfigFile with the controller and the force flag. When
        /// null, that import does nothing.
        /// </summary>
        internal Action<IDeviceController, bool> BackToModelMethod { get; set; }

        internal ICooperationManager CooperationManager { get; set; }

        internal IMadaServicesFactory MadaServicesFactory { get; set; }

        /// <summary>
        /// Used to open OsTrans transactions, to create new domain objects and to fetch the command
        /// provider when deleting bases.
        /// </summary>
        internal IObjectStore ObjectStore { get; set; }

        #endregion
        /// <summary>
        /// Controller property key for the bases limit. When the key is absent, DefaultBaseCount is
        /// used instead.
        /// </summary>
        private const string BasesCountProperty = "ToolBaseManagement/BasesCount";
        /// <summary>
        /// Default and minimum bases limit. SetBasesCount never stores less, and GetBasesCountRange
        /// starts here.
        /// </summary>
        private const int DefaultBaseCount = 32;
        /// <summary>
        /// Default and minimum tools limit. SetToolsCount never stores less, and GetToolsCountRange
        /// starts here.
        /// </summary>
        private const int DefaultToolsCount = 16;
        /// <summary>
        /// Controller property key for the tools limit, read by GetToolsCount and written by
        /// SetToolsCount.
        /// </summary>
        private const string ToolCountProperty = "ToolBaseManagement/ToolsCount";

        /// <summary>
        /// Leaves the services factory, the back-to-model action and the configuration null.
        /// ImportToolsBasesFromConfigFile then returns at once, and both reset-flag getters return
        /// false.
        /// </summary>
        public ToolBaseManagementService(IObjectStore objectStore, ICooperationManager cooperationManager)
            : this(objectStore, null, cooperationManager, null, null)
        {
        }

        /// <summary>
        /// Only stores the dependencies and validates none of them. A null object store fails
        /// later, at the first transaction or object creation.
        /// </summary>
        public ToolBaseManagementService(IObjectStore objectStore, IMadaServicesFactory madaServicesFactory, ICooperationManager cooperationManager, Action<IDeviceController, bool> backToModelMethod, ToolBaseManagementConfiguration configurationService)
        {
            this.configurationService = configurationService;
            MadaServicesFactory = madaServicesFactory;
            CooperationManager = cooperationManager;
            ObjectStore = objectStore;
            BackToModelMethod = backToModelMethod;

        }

        /// <summary>
        /// Raised only by UpdateFrame, and only when the new data differed from the stored values.
        /// It fires after the update transaction's using block has ended.
        /// </summary>
        public event EventHandler<FrameChangedEventArgs> FrameChanged;

        /// <summary>
        /// ProbeInteracting TCP references are left out here, although IsTool accepts them.
        /// Workpiece frame references are also returned here, as IsTool classifies them as tools.
        /// </summary>
        public IEnumerable<IFrameTcpBaseReference> GetTools(IDeviceController controller)
        {
            // The result is lazy and unsorted. It yields TCP references first, then Workpiece
            // frame references, each group in active-device and end-node order, and each
            // enumeration walks the object model again.
            return GetTcpReferencesForController(controller, TcpReferenceType.ToolInteracting, TcpReferenceType.Measurement, TcpReferenceType.Standard).Cast<IFrameTcpBaseReference>().Concat(GetFrameReferencesForController(controller, FrameReferenceType.Workpiece));
        }

        /// <summary>
        /// A null reference fails both casts and returns false. Undefined-typed references are
        /// neither tools nor bases under this method or IsTool.
        /// </summary>
        public bool IsBase(IFrameTcpBaseReference reference)
        {
            var tcpReference = reference as ITcpReference;
            if (tcpReference != null)
            {
                if (tcpReference.Type == TcpReferenceType.ExternalTool)
                {
                    return true;
                }

                return false;
            }

            var frameReference = reference as IFrameReference;
            if (frameReference != null)
            {
                if (frameReference.Type == FrameReferenceType.Standard || frameReference.Type == FrameReferenceType.Measurement)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Measurement counts as a tool type for TCP references, while for frame references
        /// Measurement is a base type (see IsBase).
        /// </summary>
        public bool IsTool(IFrameTcpBaseReference reference)
        {
            var tcpReference = reference as ITcpReference;
            if (tcpReference != null)
            {
                if (tcpReference.Type == TcpReferenceType.ToolInteracting || tcpReference.Type == TcpReferenceType.ProbeInteracting ||
                    tcpReference.Type == TcpReferenceType.Measurement ||  tcpReference.Type == TcpReferenceType.Standard)
                {
                    return true;
                }

                return false;
            }

            var frameReference = reference as IFrameReference;
            if (frameReference != null)
            {
                if (frameReference.Type == FrameReferenceType.Workpiece)
                {
                    return true;
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// Lazy iterator that walks the controller twice. It yields Standard and Measurement frame
        /// references first, then ExternalTool TCP references, with no ordering by index.
        /// </summary>
        public IEnumerable<IFrameTcpBaseReference> GetBases(IDeviceController controller)
        {
            foreach (var frameTcpBaseReference in GetFrameReferencesForController(controller, FrameReferenceType.Standard, FrameReferenceType.Measurement))
            {
                yield return frameTcpBaseReference;
            }

            foreach (var frameTcpBaseReference in GetTcpReferencesForController(controller, TcpReferenceType.ExternalTool))
            {
                yield return frameTcpBaseReference;
            }
        }

        public IFrameReference CreateBase(IKinematicMachine robot, IGeometricFrame geometricFrame)
        {
            // Index 0 puts the new base among the unassigned ones returned by GetUnassignedBases.
            return CreateBase(robot, geometricFrame, 0);
        }

        /// <summary>
        /// Returns null when any geometric state of the robot's default end node already references
        /// this frame. There is no check that the index is free or within GetBasesCount, and
        /// negative indices are stored as 0.
        /// </summary>
        public IFrameReference CreateBase(IKinematicMachine robot, IGeometricFrame geometricFrame, int index)
        {
            IKinematicNode kinematicNode = robot.GetDefaultEndnode();

            if (CheckIfFrameExists(kinematicNode, geometricFrame))
            {
                return null;
            }

            IFrameReference newFrameReference;
            using (OsTrans osTrans = new OsTrans(ObjectStore, "CreateBase"))
            {
                // Created through the untyped manager call and cast, so the object starts with no
                // name until SetDefaultName below.
                var newBase = (IFrameReference)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IFrameReference));

                newBase.GeometricFrame = geometricFrame;
                // The initial Frame value is taken from the geometric frame's Offset when the base
                // is created.
                newBase.Frame = geometricFrame.Offset;
                if (geometricFrame.PhysicalObject != null)
                {
                    // Load data is copied only when a physical object exists. Otherwise the new
                    // object keeps whatever load data it was created with.
                    newBase.LoadData = geometricFrame.PhysicalObject.DefaultLoadData;
                }

                // GeometricFrame must be set before this line, because GetDefaultBaseToolName
                // builds "root.frame" from it, for example "Cell.Frame1". Without it, the name
                // would fall back to the reference's own empty display name.
                newBase.SetDefaultName(GetDefaultBaseToolName(newBase));

                newBase.Index = Math.Max(index, 0);
                // The base goes into geometric state 0 only, which is the same state the
                // controller queries read.
                newFrameReference = kinematicNode.GeometricStates[0].FrameReferences.Add(newBase);
                // Runs inside the same transaction, so the new reference and any added motion
                // master are applied together.
                EnsureMotionMasterRelationForReference(newBase);

                // Reached only when every step above succeeded. An exception leaves the using
                // block without EndUpdate.
                osTrans.EndUpdate();
            }
            
            return newFrameReference;
        }

        /// <summary>
        /// Named, indexed overload with strict validation. It throws on a null robot, a missing
        /// geometric state, an uninitialised list or a missing controller, and on an index that is
        /// already used or above the limit. Unlike the geometric-frame overload, it sets neither
        /// GeometricFrame nor a motion-master relation.
        /// </summary>
        public IFrameReference CreateBase(IKinematicMachine robot, int index, string name, Frame frame)
        {
            if (robot == null)
            {
                throw new ArgumentNullException("robot");
            }

            IKinematicNode kinematicNode = robot.GetDefaultEndnode();

            if (kinematicNode.GeometricStates.Count == 0)
            {
                throw new InvalidOperationException("At least one kinematic node is missing a geometric state to add frame reference");
            }

            // The list is captured before the transaction. The new base is added to it below.
            var frameReferences = kinematicNode.GeometricStates[0].FrameReferences;

            if (frameReferences == null)
            {
                throw new InvalidOperationException("Geometric state does not contain a initialized list of frame references.");
            }

            if (robot.Controller == null)
            {
                throw new ArgumentException("Robot controller not found", "Controller");
            }

            // Check if already occupied
            if (GetBases(robot.Controller).Any(r => r.Index == index))
            {
                throw new InvalidOperationException("The specified index is already in use");
            }

            // The limit is inclusive. With the default 32, index 32 passes (32 < 32 is false) and
            // 33 throws. No lower bound is checked, so 0 or negative indices are accepted.
            if (GetBasesCount(robot.Controller) < index)
            {
                throw new ArgumentOutOfRangeException("index", index, "Specified index is higher than the maximum number of allowed tools");
            }

            // Whitespace-only or null names show as "<unnamed>" in the transaction label only.
            using (OsTrans osTrans = new OsTrans(ObjectStore, "Create base '" + (!string.IsNullOrWhiteSpace(name) ? name : "<unnamed>") + "'"))
            {
                IFrameReference frameReference;

                // Names that are null, empty or whitespace use the untyped creation path. Any
                // other name is passed to the typed named creation.
                if (!string.IsNullOrWhiteSpace(name))
                {
                    frameReference = ObjectStore.CreateDomainObject<IFrameReference>(name);
                }
                else
                {
                    frameReference = (IFrameReference)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IFrameReference));
                }

                if (frameReference == null)
                {
                    throw new InvalidOperationException("Base was not created but expected.");
                }

                // Name and the default name both receive the caller's string unchanged, including
                // null or whitespace.
                frameReference.Name = name;
                frameReference.Index = index;
                frameReference.Frame = frame;
                frameReference.SetDefaultName(name);

                frameReferences.Add(frameReference);

                osTrans.EndUpdate();

                // The return value is produced inside the using block, so the transaction is
                // disposed after EndUpdate has run.
                return frameReference;
            }
        }

        public ITcpReference CreateTool(IKinematicMachine robot, IGeometricTcp geometricTcp)
        {
            // Index 0 marks the tool as unassigned for GetUnassignedTools.
            return CreateTool(robot, geometricTcp, 0);
        }

        /// <summary>
        /// Returns null when the TCP is already referenced in any geometric state of the default
        /// end node. Negative indices become 0, and neither occupancy nor the tools limit is
        /// checked.
        /// </summary>
        public ITcpReference CreateTool(IKinematicMachine robot, IGeometricTcp geometricTcp, int index)
        {
            IKinematicNode kinematicNode = robot.GetDefaultEndnode();

            if (CheckIfTcpExists(kinematicNode, geometricTcp))
            {
                return null;
            }

            using (OsTrans osTrans = new OsTrans(ObjectStore, "CreateTool"))
            {
                var newTool = (ITcpReference)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ITcpReference));

                newTool.Tcp = geometricTcp;
                // The initial Frame value is taken from the TCP's Offset.
                newTool.Frame = geometricTcp.Offset;

                //Copy from LDD if existent else copy from physical object
                if (!IsLoadDataEmpty(geometricTcp.DefaultLoadData))
                {
                    newTool.LoadData = geometricTcp.DefaultLoadData;
                }
                else if (geometricTcp.PhysicalObject != null && !(geometricTcp.PhysicalObject is IKinematicMachine) && !(geometricTcp.PhysicalObject is IKinematicNode))
                {
                    newTool.LoadData = geometricTcp.PhysicalObject.DefaultLoadData;
                }

                // Tcp is set above, so the default name becomes "root.tcp", for example
                // "Gripper.TCP1".
                newTool.SetDefaultName(GetDefaultBaseToolName(newTool));

                newTool.Index = Math.Max(index, 0);

                // The reference returned by Add is the one that is linked as motion master and
                // returned.
                var newReference = kinematicNode.GeometricStates[0].TcpReferences.Add(newTool);
                EnsureMotionMasterRelationForReference(newReference);

                osTrans.EndUpdate();

                return newReference;
            }
        }

        /// <summary>
        /// Indexed, named tool creation. It validates the robot, end node, geometric state and
        /// list, checks that the index is free and within GetToolsCount, and sets Frame and
        /// LoadData, but not Tcp.
        /// </summary>
        public ITcpReference CreateTool(IKinematicMachine robot, int index, string name, Frame frame, LoadData loadData)
        {
            if (robot == null)
            {
                throw new ArgumentNullException("robot");
            }

            IKinematicNode kinematicNode = robot.GetDefaultEndnode();

            if (kinematicNode == null)
            {
                throw new InvalidOperationException("No kinematic nodes on machine to add TCP reference");
            }

            if (kinematicNode.GeometricStates.Count == 0)
            {
                throw new InvalidOperationException("At least one kinematic node is missing a geometric state to add TCP reference");
            }

            Syritia.ObjectStore.DomainObjects.IDomainObjectList<ITcpReference> tcpReferences = kinematicNode.GeometricStates[0].TcpReferences;

            if (tcpReferences == null)
            {
                throw new InvalidOperationException("Geometric state does not contain a initialized list of tcp references.");
            }

            // Check if already occupied
            if (tcpReferences.Any((ITcpReference r) => r.Index == index))
            {
                throw new InvalidOperationException("The specified index is already in use");
            }

            // Check against the number of available tools
            if (GetToolsCount(robot.Controller) < index)
            {
                throw new ArgumentOutOfRangeException("index", index, "Specified index is higher than the maximum number of allowed tools");
            }

            using (OsTrans osTrans = new OsTrans(ObjectStore, "Create base '" + (!string.IsNullOrWhiteSpace(name) ? name : "<unnamed>") + "'"))
            {
                // This test uses IsNullOrEmpty, unlike the label above. A whitespace-only name
                // therefore takes the named creation path while the label shows "<unnamed>".
                var newObject = !string.IsNullOrEmpty(name) ? ObjectStore.CreateDomainObject<ITcpReference>(name) : (ITcpReference)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ITcpReference));

                if (newObject == null)
                {
                    throw new InvalidOperationException("Tool was not created but expected.");
                }

                // Unlike the base overload, Name is not assigned directly here. Only
                // SetDefaultName receives the caller's string.
                newObject.SetDefaultName(name);

                newObject.Index = index;
                newObject.Frame = frame;
                newObject.LoadData = loadData;

                tcpReferences.Add(newObject);

                osTrans.EndUpdate();

                return newObject;
            }
        }

        /// <summary>
        /// Opens an outer transaction around the five-argument creation, which has its own
        /// transaction, so that Ldc is set within the same outer scope. Exceptions from that
        /// creation propagate before Ldc is touched.
        /// </summary>
        public ITcpReference CreateTool(IKinematicMachine robot, int index, string name, Frame frame, LoadData loadData, LdcReaction loadDataCheck)
        {
            using (OsTrans osTrans = new OsTrans(ObjectStore, string.Format("Complete created base '#{0} {1}' with LoadDataCheck information '{2}'", index, name, loadDataCheck)))
            {
                var tcp = CreateTool(robot, index, name, frame, loadData);
                tcp.Ldc = loadDataCheck;

                osTrans.EndUpdate();

                return tcp;
            }
        }

        /// <summary>
        /// Same as the Ldc overload, but it also sets LoadMode inside the outer transaction.
        /// </summary>
        public ITcpReference CreateTool(IKinematicMachine robot, int index, string name, Frame frame, LoadData loadData, LdcReaction loadDataCheck, LoadDataMode loadMode)
        {
            using (OsTrans osTrans = new OsTrans(ObjectStore, string.Format("Complete created tool '#{0} {1}' with LoadDataCheck information '{2}' and LDD mode {3}", index, name, loadDataCheck, loadMode)))
            {
                var tcp = CreateTool(robot, index, name, frame, loadData);
                tcp.Ldc = loadDataCheck;
                tcp.LoadMode = loadMode;

                osTrans.EndUpdate();

                return tcp;
            }
        }

        /// <summary>
        /// Frame references first have their external offset driver connections removed. Then every
        /// reference, frame or TCP, is removed through its own Remove.
        /// </summary>
        public void Delete([NotNull] IFrameTcpBaseReference frameOrTcpReference)
        {
            if (frameOrTcpReference == null)
            {
                throw new ArgumentNullException("frameOrTcpReference");
            }

            var frameReference = frameOrTcpReference as IFrameReference;
            if (frameReference != null)
            {
                // delete external offset driver connections that are BASEd on this base before reseting the base 
                DeleteExternalOffsetDriverConnections(frameReference);
            }

            frameOrTcpReference.Remove();
        }

        /// <summary>
        /// Runs the delete command from the object store's command provider once per external
        /// offset driver connection on the base. A sink that is not an IExternalOffsetDriver is
        /// passed as null.
        /// </summary>
        private void DeleteExternalOffsetDriverConnections(IFrameReference reference)
        {
            var deleteExternalOffsetDriverConnection = ObjectStore.GetService<ICommandProvider>().GetCommand<IDeleteExternalOffsetDriverConnection>();

            foreach (var externalOffsetDriverConnection in reference.GetConnections<IExternalOffsetDriverConnection>())
            {
                deleteExternalOffsetDriverConnection.Execute(reference, externalOffsetDriverConnection.Sink as IExternalOffsetDriver);
            }
        }

        /// <summary>
        /// Gets all external tcp references.
        /// </summary>
        public IList<ITcpReference> GetAllExternalTcpReferences(IDeviceController controller)
        {
            // Sorted ascending by Index and copied into a new list, so later model changes do not
            // alter the result.
            return GetTcpReferencesForController(controller, TcpReferenceType.ExternalTool).OrderBy(r => r.Index).ToList();
        }

        public IList<ITcpReference> GetAllNonExternalTcpReferences(IDeviceController controller)
        {
            // Everything except ExternalTool, including Undefined-typed references, sorted by
            // Index.
            return GetAllTcpReferencesForController(controller).Where(r => r.Type != TcpReferenceType.ExternalTool).OrderBy(r => r.Index).ToList();
        }

        public IList<ITcpReference> GetAllTcpReferences(IDeviceController controller)
        {
            return GetAllTcpReferencesForController(controller).OrderBy(r => r.Index).ToList();
        }

        /// <summary>
        /// Gets all undefined tools.
        /// </summary>
        /// <param name="controller">The controller providing the tools.</param>
        public IList<ITcpReference> GetAllUndefinedTools(IDeviceController controller)
        {
            // Returns the ProbeInteracting TCP references, sorted by Index.
            return GetTcpReferencesForController(controller, TcpReferenceType.ProbeInteracting).OrderBy(r => r.Index).ToList();
        }

        /// <summary>
        /// Gets the tools that are not assigned to a valid index (index lower equal 0).
        /// The user can assign the tool manually to an index.
        /// </summary>
        /// <param name="controller">Controller device the tools are contained</param>
        /// <returns>List of tool references</returns>
        /// <remarks>
        /// Is used in Master/Slave mode to create unnamed tool instances.
        /// The user has to specify the device the tool belongs to manually.
        /// Otherwise the tool is deleted the next time the configuration is loaded.
        /// </remarks>
        public IList<ITcpReference> GetUnassignedTools(IDeviceController controller)
        {
            // Indices of 0 or less count as unassigned. The cast keeps only TCP references, so
            // Workpiece frame references from GetTools are dropped.
            return GetTools(controller).Where(t => t.Index <= 0).OfType<ITcpReference>().ToList();
        }

        /// <summary>
        /// Gets all undefined bases.
        /// </summary>
        /// <param name="controller">The controller providing the bases.</param>
        public IList<IFrameReference> GetAllUndefinedBases(IDeviceController controller)
        {
            // Returns the Measurement frame references, sorted by Index.
            return GetFrameReferencesForController(controller, FrameReferenceType.Measurement).OrderBy(r => r.Index).ToList();
        }

        /// <summary>
        /// Gets the bases that are not assigned to a valid index (index lower equal 0).
        /// The user can assign the base manually to an index.
        /// </summary>
        /// <param name="controller">Controller device the bases are contained</param>
        /// <returns>List of frame references</returns>
        /// <remarks>
        /// Is used in Master/Slave mode to create unnamed base instances.
        /// The user has to specify the device the base belongs to manually.
        /// Otherwise the base is deleted the next time the configuration is loaded.
        /// </remarks>
        public IList<IFrameReference> GetUnassignedBases(IDeviceController controller)
        {
            // OfType keeps only frame references, so ExternalTool TCP bases with index 0 or less
            // are not returned. The result is in controller order, not sorted.
            return GetBases(controller).Where(t => t.Index <= 0).OfType<IFrameReference>().ToList();
        }

        /// <summary>
        /// Gets all the standard- and workpiece frame references.
        /// </summary>
        public IList<IFrameReference> GetAllFrameReferences(IDeviceController controller)
        {
            // Measurement frame references are not included. The result is sorted by Index.
            return GetFrameReferencesForController(controller, FrameReferenceType.Standard, FrameReferenceType.Workpiece).OrderBy(r => r.Index).ToList();
        }

        /// <summary>
        /// Gets all workpiece frame references.
        /// </summary>
        public IList<IFrameReference> GetAllWorkpieceReferences(IDeviceController controller)
        {
            return GetFrameReferencesForController(controller, FrameReferenceType.Workpiece).OrderBy(r => r.Index).ToList();
        }

        /// <summary>
        /// Gets all non workpiece, ie standard frame references.
        /// </summary>
        public IList<IFrameReference> GetAllNonWorkpieceReferences(IDeviceController controller)
        {
            return GetFrameReferencesForController(controller, FrameReferenceType.Standard).OrderBy(r => r.Index).ToList();
        }

        /// <summary>
        /// Gets the indices not used by a base.
        /// </summary>
        public IList<int> GetBaseAvailableIndixes(IDeviceController controller)
        {
            // The candidates are 1 through the bases limit, minus indices in use. Example: limit
            // 32 with used {1, 3, 40} gives 2, 4 to 32, that is 30 values; 40 lies outside the
            // range and does not matter.
            var usedIndices = GetBases(controller).Select(r => r.Index).ToList();

            var basesCount = GetBasesCount(controller);
            return Enumerable.Range(1, basesCount).Where(v => !(usedIndices.Contains(v))).ToList();
        }

        /// <summary>
        /// Gets the number of bases to use for indexing.
        /// </summary>
        public int GetBasesCount(IDeviceController deviceController)
        {
            // The stored property value wins even when it is below the default. Only SetBasesCount
            // clamps.
            if (deviceController.PropertiesRoot.ContainsProperty(BasesCountProperty))
            {
                return deviceController.PropertiesRoot.GetValue<int>(BasesCountProperty);
            }

            return DefaultBaseCount;
        }

        /// <summary>
        /// Builds "rootName.ownName" from the linked geometric frame or TCP. An unnamed part shows
        /// Resources.NoName, and a null root gives an empty prefix such as ".Frame1". A reference
        /// without a link falls back to its own name.
        /// </summary>
        public string GetDefaultBaseToolName(IFrameTcpBaseReference reference)
        {
            var frameReference = reference as IFrameReference;
            if (frameReference != null && frameReference.GeometricFrame != null)
            {
                return string.Format("{0}.{1}", GetName(frameReference.GeometricFrame.PhysicalRootObject), GetName(frameReference.GeometricFrame));
            }

            var tcpReference = reference as ITcpReference;
            if (tcpReference != null && tcpReference.Tcp != null)
            {
                return string.Format("{0}.{1}", GetName(tcpReference.Tcp.PhysicalRootObject), GetName(tcpReference.Tcp));
            }

            return GetName(reference);
        }

        public bool HasMultipleEndObjects(IPhysicalObject physicalObject)
        {
            // True only when the root is a kinematic machine with multiple transformations.
            return physicalObject.PhysicalRootObject is IKinematicMachine robot && robot.IsMultiTrafoKinematic();
        }

        public IPhysicalObject GetEndObject(IPhysicalObject physicalObject)
        {
            // Objects not rooted in a kinematic machine are their own end object. For a machine,
            // the default end node is returned, whichever part of it was passed.
            if (!(physicalObject.PhysicalRootObject is IKinematicMachine robot))
            {
                return physicalObject;
            }

            var endNode = robot.DefaultEndNode();
            return endNode;
        }

        public IKinematicMachine GetHoldingMachine(IPhysicalObject physicalToolObject)
        {
            return physicalToolObject.GetHoldingMachine();
        }

        public IList<IPhysicalObject> GetEndObjects(IPhysicalObject physicalObject)
        {
            // Always returns a new list. Multi-transformation machines give all end nodes, other
            // machines give only the default end node, and anything else gives the object itself.
            if (physicalObject.PhysicalRootObject is IKinematicMachine robot)
            {
                if (robot.IsMultiTrafoKinematic())
                {
                    return new List<IPhysicalObject>(robot.EndNodes());
                }
                return new List<IPhysicalObject> { robot.DefaultEndNode() };
            }

            return new List<IPhysicalObject> { physicalObject };
        }

        public IPhysicalObject GetOwner(IFrameTcpBaseReference reference)
        {
            return reference.PhysicalRootObject;
        }

        /// <summary>
        /// Gets the indices not used by a tool.
        /// </summary>
        public IList<int> GetToolAvailableIndixes(IDeviceController controller)
        {
            // GetTools includes Workpiece frame references, so their indices also count as used
            // tool slots. Candidates run from 1 to the tools limit.
            var usedIndices = GetTools(controller).Select(r => r.Index).ToList();

            var toolsCount = GetToolsCount(controller);
            return Enumerable.Range(1, toolsCount).Where(v => !(usedIndices.Contains(v))).ToList();
        }

        /// <summary>
        /// Gets the number of tools to use for indexing.
        /// </summary>
        public int GetToolsCount(IDeviceController deviceController)
        {
            // As with bases, a stored value is returned even if it is below the default.
            if (deviceController.PropertiesRoot.ContainsProperty(ToolCountProperty))
            {
                return deviceController.PropertiesRoot.GetValue<int>(ToolCountProperty);
            }

            return DefaultToolsCount;
        }

        public void ImportToolsBasesFromConfigFile(IDeviceController controller, bool force)
        {
            // Without an injected back-to-model action, the import returns without doing anything.
            if (BackToModelMethod == null)
            {
                return;
            }
            BackToModelMethod(controller, force);
        }

        public IEnumerable<int> GetToolsCountRange()
        {
            // Inclusive range from the default to 128. Range(16, 113) yields 16 through 128.
            return Enumerable.Range(DefaultToolsCount, 128 - DefaultToolsCount + 1);
        }

        public IEnumerable<int> GetBasesCountRange()
        {
            // Range(32, 97) yields 32 through 128.
            return Enumerable.Range(DefaultBaseCount, 128 - DefaultBaseCount + 1);
        }

        public bool IsExternalTool(ITcpReference reference)
        {
            return reference.Type == TcpReferenceType.ExternalTool;
        }
        
        /// <summary>
        /// Measurement pins and mountable tips are never external. A TCP with no physical root, or
        /// one not held by a robot, is external. Otherwise it is external only when its holding
        /// robot belongs to another controller.
        /// </summary>
        public bool IsExternalTool(IDeviceController controller, IGeometricTcp tcp)
        {
            if (tcp == null || tcp.Type == TcpType.MeasurementPin || tcp.Type == TcpType.MountableTip)
            {
                return false;
            }

            var physicalObject = tcp.PhysicalRootObject;

            if (physicalObject == null)
            {
                return true;
            }

            var kinematicMachine = physicalObject.GetHoldingMachine();

            if (kinematicMachine == null || !kinematicMachine.IsRobot)
            {
                return true;
            }

            return !Equals(kinematicMachine.Controller, controller);
        }

        public bool IsWorkPiece(IFrameReference reference)
        {
            return reference.Type == FrameReferenceType.Workpiece;
        }

        /// <summary>
        /// True only when the frame sits on something held by a robot of this same controller. Null
        /// frames and frames with no root or no holding robot give false.
        /// </summary>
        public bool IsWorkPiece(IDeviceController controller, IGeometricFrame frame)
        {
            if (frame == null)
            {
                return false;
            }

            var physicalObject = frame.PhysicalRootObject;

            if (physicalObject == null)
            {
                return false;
            }

            var kinematicMachine = physicalObject.GetHoldingMachine();

            if (kinematicMachine == null || !kinematicMachine.IsRobot)
            {
                return false;
            }

            return Equals(kinematicMachine.Controller, controller);
        }

        /// <summary>
        /// A frame can become a base when it is not a workpiece of this controller, its owner
        /// shares the controller or team, and no non-Undefined frame reference of the controller
        /// already points to it.
        /// </summary>
        public bool IsFrameAllowedAsBase(IGeometricFrame frame, IDeviceController targetController)
        {
            if (frame == null)
            {
                return false;
            }

            if (IsWorkPiece(targetController, frame))
            {
                return false;
            }

            if (!AreFromSameControllerOrTeam(frame.PhysicalObject, targetController))
            {
                return false;
            }

            return !CheckIfFrameExists(targetController, frame);
        }

        /// <summary>
        /// The mirror of IsFrameAllowedAsBase: the frame must be a workpiece of this controller,
        /// and the same team and duplicate rules apply.
        /// </summary>
        public bool IsFrameAllowedAsTool(IGeometricFrame frame, IDeviceController targetController)
        {
            if (frame == null)
            {
                return false;
            }

            if (!IsWorkPiece(targetController, frame))
            {
                return false;
            }

            if (!AreFromSameControllerOrTeam(frame.PhysicalObject, targetController))
            {
                return false;
            }

            return !CheckIfFrameExists(targetController, frame);
        }

        /// <summary>
        /// Skips everything when DataEquals finds no difference. Otherwise it writes all fields in
        /// one transaction and then raises FrameChanged with a snapshot of the previous values.
        /// </summary>
        public void UpdateFrame([NotNull] IFrameTcpBaseReference frame, [NotNull] FrameChangeDescription data, FrameChangeParameters parameters)
        {
            if (frame == null)
            {
                throw new ArgumentNullException("frame");
            }

            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (DataEquals(frame, data))
            {
                return;
            }

            // The snapshot holds display name, index, frame, load data and Ldc. LoadMode, the
            // user-defined flag and the geometric link are not part of it.
            var oldData = new FrameChangeDescription
            {
                DisplayName = frame.DisplayName,
                Index = frame.Index,
                Frame = frame.Frame,
                LoadData = frame.LoadData,
                Ldc = frame.Ldc
            };

            using (OsTrans trans = new OsTrans(ObjectStore, "FrameDataUpdate"))
            {
                frame.DisplayName = data.DisplayName;
                frame.Index = data.Index;
                frame.Frame = data.Frame;
                frame.LoadData = data.LoadData;
                frame.Ldc = data.Ldc;
                frame.LoadMode = data.LoadMode;
                // Stored as metadata. DataEquals treats a missing entry as false.
                frame.PropertiesRoot.SetMetaDataValue("IsUserdefined", data.UserDefinedName);

                var tcpReference = frame as ITcpReference;
                if (tcpReference != null)
                {
                    // The link is replaced with the supplied value even when that value is null.
                    // Frame references get the same treatment for GeometricFrame below.
                    tcpReference.Tcp = data.GeometricTcp;
                }

                var frameReference = frame as IFrameReference;
                if (frameReference != null)
                {
                    frameReference.GeometricFrame = data.GeometricFrame;
                }

                trans.EndUpdate();
            }

            // Raised after the using block has ended, so handlers run outside the update
            // transaction.
            RaiseFrameChanged(new FrameChangedEventArgs(frame, oldData, parameters));
        }

        /// <summary>
        /// Throws on null. TCP types and frame types are each mapped to "BASE", "TCP" or "NONE".
        /// Undefined types and references that are neither TCP nor frame references return null.
        /// </summary>
        public string GetInterpolationMode(IFrameTcpBaseReference frameOrTcpReference)
        {
            if (frameOrTcpReference == null)
            {
                throw new ArgumentNullException("frameOrTcpReference");
            }

            var tcpReference = frameOrTcpReference as ITcpReference;
            if (tcpReference != null)
            {
                switch (tcpReference.Type)
                {
                    case TcpReferenceType.ToolInteracting:
                        return "BASE";

                    case TcpReferenceType.ExternalTool:
                        return "TCP";

                    case TcpReferenceType.ProbeInteracting:
                        return "NONE";

                    case TcpReferenceType.Measurement:
                        return "BASE";

                    case TcpReferenceType.Standard:
                        return "BASE";
                }
            }

            var frameReference = frameOrTcpReference as IFrameReference;
            if (frameReference != null)
            {
                switch (frameReference.Type)
                {
                    case FrameReferenceType.Standard:
                        return "BASE";

                    case FrameReferenceType.Workpiece:
                        return "TCP";

                    case FrameReferenceType.Measurement:
                        return "NONE";
                }
            }

            return null;
        }

        /// <summary>
        /// Requires the owner's root machine to be on exactly this controller; team membership is
        /// not enough here. Workpieces are then excluded.
        /// </summary>
        public bool IsFrameReferenceAllowedAsBase(IFrameReference frameReference, IDeviceController targetController)
        {
            if (!AreFromSameController(frameReference.PhysicalObject, targetController))
            {
                return false;
            }

            return !IsWorkPiece(frameReference);
        }

        public bool IsFrameReferenceAllowedAsTool(IFrameReference frameReference, IDeviceController controller)
        {
            // The same strict controller match as the base check, but only workpieces qualify.
            return AreFromSameController(frameReference.PhysicalObject, controller) && IsWorkPiece(frameReference);
        }

        /// <summary>
        /// The TCP must count as external for the target controller, its owner must share the
        /// controller or team, and no non-Undefined TCP reference of the controller may already
        /// point to it.
        /// </summary>
        public bool IsTcpAllowedAsBase(IGeometricTcp tcp, IDeviceController targetController)
        {
            if (tcp == null)
            {
                return false;
            }

            if (!IsExternalTool(targetController, tcp))
            {
                return false;
            }

            if (!AreFromSameControllerOrTeam(tcp.PhysicalObject, targetController))
            {
                return false;
            }

            return !CheckIfTcpExists(targetController, tcp);
        }

        /// <summary>
        /// The mirror of IsTcpAllowedAsBase: non-external TCPs only, with the same team and
        /// duplicate rules.
        /// </summary>
        public bool IsTcpAllowedAsTool(IGeometricTcp tcp, IDeviceController targetController)
        {
            if (tcp == null)
            {
                return false;
            }

            if (IsExternalTool(targetController, tcp))
            {
                return false;
            }

            if (!AreFromSameControllerOrTeam(tcp.PhysicalObject, targetController))
            {
                return false;
            }

            return !CheckIfTcpExists(targetController, tcp);
        }

        public bool IsTcpReferenceAllowedAsBase(ITcpReference tcpReference, IDeviceController targetController)
        {
            // Only ExternalTool references can be bases. The owner's root machine must be on
            // exactly the target controller.
            if (!IsExternalTool(tcpReference))
            {
                return false;
            }

            return AreFromSameController(tcpReference.PhysicalObject, targetController);
        }

        public bool IsTcpReferenceAllowedAsTool(ITcpReference tcpReference, IDeviceController targetController)
        {
            if (IsExternalTool(tcpReference))
            {
                return false;
            }

            return AreFromSameController(tcpReference.PhysicalObject, targetController);
        }

        /// <summary>
        /// Both limits are written one after the other without a transaction of their own, each
        /// with the minimum clamp.
        /// </summary>
        public void SetToolsBasesCount(IDeviceController controller, int toolsCount, int basesCount)
        {
            SetToolsCount(controller, toolsCount);
            SetBasesCount(controller, basesCount);
        }

        public void SetToolsCount(IDeviceController controller, int count)
        {
            // Values below the default are raised to it. For example, 10 is stored as 16, and
            // larger values are stored as given.
            controller.PropertiesRoot.SetValue(ToolCountProperty, Math.Max(count, DefaultToolsCount));
        }

        public void SetBasesCount(IDeviceController controller, int count)
        {
            // For example, 20 is stored as 32.
            controller.PropertiesRoot.SetValue(BasesCountProperty, Math.Max(count, DefaultBaseCount));
        }

        public bool IsMeasurementPin(IGeometricTcp tcp)
        {
            return tcp != null && tcp.Type == TcpType.MeasurementPin;
        }

        public bool IsFlangeBase(IGeometricFrame frame)
        {
            // A frame whose type is KinematicNode counts as a flange base. Null gives false.
            return frame != null && frame.Type == GeometricFrameType.KinematicNode;
        }

        /// <summary>
        /// Finds the machine behind the referenced object: the object itself if it is a machine,
        /// else the machine holding it. When that machine differs from the reference's owning robot
        /// and neither holds the other, it is added once to the robot's MotionMasters. This opens
        /// no transaction, so callers wrap it.
        /// </summary>
        public void EnsureMotionMasterRelationForReference(IFrameTcpBaseReference frameOrTcpReference)
        {
            var masterKinematicMachine = frameOrTcpReference.ReferencedObject as IKinematicMachine;
            if (masterKinematicMachine == null)
            {
                masterKinematicMachine = frameOrTcpReference.ReferencedObject?.GetHoldingMachine();
            }

            if (masterKinematicMachine == null)
            {
                return;
            }

            var masterRobot = frameOrTcpReference.PhysicalRootObject as IKinematicMachine;

            if (masterRobot == null || !masterRobot.IsRobot)
            {
                return;
            }

            // A reference pointing into its own robot needs no motion master.
            if (masterRobot == masterKinematicMachine)
            {
                return;
            }

            if (masterKinematicMachine.GetHoldingMachine() == masterRobot || masterRobot.GetHoldingMachine() == masterKinematicMachine)
            {
                // If the referenced KinematicMachine is a slave for the physical robot or the physical robot itself is a slave for the referenced robot, there is no need to establish a MotionMaster relation.
                return;
            }

            IDomainObjectList<IKinematicMachine> motionMasters = masterRobot.MotionMasters;
            // The Contains check keeps repeated calls from adding the same master twice.
            if (!motionMasters.Contains(masterKinematicMachine))
            {
                motionMasters.Add(masterKinematicMachine);
            }
        }

        public bool IsMultiTrafoKinematic(IGeometricFrame geometricFrame)
        {
            return geometricFrame.PhysicalRootObject is IKinematicMachine robot && robot.IsMultiTrafoKinematic();
        }

        public bool IsMultiTrafoKinematic(IGeometricTcp tcp)
        {
            return tcp.PhysicalRootObject is IKinematicMachine robot && robot.IsMultiTrafoKinematic();
        }

        public string GetOwnerDescription(IGeometricFrame geometricFrame)
        {
            // On multi-transformation machines the description combines transformation name and
            // node identifier. If the name already ends with the identifier, the name alone is
            // returned. For example, "Trafo_E1" with "E1" stays "Trafo_E1", while "Trafo" with
            // "E1" becomes "Trafo E1".
            if (geometricFrame.PhysicalObject is IKinematicNode node && node.KinematicMachine.IsMultiTrafoKinematic())
            {
                var transformationName = node.GetTransformationName();
                var nodeName = node.GetIdentifier();
                if (transformationName.EndsWith(nodeName))
                {
                    return transformationName;
                }

                return transformationName + " " + nodeName;
            }

            // Other owners use their display name. A missing owner gives an empty string.
            return geometricFrame.PhysicalObject?.DisplayName ?? string.Empty;
        }

        public string GetOwnerDescription(IGeometricTcp tcp)
        {
            // Same naming rule as the frame overload, applied to the TCP's physical object.
            if (tcp.PhysicalObject is IKinematicNode node && node.KinematicMachine.IsMultiTrafoKinematic())
            {
                var transformationName = node.GetTransformationName();
                var nodeName = node.GetIdentifier();
                if (transformationName.EndsWith(nodeName))
                {
                    return transformationName;
                }

                return transformationName + " " + nodeName;
            }

            return tcp.PhysicalObject?.DisplayName ?? string.Empty;
        }

        protected virtual void RaiseFrameChanged(FrameChangedEventArgs e)
        {
            // Copies the handler to a local before the null check, so an unsubscribe between the
            // check and the call cannot leave a null delegate to invoke.
            EventHandler<FrameChangedEventArgs> handler = FrameChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private static bool AreFromSameController(IPhysicalObject physicalObject, IDeviceController targetController)
        {
            // Objects whose root is not a kinematic machine never match any controller here.
            var kinematicMachine = physicalObject.PhysicalRootObject as IKinematicMachine;

            return (kinematicMachine != null && targetController.Equals(kinematicMachine.Controller));
        }

        public bool IsCodeCompletionEnabledOnToolBaseReset
        {
            // Reports false when no configuration was injected.
            get { return configurationService != null && configurationService.IsCodeGenerationEnabledOnReset; }
            set { configurationService.IsCodeGenerationEnabledOnReset = value; }
        }

        public bool IsMessageSuppressedOnToolBaseReset
        {
            // Reports false when no configuration was injected.
            get { return configurationService != null && configurationService.SuppressDeleteItemMessage; }
            set { configurationService.SuppressDeleteItemMessage = value; }
        }

        private static bool AreFromSameControllerOrTeam(IPhysicalObject physicalObject, IDeviceController targetController)
        {
            // Unlike AreFromSameController, objects not rooted in a machine are accepted for any
            // controller. Otherwise the controllers must match, or both must share a non-null
            // Team.
            var kinematicMachine = physicalObject.PhysicalRootObject as IKinematicMachine;

            if (kinematicMachine == null)
            {
                return true;
            }

            if (targetController.Equals(kinematicMachine.Controller))
            {
                return true;
            }

            return targetController.Team != null && targetController.Team == kinematicMachine.Controller.Team;
        }

        private static bool CheckIfFrameExists(IDeviceController controller, IGeometricFrame geometricFrame)
        {
            // Undefined-typed references are ignored. The geometric frame is compared by reference
            // identity, because == on interface types compares references.
            return (GetAllFrameReferencesForController(controller).Where(r => r.Type != FrameReferenceType.Undefined).Any(f =>  f.GeometricFrame == geometricFrame));
        }

        private static bool CheckIfFrameExists(IKinematicNode endnode, IGeometricFrame geometricFrame)
        {
            // Checks every geometric state of this one node, Undefined references included, unlike
            // the controller overload, which only sees state 0.
            foreach (IGeometricState geometricState in endnode.GeometricStates)
            {
                if (geometricState.FrameReferences.Any(frameReference => frameReference.GeometricFrame == geometricFrame))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool CheckIfTcpExists(IDeviceController controller, IGeometricTcp geometricTcp)
        {
            // Like the frame check: Undefined references are skipped and TCPs are matched by
            // reference identity.
            return (GetAllTcpReferencesForController(controller).Where(t => t.Type != TcpReferenceType.Undefined).Any(tr => tr.Tcp == geometricTcp));
        }

        private static bool CheckIfTcpExists(IPhysicalObject endNode, IGeometricTcp geometricTcp)
        {
            // Scans all geometric states of the given node for any reference to this TCP, whatever
            // its type.
            foreach (IGeometricState geometricState in endNode.GeometricStates)
            {
                if (geometricState.TcpReferences.Any(r => r.Tcp == geometricTcp))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets all frame references for a controller.
        /// </summary>
        private static IEnumerable<IFrameReference> GetAllFrameReferencesForController(IDeviceController controller)
        {
            // Lazy walk over the controller's active devices that are kinematic machines, then
            // every end node of each, reading only geometric state 0. It assumes each end node has
            // at least one geometric state.
            foreach (var robot in controller.ActiveDevices.OfType<IKinematicMachine>())
            {
                foreach (var endNode in robot.EndNodes())
                {
                    foreach (var frameReference in endNode.GeometricStates[0].FrameReferences)
                    {
                        yield return frameReference;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all TCP references for a controller.
        /// </summary>
        private static IEnumerable<ITcpReference> GetAllTcpReferencesForController(IDeviceController controller)
        {
            // Same walk as for frame references, but yields TCP references.
            foreach (var robot in controller.ActiveDevices.OfType<IKinematicMachine>())
            {
                foreach (var endNode in robot.EndNodes())
                {
                    foreach (var tcpReference in endNode.GeometricStates[0].TcpReferences)
                    {
                        yield return tcpReference;
                    }
                }
            }
        }

        private static IEnumerable<IFrameReference> GetFrameReferencesForController(IDeviceController controller, params FrameReferenceType[] filter)
        {
            // Keeps references whose type is one of the given types. An empty filter yields
            // nothing.
            return GetAllFrameReferencesForController(controller).Where(tcpReference => filter.Contains(tcpReference.Type));
        }

        private static string GetName(INamedDomainObject domainObject)
        {
            // A null object gives an empty name, which leaves a bare separator in default names.
            if (domainObject == null)
            {
                return string.Empty;
            }

            return !string.IsNullOrEmpty(domainObject.DisplayName) ? domainObject.DisplayName : Resources.NoName;
        }

        private static IEnumerable<ITcpReference> GetTcpReferencesForController(IDeviceController controller, params TcpReferenceType[] filter)
        {
            // Keeps only TCP references whose type appears in the filter.
            return GetAllTcpReferencesForController(controller).Where(tcpReference => filter.Contains(tcpReference.Type));
        }

        private static bool IsLoadDataEmpty(LoadData loadData)
        {
            // Empty means mass within 1e-10 of zero and both center point and inertia empty. For
            // example, mass 0.5 with zero inertia is not empty.
            return Math.Abs(loadData.Mass) < 1e-10 && loadData.MassCenterPoint.IsEmpty && loadData.Inertia.IsEmpty;
        }

        /// <summary>
        /// Decides whether UpdateFrame would change anything.
        /// </summary>
        private bool DataEquals(IFrameTcpBaseReference frame, FrameChangeDescription newData)
        {
            // Compares every field that UpdateFrame writes, in the same order, using each
            // property's != operator, and returns at the first difference.
            if (frame.DisplayName != newData.DisplayName)
            {
                return false;
            }

            if (frame.Index != newData.Index)
            {
                return false;
            }

            if (frame.Frame != newData.Frame)
            {
                return false;
            }

            if (frame.LoadData != newData.LoadData)
            {
                return false;
            }

            if (frame.Ldc != newData.Ldc)
            {
                return false;
            }

            if (frame.LoadMode != newData.LoadMode)
            {
                return false;
            }

            bool oldUserDefinedState;
            // A missing "IsUserdefined" entry counts as false, so it only differs when the new
            // data sets the flag to true.
            if (frame.PropertiesRoot.TryGetMetaDataValue("IsUserdefined", out oldUserDefinedState))
            {
                if (oldUserDefinedState != newData.UserDefinedName)
                {
                    return false;
                }
            }
            else
            {
                if (newData.UserDefinedName)
                {
                    return false;
                }
            }

            var tcpReference = frame as ITcpReference;
            // For TCP references the linked TCP must also be the same object. For frame references
            // the linked geometric frame is checked the same way below.
            if (tcpReference != null && tcpReference.Tcp != newData.GeometricTcp)
            {
                return false;
            }

            var frameReference = frame as IFrameReference;
            if (frameReference != null && frameReference.GeometricFrame != newData.GeometricFrame)
            {
                return false;
            }

            return true;
        }
    }
}
