/*
 * Shows one device controller in the hardware tree and handles drops, links, copies and deletes
 * aimed at it. Its children are the controller's active devices, placed after a components node
 * and followed by external tool nodes and an options node. Link gives the controller an identity
 * taken from dropped target info, an online device or an out-of-date controller. Add and Move
 * build a kinematic machine from a dropped reference, or add or reorder clipboard objects as
 * active devices, options or controller components, and then select the last one added. Event
 * hooks set up in OnAssignedToTag are removed in OnUnassignedFromTag or Clean, and they keep this
 * node, its options node and the hardware root refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Online;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.IoOffset;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.TreeViews.ToolMediator;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.Behavior;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

namespace BelneVel.TreeViews.Nodes.HardwareView
{
    /// <summary>
    /// Representation of device controller node in the tree view
    /// </summary>
    internal class DeviceControllerNode : DomainObjectsListNode, ISupportCustomLinkDrop
    {
        #region fields

        /// <summary>
        /// GetFilterList returns this list, so these types are the only ones offered for creation
        /// under this node in the object map form.
        /// </summary>
        private static readonly List<Type> FilterList = new List<Type>
            {
                typeof (IActiveDevice),
                typeof (IExternalTool),
                typeof (IOptionDescription),
                typeof (IKinematicMachine),
                typeof (IKinematicMachineReference)
            };

        /// <summary>
        /// A dictionary of commands to deleting the external tools
        /// </summary>
        private static readonly IDictionary<string, string> ToolNamesToDeleteCommandNames = new Dictionary<string, string>
            {
                { "SafetyConfig", "SafetyConfig.Delete" }
            };

        /// <summary>
        /// A dictionary of commands to opening the external tools
        /// </summary>
        private static readonly IDictionary<string, string> ToolNamesToOpenCommandNames = new Dictionary<string, string>
            {
                { "SafetyConfig", "SafetyConfig.OpenEditorFromTreeView" },
                { "VC", "IOMapping.Open" }
            };

        /// <summary>
        /// A dictionary of commands to resetting the external tools
        /// </summary>
        private static readonly IDictionary<string, string> ToolNamesToResetCommandNames = new Dictionary<string, string>
            {
                { "SafetyConfig", "SafetyConfig.ResetConfiguration" }
            };

        /// <summary>
        /// Dictionary with indices of all ExternalToolControllerNodes, which are added as first nodes of the DeviceControllerNode
        /// </summary>
        private readonly IDictionary<string, int> externalToolsIndexNodes;

        /// <summary>
        /// Filled lazily by the CommandProvider getter from the provider's services. It stays null
        /// while Provider is null.
        /// </summary>
        private ICommandProvider commandProvider;
        /// <summary>
        /// Created once in AddPredefinedPreNodes and reused on every rebuild of the child list.
        /// Clean cleans it and sets it to null.
        /// </summary>
        private ControllerComponentsNode controllerComponentsNode;
        /// <summary>
        /// Created once in AddPredefinedPostNodes. OnOptionsListChanged refreshes it unless
        /// reactions are suspended.
        /// </summary>
        private ControllerOptionsNode controllerOptionsNode;
        /// <summary>
        /// The same controller as the base Object. Clean sets it to null, and nearly every member
        /// dereferences it, so the node must not be used after Clean.
        /// </summary>
        private IDeviceController deviceController;
        /// <summary>
        /// Hides the base Object behind a typed view. The value is cast again on each access.
        /// </summary>
        private new IDeviceController Object => (IDeviceController)base.Object;
        /// <summary>
        /// Created on the first read of DtmTreeBuilder. The internal setter lets another builder be
        /// injected.
        /// </summary>
        private IDtmTreeBuilder dtmTreeBuilder;
        /// <summary>
        /// Looked up by component name, then registered as a child structure provider of this
        /// node's provider.
        /// </summary>
        private IStructureProvider extensionStructureProvider;
        private IOptionFileManipulationService optionFileManipulationService;
        private IOptionFileUpdateService optionFileUpdateService;
        /// <summary>
        /// The controller's option list, captured in the constructor so its ListChanged handler can
        /// later be removed. Clean sets it to null.
        /// </summary>
        private IDomainObjectList<IOptionDescription> options;

        /// <summary>
        /// Count of nodes, which are added as first or last nodes of the DeviceControllerNode
        /// </summary>
        private int predefinedNodesCount;

        /// <summary>
        /// When true, OnOptionsListChanged ignores option list events. AddOptionToController and
        /// AddActiveDeviceToController set it to false before running their command and to true in
        /// their finally blocks, so it is true once such an add returns.
        /// </summary>
        private bool suspendOptionListChangedReaction;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllerNode"/> class.
        /// </summary>
        /// <param name="deviceController">
        /// The object represented by the node.
        /// </param>
        /// <param name="parentNode">
        /// The node's parent.
        /// </param>
        public DeviceControllerNode(IDeviceController deviceController, NodeObject parentNode)
            : base(deviceController, parentNode, deviceController.ActiveDevices)
        {
            // Maps a tool name to the position that AddNodeForTool gave its node in InnerList.
            // UpdateToolNode reads it to find the node it replaces.
            this.externalToolsIndexNodes = new Dictionary<string, int>(3);
            // Kept in a field of its own so the ListChanged subscription can be removed and the
            // reference dropped.
            this.options = deviceController.Options;
            this.deviceController = deviceController;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Determines whether this provider can link a given object as a child node.
        /// </summary>
        /// <param name="dataObject">
        /// The object to link.
        /// </param>
        /// <param name="mode">
        /// The insertion mode.
        /// </param>
        /// <returns>
        /// True if the link operation is allowed; otherwise false.
        /// </returns>
        public bool CanLink(IDataObject dataObject, InsertMode mode)
        {
            // Dragged device info can be linked only while the controller still lacks a base
            // address or an identifier. For example, BaseAddress "x" with an empty Identifier
            // gives true, and both set gives false.
            if (dataObject.GetDataPresent("BelneVel.DeviceInfo"))
            {
                return string.IsNullOrEmpty(this.deviceController.BaseAddress) ||
                       string.IsNullOrEmpty(this.deviceController.Identifier);
            }

            // An online device controller follows the same rule: linking is allowed only while
            // either identity value is empty.
            if (dataObject.GetDataPresent("BelneVel.OnlineDeviceController"))
            {
                return string.IsNullOrEmpty(this.deviceController.BaseAddress) ||
                       string.IsNullOrEmpty(this.deviceController.Identifier);
            }

            // Any other payload is read through the object store clipboard. Only the first
            // descriptor is inspected.
            var objectDescriptors = this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

            if (objectDescriptors != null && objectDescriptors.Length != 0)
            {
                var droppedObject = this.Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptors[0]);

                // Only a dropped controller flagged IsOutOfDate can lend its identity. Any other
                // dropped object falls through to false.
                if (droppedObject is IDeviceController && ((IDeviceController)droppedObject).IsOutOfDate)
                {
                    return string.IsNullOrEmpty(this.deviceController.BaseAddress) ||
                           string.IsNullOrEmpty(this.deviceController.Identifier);
                }
            }

            // Reached for unknown formats, for empty or missing descriptors, and for objects that
            // are not out-of-date controllers.
            return false;
        }

        /// <summary>
        /// Gets the command provider.
        /// </summary>
        /// <value>
        /// The command provider.
        /// </value>
        public ICommandProvider CommandProvider
        {
            // Resolves the service on first access while a provider exists, then reuses the cached
            // instance.
            get
            {
                if (this.Provider != null && this.commandProvider == null)
                {
                    this.commandProvider = this.Provider.GetService<ICommandProvider>();
                }

                return this.commandProvider;
            }
        }

        /// <summary>
        /// Links the data object.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="mode">The mode.</param>
        /// <returns>
        /// True if the link operation successful; otherwise false
        /// </returns>
        public bool Link(IDataObject dataObject, InsertMode mode)
        {
            // Each lookup yields null when its format is absent. Any one of the four results lets
            // the method continue past the next check.
            var targetInfo = GetObjectFromDataObject<DeviceInfo>(dataObject, "BelneVel.DeviceInfo");
            var onlineDevice = GetObjectFromDataObject<IOnlineDeviceController>(dataObject, "BelneVel.OnlineDeviceController");
            var kinematicMachineReference = GetObjectFromDataObject<IKinematicMachineReference>(dataObject, "BelneVel.KinematicMachineReference");
            var deviceController = GetDeviceControllerFromDataObject(dataObject);
            if (targetInfo == null && deviceController == null && onlineDevice == null && kinematicMachineReference == null)
            {
                return false;
            }

            // Mirrors CanLink. A controller that already has both BaseAddress and Identifier
            // refuses every link.
            if (!string.IsNullOrEmpty(this.deviceController.BaseAddress) && !string.IsNullOrEmpty(this.deviceController.Identifier))
            {
                return false;
            }

            // Target info wins over the other payloads. It is handed to the online devices service
            // together with this controller, and no transaction is opened here.
            if (targetInfo != null)
            {
                this.Provider.GetService<IOnlineDevices>(true).SetKnownTargetInfo(this.deviceController, targetInfo);
                return true;
            }

            if (onlineDevice != null)
            {
                // Identifier, base address and default name are copied from the online device.
                // EndUpdate commits all three together in one object-store transaction.
                using (var trans1 = new OsTrans(this.Provider.ObjectStore, "Setting targetInfos"))
                {
                    this.deviceController.Identifier = onlineDevice.Identifier;
                    this.deviceController.BaseAddress = onlineDevice.BaseAddress;
                    this.deviceController.SetDefaultName(onlineDevice.DefaultName());
                    trans1.EndUpdate();
                }

                return true;
            }

            // Reached when only a kinematic machine reference was found. That payload does not
            // link, so the method returns false.
            if (deviceController == null)
            {
                return false;
            }

            // The values are read before the transaction because the dropped controller is deleted
            // inside it.
            var identifier = deviceController.Identifier;
            var baseAddress = deviceController.BaseAddress;
            var defaultName = deviceController.DefaultName();

            // The identity assignments and the deletion of the dropped controller share one
            // transaction. The out-of-date controller's identity therefore moves to this
            // controller as a single step.
            using (var trans2 = new OsTrans(this.Provider.ObjectStore, "Setting targetInfos"))
            {
                this.deviceController.Identifier = identifier;
                this.deviceController.BaseAddress = baseAddress;
                this.deviceController.SetDefaultName(defaultName);

                this.CommandProvider.GetCommand<IDeleteDeviceControllerCommand>().Execute(deviceController);
                trans2.EndUpdate();
            }

            return true;
        }

        /// <summary>
        /// Gets or sets the name to display in the node's label.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // Builds the label as "name (type - firmware)". For example, base name "Cell1",
                // ControllerType "ASR" and an empty firmware version give "Cell1 (Acompact - ?)".
                var controllerType = this.deviceController.ControllerType.Replace("SR", "compact").Replace("SS", "small size");
                var firmware = string.IsNullOrEmpty(this.deviceController.FirmwareVersion) ? "?" : this.deviceController.FirmwareVersion;
                var displayName = string.Format(CultureInfo.InvariantCulture, "{0} ({1} - {2})", base.DisplayName, controllerType, firmware);
                // The controller that the tool mediator reports as active also gets the
                // ActiveController resource text appended after " : ".
                if (Equals(this.Object, ToolMediatorComponent.ActiveDeviceController))
                {
                    displayName += " : " + Resources.ActiveController;
                }

                return displayName;
            }

            set
            {
                // A rename is stored only when the text passes the validation for a length of 1 to
                // MaxNameLength. Otherwise the validation shows a message box and the old name
                // stays.
                if (KrlStringValidation.ValidateAndShowMessageBox(
                    typeof(IDeviceController), value, 1, DeviceControllerNameHelper.MaxNameLength))
                {
                    base.DisplayName = value;
                }
            }
        }

        /// <summary>
        /// Gets the dtm tree builder.
        /// </summary>
        /// <value>
        /// The dtm tree builder.
        /// </value>
        public IDtmTreeBuilder DtmTreeBuilder
        {
            // Creates a default DtmTreeBuilder on first use unless one was injected through the
            // internal setter.
            get { return this.dtmTreeBuilder ?? (this.dtmTreeBuilder = new DtmTreeBuilder()); }

            internal set { this.dtmTreeBuilder = value; }
        }

        /// <summary>
        /// Gets the name that should be displayed in edit mode. By default, it is <see cref="NodeObject.DisplayName"/>
        /// </summary>
        public override string EditableDisplayName
        {
            get
            {
                // Edit mode shows the bare name without the type and firmware suffix. A rename
                // therefore starts from the stored name, not from the decorated label.
                return base.DisplayName;
            }
        }

        /// <summary>
        /// Gets the option file editor commands service.
        /// </summary>
        /// <value>
        /// The option file editor commands service.
        /// </value>
        public IOptionFileManipulationService OptionFileManipulationService
        {
            get
            {
                // Resolved on first access while a provider exists. If the service is null it is
                // looked up again on the next access.
                if (this.Provider != null && this.optionFileManipulationService == null)
                {
                    this.optionFileManipulationService = this.Provider.GetService<IOptionFileManipulationService>();
                }

                return this.optionFileManipulationService;
            }
        }

        /// <summary>
        /// Gets the external structure provider loaded from the tool xml-files together with this object.
        /// </summary>
        /// <value>
        /// The external structure provider.
        /// </value>
        public IStructureProvider ExtensionStructureProvider
        {
            get
            {
                if (this.Provider != null && this.extensionStructureProvider == null)
                {
                    // After the provider is found, its Site and Control are aligned with this
                    // node's provider and it is registered as a child. While the lookup returns
                    // null, every access tries again.
                    this.extensionStructureProvider = this.Provider.ComponentFramework.GetServiceFromComponent<IStructureProvider>("Syritia.Fdt.Services.StructureProvider");
                    if (this.extensionStructureProvider != null)
                    {
                        if (this.extensionStructureProvider.Site != this.Provider.Site)
                        {
                            this.extensionStructureProvider.Site = this.Provider.Site;
                        }

                        if (this.extensionStructureProvider.Control != this.Provider.Control)
                        {
                            this.extensionStructureProvider.Control = this.Provider.Control;
                        }

                        this.Provider.RegisterChildStructureProvider(this.extensionStructureProvider, true);
                    }
                }

                return this.extensionStructureProvider;
            }
        }

        /// <summary>
        /// Gets the option file update service.
        /// </summary>
        /// <value>
        /// The option file update service.
        /// </value>
        public IOptionFileUpdateService OptionFileUpdateService
        {
            get
            {
                if (this.Provider != null && this.optionFileUpdateService == null)
                {
                    // Resolved and cached the same way as the other lazily loaded services.
                    this.optionFileUpdateService = this.Provider.GetService<IOptionFileUpdateService>();
                }

                return this.optionFileUpdateService;
            }
        }

        /// <summary>
        /// Gets the options.
        /// </summary>
        /// <value>
        /// The options.
        /// </value>
        public IDomainObjectList<IOptionDescription> Options
        {
            // Returns the list captured at construction. It is null after Clean.
            get { return this.options; }
        }

        /// <summary>
        /// Gets the tool tip text for the node.
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                // This node always shows an empty tooltip.
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds the specified data object.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="index">The index.</param>
        public override void Add(IDataObject dataObject, int index)
        {
            // Every drop that CanAdd accepts is routed to Move: a kinematic reference, device
            // info, or anything the base CanMove allows. base.Add runs only for rejected data.
            if (this.CanAdd(dataObject, index)
                || this.CanMove(dataObject, index))
            {
                this.Move(dataObject, index);
            }
            else
            {
                base.Add(dataObject, index);
            }
        }

        /// <summary>
        /// Determines whether this instance can add the specified data object.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="index">The index.</param>
        /// <returns>
        /// True if this instance can.
        /// </returns>
        public override bool CanAdd(IDataObject dataObject, int index)
        {
            // Kinematic machine references are accepted as adds even though CanMove refuses them.
            // Move then turns them into a robot.
            return dataObject.GetDataPresent("BelneVel.KinematicMachineReference") || this.CanMove(dataObject, index);
        }

        /// <summary>
        /// Determines whether this instance can link the specified data object.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="index">The index.</param>
        /// <returns>
        /// True if this instance can.
        /// </returns>
        public override bool CanLink(IDataObject dataObject, int index)
        {
            // The index is ignored. The check uses the ISupportCustomLinkDrop rules with
            // InsertBefore.
            return this.CanLink(dataObject, InsertMode.InsertBefore);
        }

        /// <summary>
        /// Determines whether this instance can move the specified data object.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="index">The index.</param>
        /// <returns>
        /// True if this instance can.
        /// </returns>
        public override bool CanMove(IDataObject dataObject, int index)
        {
            // A kinematic reference is never treated as a move. It is accepted only as an add.
            if (dataObject.GetDataPresent("BelneVel.KinematicMachineReference"))
            {
                return false;
            }

            // Device info counts as movable here. Other data is left to the base list rules.
            return dataObject.GetDataPresent("BelneVel.DeviceInfo") || base.CanMove(dataObject, index);
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        public override void Copy()
        {
            // After the base copy, the clipboard is read back to find the controller it holds.
            base.Copy();

            // Each of the following guards returns quietly: no store data on the clipboard, no
            // data object, no descriptors, or a first object that is not a controller.
            if (!Clipboard.ContainsData(ObjectDescriptor.DataFormatName))
            {
                return;
            }

            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject == null)
            {
                return;
            }

            ObjectDescriptor[] descriptors = this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);
            if (descriptors == null || descriptors.Length == 0)
            {
                return;
            }

            IDeviceController sourceController = this.Provider.ObjectStore.ClipboardManager.GetObject(descriptors[0]) as IDeviceController;
            if (sourceController == null)
            {
                return;
            }

            // Passes this node's controller and the controller found on the clipboard to the
            // catalog directory copy.
            ExternalFilesUtilities.CopyDirectoriesFromCatalog(this.Object, sourceController);
        }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        public override void Delete()
        {
            // Child objects are cleared only inside an active transaction and while the controller
            // is still a valid store object.
            if (this.Provider.ObjectStore.CurrentTransactionDomain.IsTransactionActive &&
                this.Provider.ObjectStore.DomainObjectManager.IsValidObject(this.deviceController))
            {
                this.DomainObjectsList.Clear();
            }

            // A Reset notification is raised in every case, so the tree drops its child nodes
            // before the base deletes this node.
            this.OnListChanged(this.DomainObjectsList, new ListChangedEventArgs(ListChangedType.Reset, -1));
            base.Delete();
        }

        /// <summary>
        /// Overridden in descendants to filter objects available for choice in ObjectMapForm.
        /// </summary>
        /// <param name="parentObject">
        /// The parent object.
        /// </param>
        /// <returns>
        /// The list of object types that can be created.
        /// </returns>
        public override IList<Type> GetFilterList(object parentObject)
        {
            // Returns the shared static list, so every caller gets the same instance.
            return FilterList;
        }

        /// <summary>
        /// Moves the specified data object.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="index">The index.</param>
        public override void Move(IDataObject dataObject, int index)
        {
            // Tracks the most recently added object so it can be selected at the end.
            object lastAddedObject = null;
            // Reset for each move. The add methods set it to true when their command modified
            // external files.
            this.ClearUndoStack = false;

            // check if the dataObject is a KinematicRobot. If yes add a robot with a KinematicRobot variant which matches the installed controller
            IKinematicMachineReference reference = GetObjectFromDataObject<IKinematicMachineReference>(dataObject, "BelneVel.KinematicMachineReference");
            // Prefers the variant that matches the controller's generation, firmware type,
            // firmware version and voltage, choosing the latest firmware. Otherwise it takes the
            // first variant. Without a reference the whole chain yields null, and the clipboard
            // path below is used.
            IKinematicMachineVariantReference variant = reference?.GetVariant(this.deviceController.GetControllerGenerationType(), this.deviceController.GetControllerFirmwareType(), this.deviceController.FirmwareVersion, this.deviceController.GetVoltage(), KinematicMachineSelectionMode.LatestFirmwarePreferred) ??
                                                        reference?.Variants.FirstOrDefault();
            // reference is non-null here whenever variant is non-null, because variant can only
            // come from it.
            IKinematicMachine robot = variant?.CreateKinematicMachine(this.Provider.ObjectStore, reference.DisplayName);
            if (robot != null)
            {
                // The new robot goes through the same active device path as a dropped device.
                this.TryAddActiveDevice(robot, ref index, out lastAddedObject);
            }
            else
            {
                // Any other drop is read as store clipboard descriptors. Without descriptors the
                // method returns before anything is selected.
                var descriptors = this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

                if (descriptors == null)
                {
                    return;
                }

                this.TryAddOtherTypes(index, descriptors, ref lastAddedObject);
            }

            // The last object added becomes the UI selection. Nothing is selected when the last
            // attempt produced null.
            if (lastAddedObject != null)
            {
                this.Provider.UIFramework.SelectedObject = new SelectionObject(lastAddedObject);
            }
        }

        /// <summary>
        /// Tries each dropped object as an active device, then as an option description, then as a
        /// controller component. index is passed by reference, so robot reordering can shift it for
        /// later descriptors. lastAddedObject is overwritten on each pass and ends with the result
        /// of the last descriptor.
        /// </summary>
        private void TryAddOtherTypes(int index, ObjectDescriptor[] descriptors, ref object lastAddedObject)
        {
            foreach (var objectDescriptor in descriptors)
            {
                var objectToAdd = this.Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor);

                if (this.TryAddActiveDevice(objectToAdd, ref index, out lastAddedObject))
                {
                    continue;
                }

                if (this.TryAddOptionDescription(objectToAdd, out lastAddedObject))
                {
                    continue;
                }

                this.TryAddControllerComponents(objectToAdd, index, out lastAddedObject);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns null for tools without an open command. For example, "VC" gives "IOMapping.Open"
        /// here, but null from GetDeleteToolCommandName.
        /// </summary>
        private static string GetOpenToolCommandName(string toolName)
        {
            if (!ToolNamesToOpenCommandNames.ContainsKey(toolName))
            {
                return null;
            }

            return ToolNamesToOpenCommandNames[toolName];
        }

        /// <summary>
        /// Only "SafetyConfig" has a delete command. Any other name gives null.
        /// </summary>
        private static string GetDeleteToolCommandName(string toolName)
        {
            if (!ToolNamesToDeleteCommandNames.ContainsKey(toolName))
            {
                return null;
            }

            return ToolNamesToDeleteCommandNames[toolName];
        }

        /// <summary>
        /// Only "SafetyConfig" has a reset command. Any other name gives null.
        /// </summary>
        private static string GetResetToolCommandName(string toolName)
        {
            if (!ToolNamesToResetCommandNames.ContainsKey(toolName))
            {
                return null;
            }

            return ToolNamesToResetCommandNames[toolName];
        }

        /// <summary>
        /// False for null, for objects that are not kinematic machines, and for machines whose
        /// IsRobot is false.
        /// </summary>
        private static bool IsRobot(object lastAddedObject)
        {
            var kinematicMachine = lastAddedObject as IKinematicMachine;

            return kinematicMachine != null && kinematicMachine.IsRobot;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        internal override void Clean()
        {
            // The handlers are removed before the references are set to null, because removing
            // them needs those references.
            if (this.options != null)
            {
                ((IBindingList)this.options).ListChanged -= this.OnOptionsListChanged;
            }

            // deviceController is dereferenced here, so Clean assumes it has not already been set
            // to null.
            this.deviceController.ObjectChanged -= this.OnObjectChanged;
            this.options = null;
            this.deviceController = null;
            if (this.controllerOptionsNode != null)
            {
                this.controllerOptionsNode.Clean();
                this.controllerOptionsNode = null;
            }

            if (this.controllerComponentsNode != null)
            {
                this.controllerComponentsNode.Clean();
                this.controllerComponentsNode = null;
            }

            // The child nodes are cleaned first and the base cleanup runs last.
            base.Clean();
        }

        /// <summary>
        /// Adds the predefined post nodes.
        /// </summary>
        protected override void AddPredefinedPostNodes()
        {
            // The tool indexes are rebuilt together with the post nodes, so stale positions are
            // dropped.
            this.externalToolsIndexNodes.Clear();

            // For the active controller, a node from the extension structure provider takes the
            // place of the "VC" tool node. "VC" then has no index entry, and UpdateToolNode("VC")
            // does nothing.
            if (Equals(ToolMediatorComponent.ActiveDeviceController, this.deviceController) &&
                this.ExtensionStructureProvider != null)
            {
                this.InnerList.Add(this.ExtensionStructureProvider.GetNodeObject(this.Object));
            }
            else
            {
                this.AddNodeForTool("VC");
            }

            // The SafetyConfig tool node is added in both branches.
            this.AddNodeForTool("SafetyConfig");

            // The options node is created once and added only when it is not already in the list,
            // so a rebuild does not duplicate it.
            if (this.controllerOptionsNode == null)
            {
                this.controllerOptionsNode = new ControllerOptionsNode(this.deviceController, this);
            }

            if (!this.InnerList.Contains(this.controllerOptionsNode))
            {
                this.InnerList.Add(this.controllerOptionsNode);
            }
        }

        /// <summary>
        /// Adds the predefined pre nodes.
        /// </summary>
        protected override void AddPredefinedPreNodes()
        {
            // The components node is created once and added only when it is missing.
            if (this.controllerComponentsNode == null)
            {
                this.controllerComponentsNode = new ControllerComponentsNode(this.deviceController, this);
            }

            if (!this.InnerList.Contains(this.controllerComponentsNode))
            {
                InnerList.Add(this.controllerComponentsNode);
            }

            // Records how many entries come before the domain-object nodes. For example, with only
            // the components node the count is 1, and a drop at index 1 targets the first device
            // slot. TryAddActiveDevice uses this value.
            this.predefinedNodesCount = this.InnerList.Count;
        }

        /// <summary>
        /// Gets the node for corresponding domain object.
        /// </summary>
        /// <param name="originalObject">The original.</param>
        /// <returns>
        /// The node.
        /// </returns>
        protected override NodeObject GetListItemNode(IDomainObject originalObject)
        {
            // Active devices get an ActiveDeviceNode. All other objects get the base node.
            if (originalObject is IActiveDevice)
            {
                return new ActiveDeviceNode(originalObject, this);
            }

            return base.GetListItemNode(originalObject);
        }

        /// <summary>
        /// Determines if move operation is enabled
        /// </summary>
        /// <param name="domainObject">Object to move</param>
        /// <param name="index">At index</param>
        /// <returns>True if move is allowed</returns>
        protected override bool MoveAllowed(IDomainObject domainObject, int index)
        {
            // Active devices may always be moved here. Option descriptions and controller
            // components are checked by their command helpers, and any other object is refused.
            if (domainObject is IActiveDevice)
            {
                return true;
            }

            var optionDescription = domainObject as IOptionDescription;
            if (optionDescription != null)
            {
                return OptionCommandHelper.CanAddOption(this.Object, optionDescription);
            }

            var controllerComponent = domainObject as IControllerComponent;

            return controllerComponent != null && AddControllerComponentCommand.CanAddComponent(this.Object, controllerComponent);
        }

        /// <summary>
        /// Called when node assigned to tag.
        /// </summary>
        protected override void OnAssignedToTag()
        {
            // These subscriptions are mirrored by OnUnassignedFromTag and by Clean.
            base.OnAssignedToTag();

            ((IBindingList)this.Options).ListChanged += this.OnOptionsListChanged;

            this.deviceController.ObjectChanged += this.OnObjectChanged;
        }

        /// <summary>
        /// Called when list has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ListChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnDomainObjectsListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                // BeginUpdate and EndUpdate sit in try/finally, so tree updates resume even if the
                // rebuild throws.
                this.BeginUpdate();

                // Expanded states are captured before the base rebuild recreates the child nodes,
                // then restored afterwards.
                var expandedTreeNodes = this.GetExpandedTreeNodes();

                base.OnDomainObjectsListChanged(sender, e);
                this.RefreshNode();

                this.RestoreExpandedTreeNodes(expandedTreeNodes);
            }
            finally
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Raises the object property changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A name change refreshes the VC and SafetyConfig tool nodes. A change of IsOutOfDate
            // refreshes the parent node.
            base.OnObjectPropertyChanged(sender, e);

            if (e.PropertyName == "DisplayName")
            {
                this.UpdateToolNode("VC");
                this.UpdateToolNode("SafetyConfig");
            }

            if (e.PropertyName == "IsOutOfDate")
            {
                this.RefreshParentNode();
            }
        }

        /// <summary>
        /// Called when unhooked from the tag.
        /// </summary>
        protected override void OnUnassignedFromTag()
        {
            // Removes the same handlers that OnAssignedToTag attached.
            if (this.options != null)
            {
                ((IBindingList)this.options).ListChanged -= this.OnOptionsListChanged;
            }

            this.deviceController.ObjectChanged -= this.OnObjectChanged;

            // ToList copies the matches first, so removing items from InnerList does not disturb
            // the loop.
            foreach (var externalToolControllerNode in this.InnerList.OfType<ExternalToolControllerNode>().ToList())
            {
                externalToolControllerNode.Clean();
                this.InnerList.Remove(externalToolControllerNode);
            }

            // Foreign nodes, such as the one from the extension structure provider, are deleted as
            // well. Only LandaliaTreeBaseNode children remain.
            foreach (var unknownNode in this.InnerList.OfType<NodeObject>().Where(x => !(x is LandaliaTreeBaseNode)).ToList())
            {
                unknownNode.Delete();
                this.InnerList.Remove(unknownNode);
            }

            // The base handling runs only after this node's own children have been removed.
            base.OnUnassignedFromTag();
        }

        /// <summary>
        /// The node has no option description and has tool name translation enabled.
        /// </summary>
        private void AddNodeForTool(string toolName)
        {
            var node = new ExternalToolControllerNode(
                this.Object,
                this,
                toolName,
                GetOpenToolCommandName(toolName),
                GetDeleteToolCommandName(toolName),
                GetResetToolCommandName(toolName),
                null,
                true);

            // The index returned by InnerList.Add is stored so UpdateToolNode can replace this
            // node in place later.
            this.externalToolsIndexNodes[toolName] = this.InnerList.Add(node);
        }

        /// <summary>
        /// Adds the domain object that needs the firmware set of the device controller.
        /// </summary>
        /// <param name="addDomainObjectFunc">The function to add the domain object.</param>
        /// <returns>Added domain object.</returns>
        private object AddDomainObjectThatNeedsFirmwareVersionSet(Func<object> addDomainObjectFunc)
        {
            // When no firmware version is set, the mediator is asked to set one first. If that
            // fails, an info message is logged.
            if (string.IsNullOrEmpty(this.deviceController.FirmwareVersion))
            {
                var syritiaCommandManager = this.Provider.GetService<ISyritiaCommandManager>();
                if (!ToolMediatorComponent.TrySetControllerFirmwareVersion(this.deviceController, syritiaCommandManager))
                {
                    MessageLogger.WriteInfo("General", "BelneVel.TreeViews.Resources", () => Resources.InfoFirmwareVersionOfDeviceControlHaveToBeSetToAddOption);
                }
            }

            // The add function runs only if a firmware version exists now. Otherwise the result is
            // null and nothing is added.
            if (!string.IsNullOrEmpty(this.deviceController.FirmwareVersion))
            {
                return addDomainObjectFunc?.Invoke();
            }

            return null;
        }

        private BelneVel.Atoms.Device.IOptionDescription AddOptionToController(BelneVel.Atoms.Device.IOptionDescription optionDescription)
        {
            // Only catalog option descriptions are added. null or non-catalog input returns null.
            if (optionDescription == null || !this.Provider.ObjectStore.DomainObjectManager.IsCatalogObject(optionDescription))
            {
                return null;
            }

            try
            {
                // The option package context is set to "start" and back to "done" in finally, so
                // "done" is also set after a cancel or an exception.
                this.suspendOptionListChangedReaction = false;
                this.Provider.OptionPackageChangedContext.Value = "start";
                var addCommand = this.CommandProvider.GetCommand<IAddOptionCommand>();
                var dialogBehavior =
                    new AddOptionCommandDialogBehavior(this.Provider.ObjectStore, this.deviceController, this.Provider.Progress);
                try
                {
                    // A cancel inside the command returns null without logging anything.
                    addCommand.Execute(this.deviceController, optionDescription, dialogBehavior);
                    if (addCommand.ExternalFilesModified)
                    {
                        // this transaction has also changed the adams-files.
                        // client wishes to clear the undo history to avoid inconsistent states and also high memory consumption.
                        this.ClearUndoStack = true;
                    }
                }
                catch (OperationCanceledException)
                {
                    return null;
                }
                finally
                {
                    this.Provider.OptionPackageChangedContext.Value = "done";
                    this.suspendOptionListChangedReaction = true;
                }

                // On success, tools and bases are imported from the config file with false, and
                // the option created by the command is returned.
                if (addCommand.Successful)
                {
                    addCommand.DeviceController.ImportToolsBasesFromConfigFile(this.Provider.GetService<IToolBaseManagement>(), false);
                    return addCommand.Option;
                }

                return null;
            }
            catch (Exception e)
            {
                // Any other failure is logged with the option identifier and message, then
                // rethrown to the caller.
                MessageLogger.WriteError(
                    "General",
                    "BelneVel.TreeViews.Resources",
                    () => Resources.ErrorToAddOption,
                    optionDescription.Identifier,
                    e.Message);
                throw;
            }
        }

        /// <summary>
        /// Only appended contents are handled. Every other alteration type is ignored.
        /// </summary>
        private void OnObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (e.AlterationType != AlterationType.ContentsAppended)
            {
                return;
            }

            // Refresh ParentNode if Object is DeviceController
            if (this.deviceController.Team != null && this.ParentNode is HardwareRootNode)
            {
                (this.ParentNode as HardwareRootNode).RefreshNode(true);
            }

            // When the controller has no network and the parent is not the root, the root is
            // refreshed in case the controller sits among the unassigned active devices.
            if (this.deviceController.GetNetwork() == null && !(this.ParentNode is HardwareRootNode))
            {
                // It's possible that the DeviceController is in the UnassignedActiveDevices-List, so refresh on RootNode level
                if (this.Provider.RootNode is HardwareRootNode hardwareRoot)
                {
                    hardwareRoot.RefreshNode(true);
                }
            }

            // The unassigned active devices node is refreshed whenever the root is a
            // HardwareRootNode.
            if (this.Provider.RootNode is HardwareRootNode hardwareRootNode)
            {
                hardwareRootNode.UnassignedActiveDevicesNode.RefreshNode();
            }
        }

        /// <summary>
        /// Does nothing while reactions are suspended.
        /// </summary>
        private void OnOptionsListChanged(object sender, ListChangedEventArgs e)
        {
            if (this.suspendOptionListChangedReaction)
            {
                return;
            }

            if (this.controllerOptionsNode != null)
            {
                this.controllerOptionsNode.RefreshNode(true);
            }
        }

        /// <summary>
        /// A catalog component is added through the add command. A component already in this
        /// controller's list is moved to index. A component that is in neither case is left
        /// unchanged but still reported as the last added object.
        /// </summary>
        private void TryAddControllerComponents(object objectToAdd, int index, out object lastAddedObject)
        {
            var controllerComponent = objectToAdd as IControllerComponent;
            if (controllerComponent == null)
            {
                lastAddedObject = null;
            }
            else
            {
                if (this.Provider.ObjectStore.DomainObjectManager.IsCatalogObject(controllerComponent))
                {
                    lastAddedObject = this.AddControllerComponentToController(controllerComponent);
                }
                else
                {
                    var controllerComponentsList = this.deviceController.ControllerComponents;
                    if (controllerComponentsList.Contains(controllerComponent))
                    {
                        controllerComponentsList.Move(controllerComponent, controllerComponentsList, index);
                    }

                    lastAddedObject = controllerComponent;
                }
            }
        }

        /// <summary>
        /// Returns false only when the object is not an active device. In every other case the
        /// object counts as handled, even when nothing was added.
        /// </summary>
        private bool TryAddActiveDevice(object obj, ref int index, out object lastAddedObject)
        {
            var activeDevice = obj as IActiveDevice;
            lastAddedObject = null;

            if (activeDevice == null)
            {
                return false;
            }

            // A device from another controller, or from none, is added. One that carries an option
            // description first needs a firmware version. A device already on this controller is
            // only reordered. A robot goes to index 0, and a non-robot dropped on the first device
            // slot is shifted past a leading robot. For example, with a count of 1, index 1 and a
            // robot first, the index becomes 2.
            if (!Equals(activeDevice.Controller, this.deviceController))
            {
                // Devices that come with an option description are added only after a firmware
                // version exists.
                var option = activeDevice.GetOptionDescriptionFromActiveDevice(this.Provider.ObjectStore);
                if (option != null)
                {
                    lastAddedObject = this.AddDomainObjectThatNeedsFirmwareVersionSet(() => this.AddActiveDeviceToController(activeDevice));

                    // If the controller now holds an option with the same identifier and
                    // MinVersion, tools and bases are imported from the config file with true.
                    if (this.deviceController.Options.Any(o => o.Identifier == option.Identifier && o.MinVersion == option.MinVersion))
                    {
                        this.deviceController.ImportToolsBasesFromConfigFile(this.Provider.GetService<IToolBaseManagement>(), true);
                    }
                }
                else
                {
                    // Devices without an option description are added directly, without the
                    // firmware check.
                    lastAddedObject = this.AddActiveDeviceToController(activeDevice);
                }
            }
            else
            {
                // no controller change
                if (IsRobot(activeDevice))
                {
                    // move robot to the top of the list
                    index = 0;
                }
                else if (index - this.predefinedNodesCount == 0
                         && this.DomainObjectsList.Count > 0
                         && IsRobot(this.DomainObjectsList[0]))
                {
                    // move currently first robot to the top of the list if new object is no robot
                    index++;
                }

                // Call base method, instead of "Add"
                base.Move(this.Provider.ObjectStore.ClipboardManager.GetDragData(obj), index);
            }

            // Reached on every path that received an active device.
            return true;
        }

        private object AddActiveDeviceToController(IActiveDevice activeDevice)
        {
            var oldControllerFromActiveDevice = activeDevice.Controller;
            // Shows whether the device comes from a controller that is a catalog object. That
            // decides the warning below and the later offer to import its configuration.
            var isDeviceControllerCatalogObject = oldControllerFromActiveDevice != null && this.Provider.ObjectStore.DomainObjectManager.IsCatalogObject(oldControllerFromActiveDevice);

            // While there is an active controller, a device from a catalog controller is not
            // added. A warning is logged and the device is returned unchanged.
            if (isDeviceControllerCatalogObject && ToolMediatorComponent.ActiveDeviceController != null)
            {
                this.Provider.Logger.AddWarning("DeviceNotImportedActiveControllerState", activeDevice.DefaultName());
                return activeDevice;
            }

            // Same start and done bracket as in AddOptionToController. Both values are reset in
            // finally.
            this.suspendOptionListChangedReaction = false;
            this.Provider.OptionPackageChangedContext.Value = "start";
            var addCommand = this.CommandProvider.GetCommand<IAddKinematicMachineToControllerCommand>();
            try
            {
                addCommand.Execute(this.deviceController, activeDevice, new AddOptionCommandDialogBehavior(this.Provider.ObjectStore, this.deviceController, this.Provider.Progress));
                if (addCommand.ExternalFilesModified)
                {
                    // this transaction has also changed the adams-files. client wishes to clear the undo history to avoid inconsistent states and also high memory consumption. 
                    this.ClearUndoStack = true;
                }
            }
            catch (OperationCanceledException)
            {
                // A cancel returns null. A LocalizableException is only written to the message
                // log, and execution then continues to the AddedDevice check.
                return null;
            }
            catch (LocalizableException e)
            {
                // without this, when trying to add KRC4Mini with SL-Controller the user does not get a message back
                // through the message mechanism
                MessageLogger.Write("General", e);
            }
            finally
            {
                this.Provider.OptionPackageChangedContext.Value = "done";
                this.suspendOptionListChangedReaction = true;
            }

            // A null AddedDevice means the add failed. This also covers a logged
            // LocalizableException.
            if (addCommand.AddedDevice == null)
            {
                // adding device failed
                return null;
            }

            activeDevice = addCommand.AddedDevice;
            // The configuration import is offered only when the source controller was a catalog
            // object, and it runs only if the user answers Yes.
            if (isDeviceControllerCatalogObject && System.Windows.MessageBox.Show(string.Format(Resources.AskUserToImportDeviceConfig, activeDevice.DefaultName()), Application.ProductName, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                var containerHandler = new ControllerProConOSHandler();
                // The ProConOS data is merged only when both the source controller and this
                // controller have that option.
                var bothHaveProConOS = containerHandler.HasProConOSOption(oldControllerFromActiveDevice) && containerHandler.HasProConOSOption(this.deviceController);

                var syritiaFdtContainer = this.Provider.Site.GetService<ISyritiaFdtContainer>();
                var mediator = this.Provider.Site.GetService<IFdtMediator2>();
                var importLauncher = new ImportProfinetDeviceStackDialogLauncher(
                    PartialProjectProfinetDeviceStackHelper.GetProfinetDeviceStackImportMode(activeDevice));
                // Builds the device tree from the source controller so its configuration can be
                // merged into this controller.
                var dtmTreeNode = this.DtmTreeBuilder.CreateDtmTree(oldControllerFromActiveDevice, mediator, syritiaFdtContainer, importLauncher);

                bool controllerConfigurationImported;
                // The merge and the optional ProConOS merge run in one transaction, which
                // EndUpdate commits.
                using (OsTrans trans2 = new OsTrans(this.Provider.ObjectStore, "ImportingConfiguration"))
                {
                    var controllerConfigurationHandler =
                        new ControllerConfigurationHandler(mediator, syritiaFdtContainer, new OffsetControlLauncher());
                    controllerConfigurationImported = controllerConfigurationHandler.Merge(dtmTreeNode, oldControllerFromActiveDevice, this.deviceController, this.Provider.ObjectStore, bothHaveProConOS);
                    if (bothHaveProConOS)
                    {
                        containerHandler.MergeProConOSData(oldControllerFromActiveDevice, this.deviceController);
                    }

                    trans2.EndUpdate();
                }

                // The info entry is logged only when the merge reports that it imported the
                // configuration.
                if (controllerConfigurationImported)
                {
                    this.Provider.Logger.AddInfo("ConfigurationForDeviceImported", activeDevice.DefaultName());
                }
            }

            return activeDevice;
        }

        private object AddControllerComponentToController(IControllerComponent controllerComponent)
        {
            // Only catalog components are added. null or non-catalog input returns null.
            if (controllerComponent == null || !this.Provider.ObjectStore.DomainObjectManager.IsCatalogObject(controllerComponent))
            {
                return null;
            }

            var addCommand = this.CommandProvider.GetCommand<IAddControllerComponentCommand>();
            addCommand.DeviceController = this.deviceController;
            addCommand.ControllerComponent = controllerComponent;
            addCommand.Execute();

            // Returns the component that the command exposes after it has executed.
            return addCommand.ControllerComponent;
        }

        private void UpdateToolNode(string toolName)
        {
            var nodeIndex = -1;
            // A tool without a recorded index, such as "VC" while the extension node is shown, is
            // left as it is.
            if (this.externalToolsIndexNodes.ContainsKey(toolName))
            {
                nodeIndex = this.externalToolsIndexNodes[toolName];
            }

            if (nodeIndex == -1)
            {
                return;
            }

            // The node is replaced only when the controller has a property named after the tool
            // and the current node is disabled. Otherwise nothing changes.
            if (!this.deviceController.ContainsProperty(toolName) ||
                 ((NodeObject)this.InnerList[nodeIndex]).Enabled)
            {
                return;
            }

            // Replace node with one that has a more relevant tooltip text
            var oldNode = this.InnerList[nodeIndex] as ExternalToolControllerNode;
            // The new node keeps the old node's option description and translation flag. When the
            // old node is not an ExternalToolControllerNode, they become null and false.
            this.InnerList[nodeIndex] = new ExternalToolControllerNode(
                this.Object,
                this,
                toolName,
                GetOpenToolCommandName(toolName),
                GetDeleteToolCommandName(toolName),
                GetResetToolCommandName(toolName),
                oldNode?.OptionDescription,
                oldNode != null && oldNode.TranslateToolNameForDisplay);

            // Raises ItemChanged at the same index so the tree redraws that single node.
            this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.ItemChanged, nodeIndex));
        }

        /// <summary>
        /// Returns true for any option description, even when the add produced null.
        /// TryAddOtherTypes then skips the component path for it.
        /// </summary>
        private bool TryAddOptionDescription(object objectToAdd, out object lastAddedObject)
        {
            var optionDescription = objectToAdd as IOptionDescription;
            if (optionDescription == null)
            {
                lastAddedObject = null;
                return false;
            }

            // The option is added only after a firmware version is ensured. The result is null if
            // there is still no firmware version, if the description is not a catalog object, or
            // if the command is canceled or fails.
            lastAddedObject = this.AddDomainObjectThatNeedsFirmwareVersionSet(() => this.AddOptionToController(optionDescription));

            return true;
        }

        #endregion
    }
}
