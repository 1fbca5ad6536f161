/*
 * Creates new domain objects in a catalog editor's object store and attaches each one under the
 * tree node the caller passes as root. The objects include devices, device interfaces, folders,
 * drives, motors, servos, kinematic nodes, TCPs, signals, options, parameter descriptions and
 * imported files. Most public methods first check the root's type to choose a parent collection.
 * They then work inside a transaction from the store's transaction domain, committing on success
 * and rolling back on an exception. Display names come from one shared AutoVariableSource. Private
 * helpers create, name and place objects, and new drives get a nested tree of default Mada
 * parameters for the drive and its motor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CatalogEditor.Properties;
using BelneVel.BrisaLio;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.WorkVisual;
using IDrive = BelneVel.Atoms.KinematicMachine.IDrive;

namespace BelneVel.CatalogEditor.ObjectStoreLogic
{
    public partial class ObjectCreator
    {
        /// <summary>
        /// Domain object manager taken from the store at construction; several methods create
        /// objects through it, while others go through objectStore.DomainObjectManager.
        /// </summary>
        private readonly IDomainObjectManager manager;
        private readonly IObjectStore objectStore;
        /// <summary>
        /// A single name source shared by every creation call on this instance, so generated names
        /// (base, action, TCP, parameter, profile, node) are produced from the same object.
        /// </summary>
        private readonly AutoVariableSource name = new AutoVariableSource();

        /// <summary>
        /// Backing field for the lazily resolved AccessRightsManager; it stays null until the
        /// property is first read.
        /// </summary>
        private IAccessRightsManager accessRightsManager;

        /// <summary>
        /// The store is the one target for all created objects; the manager field is read from it
        /// here, so the store must already expose its DomainObjectManager when the creator is
        /// built.
        /// </summary>
        public ObjectCreator(IObjectStore objectStore, IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            this.objectStore = objectStore;
            manager = objectStore.DomainObjectManager;
        }

        public IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// Resolved from ServiceProvider on first read and cached; if the service lookup yields
        /// null, the ?? operator makes the next read try again. Replacing ServiceProvider after a
        /// successful read does not change the cached manager.
        /// </summary>
        protected IAccessRightsManager AccessRightsManager
        {
            get
            {
                return accessRightsManager ?? (accessRightsManager = ServiceProvider.GetService<IAccessRightsManager>());
            }
        }

        /// <summary>
        /// Static form used where no ObjectCreator exists. With a null list it creates nothing and
        /// returns null; otherwise the parameter is created in the given store and appended. The
        /// name is used both as display name and as parameter name. The value is stored as object,
        /// so an int or double keeps its boxed runtime type.
        /// </summary>
        public static IMadaParameter CreateMadaParameter(IObjectStore objectStore, IDomainObjectList<IMadaParameter> parameterList, string parameterName, object parameterValue)
        {
            IMadaParameter newParam = null;
            if (parameterList != null)
            {
                var parameter = (IMadaParameter)objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                parameter.DisplayName = parameterName;
                parameter.ParameterName = parameterName;
                parameter.ParameterValue = parameterValue;
                parameterList.Add(parameter);
                newParam = parameter;
            }

            return newParam;
        }

        /// <summary>
        /// Builds a boolean output signal through AddSignalDeclarationCommand, called "New Signal".
        /// The root is offered both as signals group and as parameter description through "as"
        /// casts, so whichever interface it does not implement is passed as null.
        /// </summary>
        public static void CreateSignal(IObjectStore objectStore, IDomainObject root)
        {
            // The value returned here is handed to both commit and rollback, so each ends the
            // scope this call opened.
            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Signal");

            var addSignalDeclarationCommand = new AddSignalDeclarationCommand(objectStore)
            {
                DisplayName = "New Signal",
                IecType = Syritia.Atom.IecType.Bool,
                IOType = Syritia.Atom.IOType.Output,
                SignalsGroup = root as ISignalsGroup,
                ParameterDescription = root as IParameterDescription
            };

            try
            {
                addSignalDeclarationCommand.Execute();

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }
        }

        /// <summary>
        /// A catalog root always puts the device into the solution's working catalog, not into the
        /// root object itself; a folder root adds it to that folder; any other root does nothing.
        /// </summary>
        public void CreateActiveDevice(IDomainObject root)
        {
            if (root is IDomainCatalog)
            {
                CreateObjectInCatalog<IActiveDevice>(Resources.TxtNewActiveDevice);
                return;
            }

            if (root is IDomainCatalogFolder)
            {
                CreateObjectInFolder<IActiveDevice>(root, Resources.TxtNewActiveDevice);
            }
        }

        /// <summary>
        /// Adds a geometric frame to a physical object and references it from a geometric state.
        /// Roots that are not physical objects are ignored.
        /// </summary>
        public void CreateBase(IDomainObject root)
        {
            var newBase = root as IPhysicalObject;

            if (newBase != null)
            {
                var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Base");
                try
                {
                    // Kinematic nodes with fewer than two frames take a fixed-name path; every
                    // other physical object, including a node with two or more frames, gets a
                    // generated base name instead.
                    if (newBase is IKinematicNode && ((IKinematicNode)newBase).GeometricFrames.Count < 2)
                    {
                        var kinematicNode = newBase as IKinematicNode;

                        var frame = kinematicNode.GeometricFrames.AddNew();
                        // The count is read after AddNew, so a node with no frames gets "Flange"
                        // (count 0 becomes 1), and a node with one frame gets "Measurement Pin"
                        // (count 1 becomes 2).
                        if (kinematicNode.GeometricFrames.Count > 1)
                        {
                            frame.DisplayName = "Measurement Pin";
                        }
                        else
                        {
                            frame.DisplayName = "Flange";
                        }

                        frame.InvisibleToUser = false;
                        // Assumes the node already has at least one geometric state; the reference
                        // goes into the first one.
                        var refer = kinematicNode.GeometricStates[0].FrameReferences.AddNew();

                        refer.GeometricFrame = frame;
                        refer.DisplayName = string.Format("Reference {0}", frame.DisplayName);
                    }
                    else
                    {
                        var frame = (IGeometricFrame)objectStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricFrame));
                        frame.DisplayName = name.NextBaseName(newBase);
                        newBase.GeometricFrames.Add(frame);

                        // Uses the first existing state, or creates one when the object has none,
                        // so the new frame always ends up referenced by a state.
                        IGeometricState state;

                        if (newBase.GeometricStates.Count == 0)
                        {
                            state = newBase.GeometricStates.AddNew();
                        }
                        else
                        {
                            state = newBase.GeometricStates[0];
                        }

                        state.FrameReferences.AddNew().GeometricFrame = frame;
                    }

                    objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
                }
            }
        }

        /// <summary>
        /// Lets the user pick a file and stores its full contents as Base64 text in the option
        /// description's file list. The root must be an IOptionDescription, or the cast inside the
        /// try fails and the transaction is rolled back.
        /// </summary>
        public void CreateBlobFile(IObjectStore os, IDomainObject root)
        {
            var fileDialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = Resources.TxtExternalFile,
                Filter = Resources.TxtAllFilesFilter + "|*.*"
            };
            // The dialog runs before any transaction is started, so cancelling returns without
            // touching the store.
            var result = fileDialog.ShowDialog();
            if (!result.Value)
            {
                return;
            }

            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create blob file");

            try
            {
                // A file whose name already exists in the list (compared case-insensitively) is
                // overwritten in place rather than added a second time.
                var newBlobFile = GetOrCreateBlobFile(System.IO.Path.GetFileName(fileDialog.FileName), ((IOptionDescription)root).Files);

                using (var fs = new System.IO.FileStream(fileDialog.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    // The whole file is read into one buffer sized from the stream length, so
                    // memory use grows with file size.
                    var encByte = new byte[fs.Length];
                    fs.Read(encByte, 0, encByte.Length);
                    newBlobFile.Data = Convert.ToBase64String(encByte);
                }

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                os.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }
        }

        /// <summary>
        /// Overload that uses this instance's store.
        /// </summary>
        public void CreateBlobFile(IDomainObject root)
        {
            CreateBlobFile(objectStore, root);
        }

        /// <summary>
        /// Adds a new command to a device interface with one empty code snippet and the
        /// VisibleToUser property set to true. Other root types are ignored.
        /// </summary>
        public void CreateCommandSubroutineDescription(IDomainObject root)
        {
            if (root is IDeviceInterface)
            {
                var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("CreateCommandSubroutineDescription");

                try
                {
                    var parent = (IDeviceInterface)root;
                    var newCommand = (ICommandSubroutineDescription)objectStore.DomainObjectManager.CreateDomainObject(typeof(ICommandSubroutineDescription), Resources.TxtCommandSubroutineDescription);
                    // The name is generated from the parent interface before the command is added
                    // to it.
                    newCommand.DisplayName = name.NextActionName(parent);

                    newCommand.CodeSnippets.AddNew();
                    newCommand.SetProperty("VisibleToUser", true);

                    parent.Commands.Add(newCommand);

                    objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
                }
            }
        }

        /// <summary>
        /// Chooses the parent by root type in priority order: the working catalog for a catalog
        /// root, the folder's contents for a folder, or the device's interface list for an active
        /// device. Any other root is ignored.
        /// </summary>
        public void CreateDeviceInterface(IDomainObject root)
        {
            if (root is IDomainCatalog)
            {
                CreateObjectInCatalog<IDeviceInterface>(Resources.TxtNewDeviceInterface);
                return;
            }

            if (root is IDomainCatalogFolder)
            {
                CreateObjectInFolder<IDeviceInterface>(root, Resources.TxtNewDeviceInterface);
                return;
            }

            if (root is IActiveDevice)
            {
                CreateObject<IDeviceInterface>(((IActiveDevice)root).DeviceInterfaces, Resources.TxtNewDeviceInterface);
            }
        }

        /// <summary>
        /// Creates a drive, fills its machine data with defaults and attaches it. A kinematic node
        /// root becomes the drive's owner as master drive. A catalog or folder root receives it as
        /// content. For any other root, AddObjectToCatalogOrFolder adds it to neither.
        /// </summary>
        public void CreateDrive(IDomainObject root)
        {
            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Drive");

            try
            {
                // The IDrive alias in the using list points at the KinematicMachine interface, so
                // typeof(IDrive) and the explicit cast name the same type.
                var newDrive = (BelneVel.Atoms.KinematicMachine.IDrive)CreateObject(typeof(IDrive), Resources.TxtDrive, Resources.TreeKinematicDrive);
                // CreateObject already set the drive icon; this sets the default image again, this
                // time with the servo icon.
                DefaultImageAttribute.SetValue(newDrive, Resources.TreeKinematikServo);
                // Builds the Mada tree for the drive and also for drive.Motor and drive.Servo. The
                // drive must therefore come from CreateDomainObject with its motor and servo
                // already present, as the later DisplayName lines also require.
                CreateDriveMadaParameter(newDrive);

                if (root is IKinematicNode)
                {
                    ((IKinematicNode)root).MasterDrive = newDrive;
                }
                else
                {
                    AddObjectToCatalogOrFolder(root, newDrive);
                }

                newDrive.Motor.DisplayName = "Motor";
                newDrive.Servo.DisplayName = "Servo";

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }
        }

        /// <summary>
        /// Builds a context with kinematic type Kinematic and number "ET1" and passes it to
        /// CreateKinematicMachine. The resource text is the default name when no name is given. The
        /// image argument is not passed on.
        /// </summary>
        public void CreateExternalKinematic(IDomainObject root, string madaPath, string unicName = null, Image image = null)
        {
            var context = new ContextInfo { { "KinematicType", KinematicTypeEnum.Kinematic }, { "KinematicNumber", "ET1" } };

            string kinMName = unicName ?? Resources.TxtKinematicMachine;
            CreateKinematicMachine(root, madaPath, context, kinMName, null);
        }

        /// <summary>
        /// Creates a folder named by the given name, or by the default resource text when the name
        /// is null. A catalog root takes it as top-level content; any other root is cast to a
        /// folder and takes it as a subfolder.
        /// </summary>
        public void CreateFolder(IDomainObject root, string name = null)
        {
            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Folder");

            try
            {
                var newFolder = (IDomainCatalogFolder)manager.CreateDomainObject(typeof(IDomainCatalogFolder));
                if (name == null)
                {
                    newFolder.DisplayName = Resources.TxtNewFolder;
                }
                else
                {
                    newFolder.DisplayName = name;
                }

                // A root that is neither a catalog nor a folder makes the folder cast throw, which
                // is caught, logged and rolled back.
                if (root is IDomainCatalog)
                {
                    ((IDomainRoot)root).Contents.Add(newFolder);
                }
                else
                {
                    ((IDomainCatalogFolder)root).SubFolders.Add(newFolder);
                }

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }
        }

        /// <summary>
        /// Same path as CreateExternalKinematic, but the context carries only the Kmc kinematic
        /// type and the default name is "KMC".
        /// </summary>
        public void CreateKMCMachine(IDomainObject root, string madaPath, string unicName = null, Image image = null)
        {
            string kmcName = unicName ?? "KMC";

            var context = new ContextInfo { { "KinematicType", KinematicTypeEnum.Kmc } };
            CreateKinematicMachine(root, madaPath, context, kmcName, null);
        }

        /// <summary>
        /// Appends a kinematic node to a kinematic machine, gives it a master drive with a new
        /// motor and servo, and links the node's new geometric state to an attachment-point frame
        /// reference. Non-machine roots are ignored.
        /// </summary>
        public void CreateKinematicNode(IDomainObject root)
        {
            if (root is IKinematicMachine)
            {
                var selectedKinematicMachine = (IKinematicMachine)root;
                // End nodes are taken before the new node is added, so the new node can never be
                // chosen as its own attachment target.
                var endNodes = selectedKinematicMachine.GetEndNodes();

                var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create of KinematicNode");

                try
                {
                    var newKinematicNode = selectedKinematicMachine.KinematicNodes.AddNew();
                    DefaultImageAttribute.SetValue(newKinematicNode, Resources.DefaultMachine);
                    // The second argument to Next is passed as false; the name is generated after
                    // AddNew, so the collection already contains the new node.
                    newKinematicNode.DisplayName = name.Next(selectedKinematicMachine.KinematicNodes, false);

                    var newMotor = (IMotor)CreateObject(typeof(IMotor), Resources.TxtMotor, Resources.TreeKinematikMotor);
                    var newServo = (IServo)CreateObject(typeof(IServo), Resources.TxtServo, Resources.TreeKinematikServo);
                    var newDrive = (BelneVel.Atoms.KinematicMachine.IDrive)CreateObject(typeof(IDrive), Resources.TxtDrive, Resources.TreeKinematicDrive);
                    // The drive's resource name from CreateObject is replaced with the fixed name
                    // "Drive".
                    newDrive.DisplayName = "Drive";
                    newDrive.Motor = newMotor;
                    newDrive.Servo = newServo;

                    newKinematicNode.MasterDrive = newDrive;

                    var kinNodeGeometricState = newKinematicNode.GeometricStates.AddNew();
                    IDomainObjectList<IGeometricState> geometricStatesList;

                    // With an existing end node, a hidden frame is added to the first end node and
                    // referenced from that node's first state. The name uses the node count after
                    // the add: a machine going from 2 to 3 nodes yields "Attachment point Axis 2".
                    if (endNodes.Count > 0)
                    {
                        var geometricFrame = endNodes[0].GeometricFrames.AddNew();
                        geometricFrame.DisplayName = string.Format("Attachment point Axis {0}", selectedKinematicMachine.KinematicNodes.Count - 1);
                        geometricFrame.InvisibleToUser = true;

                        geometricStatesList = endNodes[0].GeometricStates;
                        var frameReference = geometricStatesList[0].FrameReferences.AddNew();

                        frameReference.GeometricFrame = geometricFrame;
                        frameReference.DisplayName = string.Format("Reference {0}", geometricFrame.DisplayName);
                    }
                    else
                    {
                        // With no end nodes, the parent reference is looked for among the
                        // machine's own geometric states.
                        geometricStatesList = selectedKinematicMachine.GeometricStates;
                    }

                    // SetParentFrameReference matches by the "Attachment point" text in frame
                    // names, so the name format above and that search must stay in step.
                    SetParentFrameReference(kinNodeGeometricState, geometricStatesList);

                    objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
                }
            }
        }

        /// <summary>
        /// Adds a string-typed parameter description with an empty value to a command. The
        /// generated name is used for both the description and its inner parameter.
        /// </summary>
        public void CreateLittleParameterDescription(ICommandSubroutineDescription root)
        {
            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Add parameter description to command");

            try
            {
                var paramName = name.NextParameterName(root);

                var newParameter = (IParameterDescription)objectStore.DomainObjectManager.CreateDomainObject(typeof(IParameterDescription));
                newParameter.DisplayName = paramName;
                newParameter.Parameter.DisplayName = paramName;
                newParameter.Parameter.ValueType = typeof(string);
                newParameter.Parameter.Value = string.Empty;

                root.Parameters.Add(newParameter);

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }
        }

        /// <summary>
        /// Instance form of the static CreateMadaParameter, using this creator's store. A null list
        /// likewise returns null without creating anything.
        /// </summary>
        public IMadaParameter CreateMadaParameter(IDomainObjectList<IMadaParameter> parameterList, string parameterName, object parameterValue)
        {
            IMadaParameter newParam = null;
            if (parameterList != null)
            {
                var parameter = (IMadaParameter)objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                parameter.DisplayName = parameterName;
                parameter.ParameterName = parameterName;
                parameter.ParameterValue = parameterValue;
                parameterList.Add(parameter);
                newParam = parameter;
            }

            return newParam;
        }

        /// <summary>
        /// Creates a motor and, for a drive root, sets it as the drive's motor, replacing any motor
        /// it had. For a catalog or folder root it is added as content.
        /// </summary>
        public void CreateMotor(IDomainObject root)
        {
            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Motor");

            try
            {
                var newMotor = (IMotor)CreateObject(typeof(IMotor), Resources.TxtMotor, Resources.TreeKinematikMotor);

                if (root is IDrive)
                {
                    ((BelneVel.Atoms.KinematicMachine.IDrive)root).Motor = newMotor;
                }
                else
                {
                    AddObjectToCatalogOrFolder(root, newMotor);
                }

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }
        }

        /// <summary>
        /// Creates an option description with its icon and adds it to the working catalog or to a
        /// folder, depending on the root. Other roots receive nothing.
        /// </summary>
        public void CreateOption(IObjectStore objectStore, IDomainObject root)
        {
            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Option");

            try
            {
                var newOption = (IOptionDescription)CreateObject(typeof(IOptionDescription), Resources.TxtOption, Resources.OptionDescription);

                AddObjectToCatalogOrFolder(root, newOption);

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }
        }

        /// <summary>
        /// Overload that uses this instance's store.
        /// </summary>
        public void CreateOption(IDomainObject root)
        {
            CreateOption(objectStore, root);
        }

        /// <summary>
        /// Adds a numeric parameter description to a device interface and returns it. Any other
        /// root returns null. On failure this method rolls back and rethrows, so callers see the
        /// exception.
        /// </summary>
        public IParameterDescription CreateParameterDescription(IDomainObject root)
        {
            if (root is IDeviceInterface)
            {
                var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("CreateParameterDescription");

                try
                {
                    var deviceInterface = (IDeviceInterface)root;

                    var newParameterDescription = deviceInterface.Parameters.AddNew();

                    // Up and down delays are stored as the text "0.0", and the parameter value as
                    // the text "0" even though its ValueType is double.
                    const string zeroString = "0.0";

                    newParameterDescription.UpDelay = zeroString;
                    newParameterDescription.DownDelay = zeroString;
                    // The name comes from the profile name generator for this interface, and is
                    // assigned after AddNew has already added the description.
                    newParameterDescription.Parameter.DisplayName = name.NextProfileName(deviceInterface);
                    newParameterDescription.Parameter.Value = "0";
                    newParameterDescription.Parameter.ValueType = typeof(double);

                    // Five constant properties are attached: range 0.0 to 100.0, two boolean flags
                    // set to false, and a display colour.
                    newParameterDescription.ParameterProperties.Add(DefineParameterProperty("MinValue", typeof(double), true, 0.0));
                    newParameterDescription.ParameterProperties.Add(DefineParameterProperty("MaxValue", typeof(double), true, 100.0));
                    newParameterDescription.ParameterProperties.Add(DefineParameterProperty("BoundToMotionNode", typeof(bool), true, false));
                    newParameterDescription.ParameterProperties.Add(DefineParameterProperty("PrecedingValue", typeof(bool), true, false));
                    newParameterDescription.ParameterProperties.Add(DefineParameterProperty("Colour", typeof(Color), true, Color.DeepSkyBlue));

                    objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
                    return newParameterDescription;
                }
                catch
                {
                    objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
                    throw;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a servo and, for a drive root, sets it as the drive's servo; for a catalog or
        /// folder root it is added as content. A successful try returns early.
        /// </summary>
        public void CreateServo(IDomainObject root)
        {
            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Servo");

            try
            {
                var newServo = (IServo)CreateObject(typeof(IServo), Resources.TxtServo, Resources.TreeKinematikServo);

                if (root is IDrive)
                {
                    ((BelneVel.Atoms.KinematicMachine.IDrive)root).Servo = newServo;
                }
                else
                {
                    AddObjectToCatalogOrFolder(root, newServo);
                }

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
                return;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }

            // Reached only after the try block threw and was rolled back. A catalog or folder root
            // then gets another attempt through CreateObject<T>, which opens its own transaction.
            if (root is IDomainCatalog)
            {
                CreateObjectInCatalog<IServo>(Resources.TxtServo);
                return;
            }

            if (root is IDomainCatalogFolder)
            {
                CreateObjectInFolder<IServo>(root, Resources.TxtServo);
            }
        }

        /// <summary>
        /// Overload that uses this instance's store.
        /// </summary>
        public void CreateSignal(IDomainObject root)
        {
            CreateSignal(objectStore, root);
        }

        /// <summary>
        /// Creates a group named "New Signal Group" through AddSignalsGroupCommand. The parent is
        /// the root when it is a signals group, and null otherwise.
        /// </summary>
        public void CreateSignalGroup(IDomainObject root)
        {
            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Signal Group");

            var addSignalsGroupCommand = new AddSignalsGroupCommand(objectStore)
            {
                DisplayName = "New Signal Group",
                ParentSignalsGroup = root as ISignalsGroup
            };

            try
            {
                addSignalsGroupCommand.Execute();

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }
        }

        /// <summary>
        /// Adds a TCP to a physical object's tool list and makes sure the object's first geometric
        /// state references it. The object must already have at least one state. Other roots are
        /// ignored.
        /// </summary>
        public void CreateTcp(IDomainObject root)
        {
            if (root is IPhysicalObject)
            {
                var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Tcp");

                try
                {
                    var physicalObject = (IPhysicalObject)root;

                    var newTcp = (IGeometricTcp)objectStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricTcp), Resources.TxtNewTcp);
                    newTcp.DisplayName = name.NextTcpName(physicalObject);
                    physicalObject.ToolsTcp.Add(newTcp);

                    AddPhysicalObjectToCellCommand.EnsureTcpReference(physicalObject.GeometricStates[0], newTcp);

                    objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
                }
            }
        }

        /// <summary>
        /// Returns the first file whose display name matches under current-culture,
        /// case-insensitive comparison. For example, "data.bin" matches "DATA.BIN". When none
        /// matches, it appends a new file with that name.
        /// </summary>
        private static IBlobFile GetOrCreateBlobFile(string displayName, IDomainObjectList<IBlobFile> files)
        {
            foreach (var blobFile in files)
            {
                if (blobFile.DisplayName.Equals(displayName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return blobFile;
                }
            }

            var newFile = files.AddNew();
            newFile.DisplayName = displayName;

            return newFile;
        }

        /// <summary>
        /// Sets the state's parent frame to a frame reference whose frame's name contains
        /// "Attachment point". References with no frame are skipped. The break leaves only the
        /// inner loop, so when several states hold such a reference, the first match in the last of
        /// those states is kept. With no match, ParentFrame is left untouched.
        /// </summary>
        private static void SetParentFrameReference(IGeometricState attachmentState, IEnumerable<IGeometricState> geometricStatesList)
        {
            foreach (var geometricState in geometricStatesList)
            {
                foreach (var frameRef in geometricState.FrameReferences)
                {
                    if (frameRef.GeometricFrame != null && frameRef.GeometricFrame.DisplayName.Contains("Attachment point"))
                    {
                        attachmentState.ParentFrame = frameRef;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A catalog root always adds to the solution's working catalog, not to the root object. A
        /// folder root adds to that folder's contents. Any other root adds nothing and raises no
        /// error.
        /// </summary>
        private void AddObjectToCatalogOrFolder(IDomainObject root, object obj)
        {
            if (root is IDomainCatalog)
            {
                ((IDomainCatalog)objectStore.Solution.WorkingCatalog).Contents.Add(obj);
            }
            else if (root is IDomainCatalogFolder)
            {
                ((IDomainCatalogFolder)root).Contents.Add(obj);
            }
        }

        /// <summary>
        /// Fills a drive's machine data with default Mada parameters, then adds motor and servo
        /// data. Parameters created with a null value act as group nodes whose SubParameters hold
        /// the real entries. Each call appends, so calling it twice on one drive adds duplicate
        /// entries.
        /// </summary>
        private void CreateDriveMadaParameter(IDrive drive)
        {
            // Values are passed as typed locals, so each stored ParameterValue keeps its int or
            // double boxed type. For example, 50 stays an int and 0.0 stays a double.
            double inertia = 0.0;
            CreateMadaParameter(drive.MachineData, "ExtTorqueOfInertia", inertia);

            int energy = 50;
            CreateMadaParameter(drive.MachineData, "MaximalEnergy", energy);

            int rampUpTimeUnderLoad = 50;
            CreateMadaParameter(drive.MachineData, "RampUpTimeUnderLoad", rampUpTimeUnderLoad);

            int rampStopTime = 50;
            CreateMadaParameter(drive.MachineData, "RampStopTime", rampStopTime);

            int moniPositionLag = 100;
            int moniPositionLagSoft = 1000;
            CreateMadaParameter(drive.MachineData, "MonitoringPositionLag", moniPositionLag);
            CreateMadaParameter(drive.MachineData, "MonitoringPositionLagSoft", moniPositionLagSoft);

            int moniSpeed = 3000;
            CreateMadaParameter(drive.MachineData, "MonitoringSpeed", moniSpeed);

            int moniSpeedLag = 0;
            CreateMadaParameter(drive.MachineData, "MonitoringSpeedLag", moniSpeedLag);

            int limitSpeed = 0;
            CreateMadaParameter(drive.MachineData, "LimitSpeed", limitSpeed);

            int limitCurrent = 0;
            CreateMadaParameter(drive.MachineData, "LimitCurrent", limitCurrent);

            int posGain = 50;
            double posIntTime = 0.0;
            double velGain = 0.01;
            double velIntTime = 0.1;
            CreateMadaParameter(drive.MachineData, "DefaultControllerPosGain", posGain);
            CreateMadaParameter(drive.MachineData, "DefaultControllerPosIntTime", posIntTime);
            CreateMadaParameter(drive.MachineData, "DefaultControllerVelGain", velGain);
            CreateMadaParameter(drive.MachineData, "DefaultControllerVelIntTime", velIntTime);

            const double posDelay = 3000.0;
            const double ffcVel = 1.0; // feed forward control velocity
            const double ffcTorque = 1.0; // feed forward control acceleration
            const double ctrlCycle = 1.0;
            const double ctrlOffset = 0.0;
            // CtrlGlobalParameters group: each child carries its value plus Index, MinValue,
            // MaxValue, EvalBoundary and Access sub-entries. All of them are marked "ro".
            var ctrlGlobal = CreateMadaParameter(drive.MachineData, "CtrlGlobalParameters", null);
            var param = CreateMadaParameter(ctrlGlobal.SubParameters, "CmdPosDelay", posDelay);
            CreateMadaParameter(param.SubParameters, "Index", 0);
            CreateMadaParameter(param.SubParameters, "MinValue", 0.0);
            CreateMadaParameter(param.SubParameters, "MaxValue", 0.0);
            CreateMadaParameter(param.SubParameters, "EvalBoundary", "Min");
            CreateMadaParameter(param.SubParameters, "Access", "ro");
            param = CreateMadaParameter(ctrlGlobal.SubParameters, "FFCVelocity", ffcVel);
            CreateMadaParameter(param.SubParameters, "Index", 1);
            CreateMadaParameter(param.SubParameters, "MinValue", 0.0);
            CreateMadaParameter(param.SubParameters, "MaxValue", 1.0);
            CreateMadaParameter(param.SubParameters, "EvalBoundary", "MinMax");
            CreateMadaParameter(param.SubParameters, "Access", "ro");
            param = CreateMadaParameter(ctrlGlobal.SubParameters, "FFCTorque", ffcTorque);
            CreateMadaParameter(param.SubParameters, "Index", 2);
            CreateMadaParameter(param.SubParameters, "MinValue", 0.0);
            CreateMadaParameter(param.SubParameters, "MaxValue", 1.0);
            CreateMadaParameter(param.SubParameters, "EvalBoundary", "MinMax");
            CreateMadaParameter(param.SubParameters, "Access", "ro");
            param = CreateMadaParameter(ctrlGlobal.SubParameters, "CtrlCycle", ctrlCycle);
            CreateMadaParameter(param.SubParameters, "Index", 3);
            CreateMadaParameter(param.SubParameters, "MinValue", 1.0);
            CreateMadaParameter(param.SubParameters, "MaxValue", 0.0);
            CreateMadaParameter(param.SubParameters, "EvalBoundary", "Min");
            CreateMadaParameter(param.SubParameters, "Access", "ro");
            param = CreateMadaParameter(ctrlGlobal.SubParameters, "CtrlOffset", ctrlOffset);
            CreateMadaParameter(param.SubParameters, "Index", 5);
            CreateMadaParameter(param.SubParameters, "MinValue", 0.0);
            CreateMadaParameter(param.SubParameters, "MaxValue", 0.0);
            CreateMadaParameter(param.SubParameters, "EvalBoundary", "Min");
            CreateMadaParameter(param.SubParameters, "Access", "ro");

            const double posPtp = 20.0;
            const double posCp = 20.0;
            const double posIntTimePtp = 0.0;
            const double posIntTimeCp = 0.0;
            const double velPtp = 0.005;
            const double velCp = 0.005;
            const double velIntTimePtp = 0.1;
            const double velIntTimeCp = 0.1;
            // CtrlParameter group: each child has no value of its own and instead carries PTP and
            // CP values next to the same descriptive sub-entries. All of them are marked "rw".
            var ctrlParam = CreateMadaParameter(drive.MachineData, "CtrlParameter", null);
            param = CreateMadaParameter(ctrlParam.SubParameters, "PosGain", null);
            CreateMadaParameter(param.SubParameters, "Index", 0);
            CreateMadaParameter(param.SubParameters, "MinValue", 0.0);
            CreateMadaParameter(param.SubParameters, "MaxValue", 0.0);
            CreateMadaParameter(param.SubParameters, "EvalBoundary", "Min");
            CreateMadaParameter(param.SubParameters, "Access", "rw");
            CreateMadaParameter(param.SubParameters, "PTP", posPtp);
            CreateMadaParameter(param.SubParameters, "CP", posCp);
            param = CreateMadaParameter(ctrlParam.SubParameters, "PosIntTime", null);
            CreateMadaParameter(param.SubParameters, "Index", 1);
            CreateMadaParameter(param.SubParameters, "MinValue", 0.0);
            CreateMadaParameter(param.SubParameters, "MaxValue", 0.0);
            CreateMadaParameter(param.SubParameters, "EvalBoundary", "Min");
            CreateMadaParameter(param.SubParameters, "Access", "rw");
            CreateMadaParameter(param.SubParameters, "PTP", posIntTimePtp);
            CreateMadaParameter(param.SubParameters, "CP", posIntTimeCp);
            param = CreateMadaParameter(ctrlParam.SubParameters, "VelGain", null);
            CreateMadaParameter(param.SubParameters, "Index", 2);
            CreateMadaParameter(param.SubParameters, "MinValue", 0.0);
            CreateMadaParameter(param.SubParameters, "MaxValue", 0.0);
            CreateMadaParameter(param.SubParameters, "EvalBoundary", "Min");
            CreateMadaParameter(param.SubParameters, "Access", "rw");
            CreateMadaParameter(param.SubParameters, "PTP", velPtp);
            CreateMadaParameter(param.SubParameters, "CP", velCp);
            param = CreateMadaParameter(ctrlParam.SubParameters, "VelIntTime", null);
            CreateMadaParameter(param.SubParameters, "Index", 3);
            CreateMadaParameter(param.SubParameters, "MinValue", 0.0);
            CreateMadaParameter(param.SubParameters, "MaxValue", 0.0);
            CreateMadaParameter(param.SubParameters, "EvalBoundary", "Min");
            CreateMadaParameter(param.SubParameters, "Access", "rw");
            CreateMadaParameter(param.SubParameters, "PTP", velIntTimePtp);
            CreateMadaParameter(param.SubParameters, "CP", velIntTimeCp);

            // Requires the drive's Motor and Servo to be non-null, since their MachineData lists
            // are dereferenced.
            CreateMotorMadaParameter(drive.Motor);
            CreateServoMadaParameter(drive.Servo);
        }

        /// <summary>
        /// Deletes the property at the given Mada path under the machine's property root; if the
        /// property is absent, nothing changes.
        /// </summary>
        private static void RemoveIntermediateCircuitVoltage(IKinematicMachine kinematicMachine)
        {
            var requiredVoltageProperty = kinematicMachine.PropertiesRoot.GetProperty("Mada/Krc/RequiredIntermediateCircuitVoltage");
            if (requiredVoltageProperty != null)
            {
                requiredVoltageProperty.Remove();
            }
        }

        /// <summary>
        /// Same lookup-and-remove as above for the ballast resistor pack property; an absent
        /// property is a no-op.
        /// </summary>
        private static void RemoveRequiredBallastResistorPack(IKinematicMachine kinematicMachine)
        {
            var requiredBallastProperty = kinematicMachine.PropertiesRoot.GetProperty("Mada/Krc/RequiredBallastResistorPack");
            if (requiredBallastProperty != null)
            {
                requiredBallastProperty.Remove();
            }
        }

        /// <summary>
        /// Appends default motor machine data: flat electrical and thermal values, a four-point
        /// speed-torque curve, an operating point, a holding torque, brake data and encoder data.
        /// </summary>
        private void CreateMotorMadaParameter(IMotor motor)
        {
            const string strVal = "";
            CreateMadaParameter(motor.MachineData, "ID", strVal);

            const string vendor = "LANDALIA";
            CreateMadaParameter(motor.MachineData, "Vendor", vendor);

            int maximumalCurrent = 8;
            double holdingCurrent = 4.5;
            double nominalCurrent = 3.7;
            int rampUpTime = 10;
            double ktFactor = 1.21;
            double kt0Factor = 1.33;
            double backEMF = 84.5;
            int maximalTemperature = 418;
            double torqueOfInertia = 0.00091;
            double windingInductance = 0.0142;
            double windingResistance = 1.44;
            int polePairNumber = 4;
            CreateMadaParameter(motor.MachineData, "MaximalCurrent", maximumalCurrent);
            CreateMadaParameter(motor.MachineData, "HoldingCurrent", holdingCurrent);
            CreateMadaParameter(motor.MachineData, "NominalCurrent", nominalCurrent);
            CreateMadaParameter(motor.MachineData, "RampUpTime", rampUpTime);
            CreateMadaParameter(motor.MachineData, "KT_Factor", ktFactor);
            CreateMadaParameter(motor.MachineData, "KT0_Factor", kt0Factor);
            CreateMadaParameter(motor.MachineData, "BackEMF", backEMF);
            CreateMadaParameter(motor.MachineData, "MaximalTemperature", maximalTemperature);
            CreateMadaParameter(motor.MachineData, "TorqueOfIntertia", torqueOfInertia);
            CreateMadaParameter(motor.MachineData, "WindingInductance", windingInductance);
            CreateMadaParameter(motor.MachineData, "WindingResistance", windingResistance);
            CreateMadaParameter(motor.MachineData, "PolePairNumber", polePairNumber);

            int speedTorqueSpeed0 = 0;
            int speedTorqueSpeed1 = 2900;
            int speedTorqueSpeed2 = 3250;
            int speedTorqueSpeed3 = 4000;
            double speedTorqueTorque0 = 8.8;
            double speedTorqueTorque1 = 8.8;
            double speedTorqueTorque2 = 6.5;
            int speedTorqueTorque3 = 0;
            // The curve is stored as repeated children all named "SpeedTorque". Insertion order
            // gives the point order: (0, 8.8), (2900, 8.8), (3250, 6.5), (4000, 0).
            var speedTorque = CreateMadaParameter(motor.MachineData, "SpeedTorqueData", null);
            var speedTorqueElement = CreateMadaParameter(speedTorque.SubParameters, "SpeedTorque", null);
            CreateMadaParameter(speedTorqueElement.SubParameters, "Speed", speedTorqueSpeed0);
            CreateMadaParameter(speedTorqueElement.SubParameters, "Torque", speedTorqueTorque0);
            speedTorqueElement = CreateMadaParameter(speedTorque.SubParameters, "SpeedTorque", null);
            CreateMadaParameter(speedTorqueElement.SubParameters, "Speed", speedTorqueSpeed1);
            CreateMadaParameter(speedTorqueElement.SubParameters, "Torque", speedTorqueTorque1);
            speedTorqueElement = CreateMadaParameter(speedTorque.SubParameters, "SpeedTorque", null);
            CreateMadaParameter(speedTorqueElement.SubParameters, "Speed", speedTorqueSpeed2);
            CreateMadaParameter(speedTorqueElement.SubParameters, "Torque", speedTorqueTorque2);
            speedTorqueElement = CreateMadaParameter(speedTorque.SubParameters, "SpeedTorque", null);
            CreateMadaParameter(speedTorqueElement.SubParameters, "Speed", speedTorqueSpeed3);
            CreateMadaParameter(speedTorqueElement.SubParameters, "Torque", speedTorqueTorque3);

            int operatingPointSpeed = 3000;
            double operatingPointTorque = 8.8;
            // The operating point and holding torque use the same Speed/Torque pair layout as a
            // curve point, but each is a single group directly under the machine data.
            var operatingPoint = CreateMadaParameter(motor.MachineData, "OperatingPoint", null);
            CreateMadaParameter(operatingPoint.SubParameters, "Speed", operatingPointSpeed);
            CreateMadaParameter(operatingPoint.SubParameters, "Torque", operatingPointTorque);

            int holdingTorqueSpeed = 0;
            double holdingTorqueTorque = 8.8;

            var holdingTorque = CreateMadaParameter(motor.MachineData, "HoldingTorque", null);
            CreateMadaParameter(holdingTorque.SubParameters, "Speed", holdingTorqueSpeed);
            CreateMadaParameter(holdingTorque.SubParameters, "Torque", holdingTorqueTorque);

            const bool brakeDataAvailable = true;
            int brakeDataOpenTime = 50;
            int brakeDataCloseTime = 20;
            double brakeDataCoolOffCoeff = 5.0;
            int brakeDataMaximalEnergy = 845;
            int brakeDataHoldingTorque = 5;
            int brakeDataTorque = 11;
            CreateMadaParameter(motor.MachineData, "BrakeDataAvailable", brakeDataAvailable);
            CreateMadaParameter(motor.MachineData, "BrakeDataOpenTime", brakeDataOpenTime);
            CreateMadaParameter(motor.MachineData, "BrakeDataCloseTime", brakeDataCloseTime);
            CreateMadaParameter(motor.MachineData, "BrakeDataCoolOffCoeff", brakeDataCoolOffCoeff);
            CreateMadaParameter(motor.MachineData, "BrakeDataMaximalEnergy", brakeDataMaximalEnergy);
            CreateMadaParameter(motor.MachineData, "BrakeDataHoldingTorque", brakeDataHoldingTorque);
            CreateMadaParameter(motor.MachineData, "BrakeDataTorque", brakeDataTorque);

            const bool encoderDataAvailable = true;
            const string encoderDataRatioMotorEncoder = "[4/1]";
            const int encoderDataOffset = 0;
            CreateMadaParameter(motor.MachineData, "EncoderDataAvailable", encoderDataAvailable);
            CreateMadaParameter(motor.MachineData, "EncoderDataRatioMotorEncoder", encoderDataRatioMotorEncoder);
            CreateMadaParameter(motor.MachineData, "EncoderDataOffset", encoderDataOffset);
        }

        /// <summary>
        /// Creates an object of the given type with the name passed to the manager. It sets the
        /// icon as the default image when one is given, and copies the name to DisplayName when the
        /// object is named. Unlike CreateObject&lt;T&gt;, it opens no transaction and does not add
        /// the object anywhere.
        /// </summary>
        private IDomainObject CreateObject(Type targetType, string name, Icon icon)
        {
            IDomainObject obj = objectStore.DomainObjectManager.CreateDomainObject(targetType, name);

            if (icon != null)
            {
                DefaultImageAttribute.SetValue(obj, icon);
            }

            if (obj is INamedDomainObject)
            {
                ((INamedDomainObject)obj).DisplayName = name;
            }

            return obj;
        }

        /// <summary>
        /// Creates a T, names it and appends it to the container inside its own transaction named
        /// from the type, for example "Create IServo". T's instances must be INamedDomainModule, or
        /// the cast fails and is rolled back.
        /// </summary>
        private void CreateObject<T>(IList container, string displayName) where T : class
        {
            var type = typeof(T);

            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf(string.Format("Create {0}", type.Name));

            try
            {
                var module = (INamedDomainModule)manager.CreateDomainObject(typeof(T));
                module.DisplayName = displayName;
                container.Add(module);

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError("General", "TxtErrorCreatingObject", "BelneVel.CatalogEditorElementEditor.CommonResources", new object[] { });
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }
        }

        /// <summary>
        /// Always targets the solution's working catalog, whatever catalog node was selected.
        /// </summary>
        private void CreateObjectInCatalog<T>(string displayName) where T : class
        {
            var root = objectStore.Solution.WorkingCatalog;

            CreateObject<T>(((IDomainCatalog)root).Contents, displayName);
        }

        /// <summary>
        /// The root must be a catalog folder; the cast is made outside CreateObject&lt;T&gt;'s try
        /// block, so a wrong type throws to the caller.
        /// </summary>
        private void CreateObjectInFolder<T>(IDomainObject root, string displayName) where T : class
        {
            CreateObject<T>(((IDomainCatalogFolder)root).Contents, displayName);
        }

        private void CreateServoMadaParameter(IServo servo)
        {
        }

        /// <summary>
        /// Builds a standalone domain property with a type, a value and a constant flag. The name
        /// is used for both the actual and the display name. The property is not attached; the
        /// caller adds it to a collection.
        /// </summary>
        private IDomainProperty DefineParameterProperty(string displayName, Type valueType, bool constant, object value)
        {
            var newProperty = (IDomainProperty)objectStore.DomainObjectManager.CreateDomainObject(typeof(IDomainProperty));

            newProperty.ValueType = valueType;
            newProperty.Value = value;
            newProperty.ActualName = displayName;
            newProperty.DisplayName = displayName;
            newProperty.Constant = constant;

            return newProperty;
        }
    }
}
