/*
 * Keeps an FDT project's DTM tree and the active device controller's field bus nodes and
 * controller components in step, in both directions. Container and component-list events either
 * feed a Delayer or call Synchronize directly. Synchronize checks CanSynchronizeBus and then
 * passes SynchronizeBus to TheApplication.Synchronize. One pass runs inside an object store
 * transaction: it adds DTMs for component bus descriptions flagged "Add", matches field bus nodes
 * to DTMs by system tag, assigns, creates or removes components, reconciles names, and may reorder
 * EtherCAT topology. The isSynchronizing and fdtProjectCreating flags and the per-project
 * controller cache are shared between the event handlers and a pass, and BusSynchronized reports
 * whether anything changed.
 */
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Configuration;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common.Synchronization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IBusCategory = Syritia.Fdt.Container.XmlWrapper.IBusCategory;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Dispose detaches the context and container event handlers attached in the constructor and
    /// also disposes the container passed in, so an instance takes ownership of that container for
    /// its lifetime.
    /// </summary>
    public class BusSynchronization : IBusSynchronization, IDisposable
    {
        /// <summary>
        /// GetComponentFieldBusDevices considers only bus nodes whose DefaultName equals one of
        /// these three strings. It uses a HashSet with the default comparer, so the match is exact
        /// and case-sensitive.
        /// </summary>
        public const string LandaliaControllerBusName = "LANDALIA Controller Bus (KCB)";
        public const string LandaliaExtensionBusName = "LANDALIA Extension Bus (SYS-X44)";
        public const string LandaliaSystemBusName = "LANDALIA System Bus (SYS-X48)";
        
        readonly IContext activeDeviceControllerContext;
        readonly ICatalogControllerComponents catalogControllerComponents;
        /// <summary>
        /// Caches the controller chosen for each FDT project, keyed by the project's GetHashCode
        /// value. GetControllerForProject adds entries and FdtProjectClosing removes them, so a
        /// project keeps its first controller until it closes.
        /// </summary>
        readonly Dictionary<int, IDeviceController> controllersForProjects;
        /// <summary>
        /// Receives Synchronize as its callback; every StartOrReset call in the event handlers
        /// below goes through this one instance.
        /// </summary>
        readonly Delayer delayer;
        readonly ISyritiaFdtContainer fdtContainer;
        readonly ISyritiaConfigurationService configurationService;
        readonly IObjectStore objectStore;

        /// <summary>
        /// Set by ProjectCreating and cleared by ProjectCreated, ProjectLoaded or ProjectSaved.
        /// While it is true, CanSynchronizeBus rejects every sync request.
        /// </summary>
        bool fdtProjectCreating;
        /// <summary>
        /// True while SynchronizeBus runs. CanSynchronizeBus returns false during that time, so
        /// events raised by the pass's own edits do not start a nested pass.
        /// </summary>
        bool isSynchronizing;

        /// <summary>
        /// Time the last pass ended, whether it succeeded or threw, because it is written in
        /// SynchronizeBus's finally block. It stays null until the first pass, and
        /// FdtParametersChanged compares against it.
        /// </summary>
        DateTime? lastSync;
        /// <summary>
        /// Component list of the currently active controller that ComponentListChanged is attached
        /// to. It is null when no controller is active, and ActiveDeviceControllerChanged swaps it.
        /// </summary>
        IDomainObjectList<IControllerComponent> lastComponentList;
        /// <summary>
        /// Both are created lazily by the Logger and MessageLog properties on first use.
        /// </summary>
        IOutputWindow logger;
        IMessageLog2 messageLog;
        

        /// <summary>
        /// Uses the default catalog lookup over the same object store. The chained constructor
        /// first stores null in catalogControllerComponents, and this body then replaces it.
        /// </summary>
        public BusSynchronization([NotNull] IObjectStore objectStore, [NotNull] IContext activeDeviceControllerContext,
                                  [NotNull] ISyritiaFdtContainer fdtContainer, ISyritiaConfigurationService configurationService)
            : this(objectStore, activeDeviceControllerContext, fdtContainer, configurationService, null)
        {
            catalogControllerComponents = new CatalogControllerComponents(objectStore);
        }

        public BusSynchronization([NotNull] IObjectStore objectStore, [NotNull] IContext activeDeviceControllerContext,
                                  [NotNull] ISyritiaFdtContainer fdtContainer, ISyritiaConfigurationService configurationService, 
                                  ICatalogControllerComponents catalogControllerComponents)
        {
            // Built before the argument checks, with Synchronize as the callback and 500 as the
            // second argument.
            delayer = new Delayer(Synchronize, 500);

            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            if (activeDeviceControllerContext == null)
            {
                throw new ArgumentNullException("activeDeviceControllerContext");
            }

            if (fdtContainer == null)
            {
                throw new ArgumentNullException("fdtContainer");
            }

            controllersForProjects = new Dictionary<int, IDeviceController>(3);

            this.objectStore = objectStore;
            this.activeDeviceControllerContext = activeDeviceControllerContext;
            this.fdtContainer = fdtContainer;

            // Neither value is checked for null here. FdtMediatorConfiguration needs
            // configurationService and CreateControllerComponent needs
            // catalogControllerComponents, so both must be set before those paths run.
            this.configurationService = configurationService;
            this.catalogControllerComponents = catalogControllerComponents;

            isSynchronizing = false;

            // If a controller is already active, the handler attaches to its component list now,
            // because ActiveDeviceControllerChanged only attaches when the context value changes
            // later.
            if (activeDeviceControllerContext.Value != null)
            {
                lastComponentList = ((IDeviceController) activeDeviceControllerContext.Value).ControllerComponents;
                lastComponentList.ListChanged += ComponentListChanged;
            }

            activeDeviceControllerContext.ValueChanged += ActiveDeviceControllerChanged;

            // The project lifecycle events manage fdtProjectCreating and trigger immediate syncs.
            // Node-name, topology and parameter events go through the Delayer instead.
            fdtContainer.ProjectCreating += FdtProjectCreating;
            fdtContainer.ProjectCreated += FdtProjectCreated;
            fdtContainer.ProjectLoaded += FdtProjectLoaded;
            fdtContainer.ProjectSaved += FdtProjectSaved;
            fdtContainer.ProjectClosing += FdtProjectClosing;
            fdtContainer.ProjectNodeNameChanged += FdtProjectNodeNameChanged;
            fdtContainer.TopologyChanged += FdtTopologyChanged;
            fdtContainer.ParameterChanged += FdtParametersChanged;
        }

        public event EventHandler<BusSynchronizationEventArgs> BusSynchronized;

        public bool IsSynchronizing
        {
            get { return isSynchronizing; }
        }

        /// <summary>
        /// Returns true when the component has at least one description that has a BusCategoryName,
        /// is referenced by no field bus node, and carries a true "Add" property.
        /// SynchronizeControllerComponents uses this to keep components whose DTMs have not been
        /// created yet.
        /// </summary>
        public bool HasComponentBusDescriptionsToAdd(IControllerComponent component)
        {
            IList<IFieldBusDescription> unassignedDescriptions = GetUnassignedControllerComponentDescriptions(component);
            return unassignedDescriptions != null && unassignedDescriptions.Count > 0 &&
                   unassignedDescriptions.Any(IsFieldBusDescriptionToAdd);
        }

        /// <summary>
        /// Serves as the public entry point, the Delayer callback, and the target of the project
        /// created, loaded and saved handlers. It always passes false as dtmWinsRename, so
        /// UpdateDtmNames pushes the component's default name onto the DTM.
        /// </summary>
        public void Synchronize()
        {
            if (!CanSynchronizeBus())
            {
                return;
            }

            TheApplication.Synchronize<bool>(SynchronizeBus, false);
        }

        /// <summary>
        /// Reads the configuration again on every access and yields null when the stored object is
        /// not an IFdtMediatorConfiguration.
        /// </summary>
        public IFdtMediatorConfiguration FdtMediatorConfiguration
        {
            get { return configurationService.ReadConfiguration("Syritia.Fdt.Mediator.Configuration") as IFdtMediatorConfiguration; }
        }
        
        public IOutputWindow Logger
        {
            get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.BusSynchronization")); }
        }

        IMessageLog2 MessageLog
        {
            get { return messageLog ?? (messageLog = objectStore.GetService<IMessageLogs2>().GetMessageLog("General")); }
        }
        
        /// <summary>
        /// The list is passed by ref and created only for the first DTM queued, so callers must
        /// treat null as an empty list.
        /// </summary>
        static void AddProxyToRemoveList(ref IList<IDtmProxy> dtmsToRemove, IDtmProxy dtmProxy)
        {
            if (dtmsToRemove == null)
            {
                dtmsToRemove = new List<IDtmProxy>();
            }

            dtmsToRemove.Add(dtmProxy);
        }
        
        /// <summary>
        /// Writes the name only when it differs, so an unchanged name neither writes to the object
        /// nor sets changesWereMade.
        /// </summary>
        void SetNodeDisplayName(INamedDomainObject fieldBusNode, string name, ref bool changesWereMade)
        {
            if (fieldBusNode.DisplayName != name)
            {
                fieldBusNode.DisplayName = name;
                changesWereMade = true;
            }
        }

        /// <summary>
        /// Mirrors one level of the DTM tree into currentNodes and recurses through communication
        /// DTMs' channels. It returns true if any node was added, updated or removed at this level
        /// or below.
        /// </summary>
        bool SynchronizeFieldBusNodes(IDomainObjectList<IFieldBusNode> currentNodes, IProjectNode parent)
        {
            using (Logger.CreateBracket(string.Format("Synchronize field bus nodes '{0}'", parent.Name)))
            {
                // UpdateDtmParameters removes each matched node from this dictionary, so whatever
                // remains after the loop has no live DTM. Keys ignore case, so two nodes whose
                // system tags differ only by case make ToDictionary throw.
                IDictionary<string, IFieldBusNode> hashedCurrentNodes = GetHashedFieldBusNodes(currentNodes);
                IList<IDtmProxy> dtmsToRemove = null;

                bool changesWereMade = false;
                foreach (var item in parent.Children)
                {
                    changesWereMade |= UpdateDtmParameters(currentNodes, parent, item, hashedCurrentNodes, ref dtmsToRemove);
                }

                // Removes the leftover nodes: those whose system tag matches no DTM under parent,
                // plus those whose DTM was flagged "Delete", because that path returns before
                // removing the dictionary entry.
                foreach (IFieldBusNode node in hashedCurrentNodes.Values)
                {
                    node.Remove();
                }

                // DTMs are removed only after the loop over parent.Children has finished, so that
                // collection is not changed while it is enumerated. The recursive call then
                // matches the remaining children against the remaining nodes.
                if (dtmsToRemove != null && dtmsToRemove.Count > 0)
                {
                    foreach (var item in dtmsToRemove)
                    {
                        Logger.Debug("Removing dtm {0}", item.Name);
                        fdtContainer.RemoveChild(item);
                    }

                    SynchronizeFieldBusNodes(currentNodes, parent);
                }

                if(changesWereMade)
                    Logger.Debug("Changes were made.");
                return changesWereMade;
            }
        }

        /// <summary>
        /// Changes only display names and DTM names and adds or removes nothing. Nodes are matched
        /// to DTMs by system tag level by level, as in SynchronizeFieldBusNodes.
        /// </summary>
        bool SynchronizeNames(IEnumerable<IFieldBusNode> currentNodes, IEnumerable<IProjectNode> fdtNodes, bool dtmWinsRename)
        {
            using (Logger.CreateBracket("Synchronize names"))
            {
                bool changesWereMade = false;

                IDictionary<string, IFieldBusNode> hashedCurrentNodes = GetHashedFieldBusNodes(currentNodes);

                foreach (IProjectNode item in fdtNodes)
                {
                    changesWereMade |= UpdateDtmNames(dtmWinsRename, item, hashedCurrentNodes);
                }

                if (changesWereMade)
                    Logger.Debug("Changes were made.");
                return changesWereMade;
            }
        }

        bool UpdateDtmNames(bool dtmWinsRename, IProjectNode node, IDictionary<string, IFieldBusNode> hashedCurrentNodes)
        {
            bool changesWereMade = false;

            var dtmProxy = node as IDtmProxy;

            // DTMs of unknown type are skipped entirely, both here and in UpdateDtmParameters, so
            // they never get a field bus node.
            if (dtmProxy == null || (dtmProxy.DtmType == DtmType.Unknown))
            {
                return changesWereMade;
            }

            IFieldBusNode fieldBusNode;
            // On a miss TryGetValue leaves fieldBusNode null, which later skips the recursion into
            // this DTM's channel.
            if (hashedCurrentNodes.TryGetValue(node.SystemTag, out fieldBusNode))
            {
                hashedCurrentNodes.Remove(node.SystemTag);

                // A node whose description belongs to no controller component simply takes the DTM
                // name.
                var parentController = fieldBusNode.FieldBusDescription.Parent as IControllerComponent;
                if (parentController == null)
                {
                    SetNodeDisplayName(fieldBusNode, dtmProxy.Name, ref changesWereMade);
                }
                else
                {
                    // With dtmWinsRename false, suppose the component's default name is "CompA"
                    // and the DTM is called "Dev1". The node becomes "CompA" and the DTM is
                    // renamed "CompA" or a unique variant such as "CompA_1". The node then takes
                    // that DTM name, and the component's display name takes the node's name.
                    if (!dtmWinsRename)
                    {
                        SetDtmNodeDisplayName(parentController, fieldBusNode, ref changesWereMade, dtmProxy);
                    }

                    SetNodeDisplayName(fieldBusNode, dtmProxy.Name, ref changesWereMade);
                    SetNodeDisplayName(parentController, fieldBusNode.DisplayName, ref changesWereMade);
                }
            }

            // Communication DTMs recurse into their first channel so that the names of the devices
            // below them are reconciled too.
            if (dtmProxy.DtmType == DtmType.Communication || dtmProxy.DtmType == DtmType.Both)
            {
                IFdtChannelProxy validChannelProxy = GetValidChildChannelProxy(dtmProxy);
                if (validChannelProxy != null && fieldBusNode != null)
                {
                    changesWereMade |= SynchronizeNames(fieldBusNode.ChildNodes, validChannelProxy.Children, dtmWinsRename);
                }
            }

            return changesWereMade;
        }

        /// <summary>
        /// Sets the node to the component's DefaultName and, if the DTM name differs, renames the
        /// DTM to match. ForceProjectNodeNameChanged is then called for the renamed proxy.
        /// </summary>
        void SetDtmNodeDisplayName(IControllerComponent parent, IFieldBusNode fieldBusNode, ref bool changesWereMade, IDtmProxy dtmProxy)
        {
            string componentName = parent.DefaultName();
            SetNodeDisplayName(fieldBusNode, componentName, ref changesWereMade);

            if (fieldBusNode.DisplayName != dtmProxy.Name)
            {
                // When the project requires unique names, the name is passed through
                // GetUniqueDtmName, so the DTM can end up with a suffixed variant of the node's
                // name.
                dtmProxy.Name = !fdtContainer.Project.IsUniqueNames ? fieldBusNode.DisplayName : GetUniqueDtmName(fieldBusNode.DisplayName, dtmProxy);
                fdtContainer.ForceProjectNodeNameChanged(dtmProxy);
                changesWereMade = true;
            }
        }

        /// <summary>
        /// Reconciles one DTM with its field bus node: it finds or creates the node, writes bus
        /// category data and bus-specific parameters, and recurses into a communication DTM's
        /// channel. Nodes it matches are removed from hashedCurrentNodes.
        /// </summary>
        bool UpdateDtmParameters(IDomainObjectList<IFieldBusNode> currentNodes, IProjectNode parent, IProjectNode node,
                                 IDictionary<string, IFieldBusNode> hashedCurrentNodes,
                                 ref IList<IDtmProxy> dtmsToRemove)
        {
            bool changesWereMade = false;

            var dtmProxy = node as IDtmProxy;

            if (dtmProxy == null || (dtmProxy.DtmType == DtmType.Unknown))
            {
                return changesWereMade;
            }

            IFieldBusNode fieldBusNode;
            if (hashedCurrentNodes.TryGetValue(node.SystemTag, out fieldBusNode))
            {
                // A true "Delete" property queues the DTM for removal and leaves the node in the
                // dictionary. The caller therefore removes both, and nothing else is refreshed for
                // this DTM.
                if (fieldBusNode.PropertiesRoot.GetValue<bool>("Delete"))
                {
                    AddProxyToRemoveList(ref dtmsToRemove, dtmProxy);

                    changesWereMade = true;
                    return changesWereMade;
                }

                hashedCurrentNodes.Remove(node.SystemTag);
            }
            else
            {
                // Every DTM without a node gets a new node whose SystemTag equals the DTM's, so
                // the next pass matches them.
                fieldBusNode = CreateFieldBusNode(dtmProxy);
                currentNodes.Add(fieldBusNode);
                changesWereMade = true;
            }

            // Communication DTMs take bus data from their own first channel. Device DTMs take it
            // from parent, the channel they sit under, because GetValidChildChannelProxy returns a
            // channel proxy unchanged.
            if (dtmProxy.DtmType == DtmType.Communication || dtmProxy.DtmType == DtmType.Both)
            {
                changesWereMade |= SetBusInformation(fieldBusNode, dtmProxy);
            }
            else
            {
                changesWereMade |= SetBusInformation(fieldBusNode, parent);
            }

            RefreshParameters(dtmProxy, fieldBusNode, ref changesWereMade);

            if (dtmProxy.DtmType == DtmType.Communication || dtmProxy.DtmType == DtmType.Both)
            {
                // The recursion happens only when the DTM's first child is a channel with a
                // non-null first bus category.
                IFdtChannelProxy validChannelProxy = GetValidChildChannelProxy(dtmProxy);
                if (validChannelProxy != null)
                {
                    changesWereMade |= SynchronizeFieldBusNodes(fieldBusNode.ChildNodes, validChannelProxy);
                }
            }

            return changesWereMade;
        }

        /// <summary>
        /// The node's bus category GUID picks the handler. EtherCAT refreshes only Device or Both
        /// DTMs, first topology and port data and then exported variables. EtherNet/IP copies
        /// device infos, Profinet copies exported variables, and any other category changes
        /// nothing.
        /// </summary>
        static void RefreshParameters(IDtmProxy dtmProxy, IFieldBusNode fieldBusNode, ref bool changesWereMade)
        {
            string dtmParameter = dtmProxy.GetParametersAsString();
            Guid id = fieldBusNode.GetBusCategoryGuid();

            if (id == DtmHelper.EtherCATGuid)
            {
                if (dtmProxy.DtmType == DtmType.Device || dtmProxy.DtmType == DtmType.Both)
                {
                    changesWereMade |= RefreshEtherCatProperties(fieldBusNode, dtmParameter, dtmProxy);
                    changesWereMade |= RefreshProperties(fieldBusNode, dtmParameter);
                }
            }
            else if (id == DtmHelper.EtherNetIpGuid)
            {
                changesWereMade |= RefreshEtherNetIpProperties(fieldBusNode, dtmProxy);
            }
            else if (id == DtmHelper.ProfinetGuid)
            {
                changesWereMade |= RefreshProfinetProperties(fieldBusNode, dtmParameter);
            }
        }

        /// <summary>
        /// Copies the pattern from the mediator configuration into the project. CanSynchronizeBus
        /// requires a non-empty pattern, and GetUniqueDtmName formats names with it.
        /// </summary>
        void UpdateUniqueNamePattern()
        {
            if (fdtContainer.Project == null || FdtMediatorConfiguration == null)
                return;

            if (fdtContainer.Project.UniqueNamesPattern != FdtMediatorConfiguration.UniqueNamesPattern)
            {
                fdtContainer.Project.UniqueNamesPattern = FdtMediatorConfiguration.UniqueNamesPattern;
            }
        }

        /// <summary>
        /// Runs one full pass in a single object store transaction. An exception thrown inside the
        /// try is logged and swallowed, and the finally block always restores ShowDtmControls,
        /// lastSync and isSynchronizing.
        /// </summary>
        void SynchronizeBus(bool dtmWinsRename)
        {
            using (Logger.CreateBracket("Bus synchronization"))
            {
                IProject fdtProject = fdtContainer.Project;
                if (fdtProject == null)
                {
                    return;
                }

                // Returns the controller cached for this project, or the active one, which is then
                // cached for the project.
                IDeviceController deviceController = GetControllerForProject(fdtProject);

                try
                {
                    isSynchronizing = true;

                    // DTM controls stay hidden for the whole pass and are shown again in the
                    // finally block even when the pass throws.
                    fdtContainer.ShowDtmControls = false;

                    bool changesWereMade = false;
                    using (var ost = new OsTrans(objectStore, "SaveFieldBusData"))
                    {
                        // after changing a DTM in the Mediator,
                        // all controller components were closed and reopened again!
                        // that's why we have tracked EtherCAT changes with the parameter handler and store
                        // the changed topology in the field bus description

                        // CCs always must BE updated BEFORE fieldbus, because the toppology isn't up to date in the fd bus sync!!!
                        bool ccsWereCreated = AddMissingDtmsFromControllerComponents(deviceController);
                        changesWereMade |= ccsWereCreated;
                        // Field bus nodes are created, updated or removed from the DTM tree,
                        // including any DTMs just added, before controller components are matched
                        // to those nodes.
                        changesWereMade |= SynchronizeFieldBusNodes(deviceController.FieldBusNodes, fdtProject);
                        changesWereMade |= SynchronizeControllerComponents(deviceController);

                        // Names are reconciled last so that nodes and components created earlier
                        // in this pass are included.
                        changesWereMade |= SynchronizeNames(deviceController.FieldBusNodes, fdtProject.Children, dtmWinsRename);

                        // Topology is checked only when this pass added DTMs. If any EtherCAT link
                        // was moved, field bus node synchronization runs a second time.
                        if (ccsWereCreated)
                        {
                            if (CheckEtherCatTopology(deviceController))
                            {
                                SynchronizeFieldBusNodes(deviceController.FieldBusNodes, fdtProject);
                            }
                        }

                        // Ends the transaction's update before the transactions are cleared or the
                        // event is raised.
                        ost.EndUpdate();

                        // clear transactions only when something changed
                        // because empty transactions will be automatically removed from TransactionDomains collection
                        // and will be added to TransactionDomainsToDelete collection (see ObjectStoreBase.ClearTransactions())
                        // otherwise RecentTransactions property on StructureObjectStore breaks and throws null reference exception

                        if (changesWereMade)
                        {
                            objectStore.CurrentTransactionDomain.ClearTransactions();
                        }
                    }

                    // This line is reached only when the transaction block finished without an
                    // exception.
                    Logger.Debug(changesWereMade ? "Changes were made." : "No changes were made.");

                    using (Logger.CreateBracket("Raise bus sync event"))
                    {
                        // The flag is cleared before the event is raised, so a handler that calls
                        // Synchronize is not blocked by it. The event is not raised at all when
                        // the pass throws.
                        isSynchronizing = false;
                        OnBusSynchronized(changesWereMade);
                    }
                }
                catch (Exception ex)
                {
                    // The message goes to the output window and the full exception goes to
                    // DebugLogger. Nothing is rethrown to the caller.
                    Logger.Error(ex.Message);
                    DebugLogger.WriteError(ex);
                }
                finally
                {
                    fdtContainer.ShowDtmControls = true;
                    // lastSync is stamped even after a failure, which still starts the two-second
                    // suppression window in FdtParametersChanged.
                    lastSync = DateTime.Now;
                    isSynchronizing = false;
                }
            }
        }

        /// <summary>
        /// Assigns nodes from the configured buses to existing or newly created components, then
        /// removes components that lost all their nodes.
        /// </summary>
        bool SynchronizeControllerComponents(IDeviceController deviceController)
        {
            using (Logger.CreateBracket("Synchronize controller components"))
            {
                bool changesWereMade = false;

                // A single list is built before the loop and shared with every
                // AssignAndCreateControllerComponent call, which removes each description it
                // assigns so no description serves two nodes.
                IList<IFieldBusDescription> unassignedBussDescriptions = GetUnassignedControllerComponentDescriptions(deviceController);

                IEnumerable<IFieldBusNode> nodeBusDevices = GetComponentFieldBusDevices(deviceController);
                foreach (IFieldBusNode nodeBusDevice in nodeBusDevices)
                {
                    changesWereMade |= AssignAndCreateControllerComponent(deviceController, nodeBusDevice, unassignedBussDescriptions);
                }

                // remove component without node
                foreach (IControllerComponent component in deviceController.ControllerComponents.ToArray())
                {
                    // A component is removed only if it has descriptions, none of them is
                    // referenced by a node, and none is flagged "Add" for DTM creation. Components
                    // without descriptions are kept. ToArray takes a snapshot because Remove
                    // changes the list being iterated.
                    if (component.FieldBusDescriptions.Count > 0 && 
                        !component.FieldBusDescriptions.Any(IsFieldBusDescriptionAssignedToNode) &&
                        !HasComponentBusDescriptionsToAdd(component))
                    {
                        Logger.Debug("Removing component {0}", component.DisplayName);
                        component.Remove();
                        changesWereMade = true;
                    }
                }

                return changesWereMade;
            }
        }

        /// <summary>
        /// Creates DTMs in the FDT project for unassigned component descriptions flagged "Add".
        /// When needed it first adds a communication DTM from the catalog and a parent device. A
        /// description's flag is cleared only after its device DTM was added.
        /// </summary>
        bool AddMissingDtmsFromControllerComponents(IDeviceController controller)
        {
            using (Logger.CreateBracket("Add missing DTMs from controller compoments"))
            {
                IList<IFieldBusDescription> busDescriptions = GetBusDescriptionsToAdd(controller);
                if (busDescriptions == null || busDescriptions.Count == 0)
                {
                    return false;
                }

                bool changesWereMade = false;

                foreach (IFieldBusDescription busDescription in busDescriptions)
                {
                    var addFlagMustBeReset = false;
                    try
                    {
                        // Set for each description and reset in the finally block, which also runs
                        // on every continue inside the try.
                        fdtContainer.IsWorkInProgress = true;

                        var parentController = busDescription.Parent as IControllerComponent;
                        if (parentController == null)
                        {
                            continue;
                        }

                        // SetBusInformation stores a path such as "Master\Channel" as
                        // BusCategoryName, so splitting on either slash and taking segment 0
                        // yields "Master", the top-level communication DTM's name.
                        string busName = busDescription.BusCategoryName.Split('/', '\\')[0];

                        IDtmProxy project;

                        // check if EtherCAT master already exists in project
                        project = DtmHelper.GetCommunicationDtmFromProject(fdtContainer, busName, busDescription.BusCategoryValue);

                        // if not, check if a template exists

                        if (project == null)
                        {
                            // When the project has no matching communication DTM, a catalog
                            // template is cloned into the project root and then looked up again in
                            // the project so that the added instance is used.
                            project = DtmHelper.GetCommunicationDtmFromCatalog(fdtContainer, busName, busDescription.BusCategoryValue);
                            if (project != null)
                            {
                                // BUT ADD A FRESH CLONE when controller component will be added!
                                // (only one controller component (KR C4) is linked to this EtherCAT master at any time)
                                // pattern is the same

                                Logger.Debug("Adding communication dtm {0}", project.Name);
                                fdtContainer.AddChild(fdtContainer.Project, (IDtmProxy)project.Clone());

                                // get clone
                                project = DtmHelper.GetCommunicationDtmFromProject(fdtContainer, busName, busDescription.BusCategoryValue);
                                changesWereMade = true;
                            }
                        }

                        if (project == null)
                        {

                            continue;
                        }


                        project.HideUsedChannels = true;
                        project.HideUnusedChannels = true;

                        // check if corresponding channel already exists in project
                        IFdtChannelProxy fdtChannel = project.Children.OfType<IFdtChannelProxy>().FirstOrDefault(d => d.BusCategories != null &&
                            d.BusCategories.Count > 0 && d.BusCategories[0].BusCategoryValue == busDescription.BusCategoryValue);


                        // fdtChannel is the first channel whose first bus category value equals
                        // the description's. On a miss an error naming the component is logged and
                        // the description keeps its "Add" flag, so the next pass tries again.
                        if (fdtChannel == null)
                        {
                            // can't happen since channels should be in channel catalog
                            // and also the template project has to have one channel per communication connection
                            MessageLog.LocalizableMessage("SynchronizeWithCommunicationDtmError", MessageSeverity.Error,
                                parentController.DisplayName);

                            continue;
                        }

                        // look for parent device of node
                        IFieldBusDescription parentBusDescription = busDescription.ParentDevice;
                        IDtmProxy deviceProxy;
                        // For a device that has a parent device, a component owning a description
                        // with the same vendor, revision, product code and bus category value must
                        // exist; otherwise a dummy one is added. The parent device DTM is then
                        // found or added under the channel, and this device goes under the
                        // parent's first channel.
                        if (parentBusDescription != null)
                        {
                            // look for parent component of node
                            if (!controller.ControllerComponents.Any(c => c.FieldBusDescriptions.Any(d => d.VendorId == parentBusDescription.VendorId &&
                                                                                                          d.Revision == parentBusDescription.Revision &&
                                                                                                          d.ProductCode == parentBusDescription.ProductCode &&
                                                                                                          d.BusCategoryValue == parentBusDescription.BusCategoryValue)))
                            {
                                // not found => every child node must have a parent:
                                // create dummy component
                                controller.ControllerComponents.Add(CreateDummyControllerComponent(parentBusDescription));
                            }

                            // look for parent device proxy of node in project
                            deviceProxy = fdtChannel.Children.FirstOrDefault(n => DtmHelper.IsExpectedDevice(n, parentBusDescription)) as IDtmProxy
                                          ?? AddDeviceToFdtContainer(parentController, parentBusDescription, fdtChannel);
                            // If the parent device DTM could not be found or added, an error
                            // naming the component and the parent device (display name, else
                            // default name) is logged and this description is skipped with its
                            // flag still set.
                            if (deviceProxy == null)
                            {
                                string deviceName = string.IsNullOrEmpty(parentBusDescription.DisplayName)
                                    ? parentBusDescription.DefaultName()
                                    : parentBusDescription.DisplayName;

                                MessageLog.LocalizableMessage("SynchronizeWithDeviceDtmError", MessageSeverity.Error,
                                    parentController.DisplayName, deviceName);

                                continue;
                            }

                            deviceProxy = AddDeviceToFdtContainer(parentController, busDescription, GetValidChildChannelProxy(deviceProxy));
                        }
                        else
                        {
                            deviceProxy = AddDeviceToFdtContainer(parentController, busDescription, fdtChannel);
                        }

                        // A non-null proxy means the device DTM was added, which marks the flag
                        // for reset and counts as a change.
                        if (deviceProxy != null)
                        {
                            addFlagMustBeReset = true;
                            changesWereMade = true;
                        }
                    }
                    finally
                    {
                        // Because the flag is reset only after success, failed descriptions stay
                        // flagged "Add" and are retried on the next pass.
                        if (addFlagMustBeReset)
                        {
                            busDescription.PropertiesRoot.SetValue("Add", false);
                            Logger.Debug("Setting add flag to properties root");
                        }

                        fdtContainer.IsWorkInProgress = false;
                    }
                }

                if (changesWereMade)
                    Logger.Debug("Changes were made.");
                return changesWereMade;
            }
        }

        /// <summary>
        /// Walks the tree depth first in pre-order. It also descends through non-DTM nodes, so DTMs
        /// nested below channels are included.
        /// </summary>
        static IEnumerable<IDtmProxy> GetAllDtms(IEnumerable<IProjectNode> children)
        {
            foreach (IProjectNode projectNode in children)
            {
                var dtmProxy = projectNode as IDtmProxy;
                if (dtmProxy != null)
                {
                    yield return dtmProxy;
                }

                foreach (var dtm in GetAllDtms(projectNode.Children))
                {
                    yield return dtm;
                }
            }
        }

        /// <summary>
        /// Returns null when no component has any unassigned description, and possibly an empty
        /// list when none of them is flagged "Add". The caller treats both cases alike.
        /// </summary>
        static IList<IFieldBusDescription> GetBusDescriptionsToAdd(IDeviceController controller)
        {
            IList<IFieldBusDescription> unassignedBusDescriptions = GetUnassignedControllerComponentDescriptions(controller);
            return unassignedBusDescriptions == null
                       ? null
                       : unassignedBusDescriptions.Where(IsFieldBusDescriptionToAdd).ToList();
        }

        /// <summary>
        /// Yields device and discover nodes at two depths under the configured buses: the bus's
        /// direct children, then each of those children's own device or discover children. Deeper
        /// nodes are not returned. The sequence is lazy and is evaluated while the caller iterates
        /// it.
        /// </summary>
        static IEnumerable<IFieldBusNode> GetComponentFieldBusDevices(IDeviceController deviceController)
        {
            var validBusses = new HashSet<string>
                              {
                                  LandaliaControllerBusName,
                                  LandaliaSystemBusName,
                                  LandaliaExtensionBusName
                              };

            foreach (IFieldBusNode bus in deviceController.FieldBusNodes.Where(n => validBusses.Contains(n.DefaultName())))
            {
                foreach (var busNode in
                    bus.ChildNodes.Where(
                        n => n.FieldBusDescription.NodeType == FieldBusNodeType.DiscoverNode ||
                             n.FieldBusDescription.NodeType == FieldBusNodeType.DeviceNode))
                {
                    yield return busNode;

                    foreach (IFieldBusNode modul in busNode.ChildNodes.Where(
                        n => n.FieldBusDescription.NodeType == FieldBusNodeType.DiscoverNode ||
                             n.FieldBusDescription.NodeType == FieldBusNodeType.DeviceNode))
                    {
                        yield return modul;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first description with the same vendor ID and product code, or null when
        /// there is none.
        /// </summary>
        static IFieldBusDescription GetFieldBusDescription(IControllerComponent component, uint vendorId, uint productCode)
        {
            foreach (IFieldBusDescription busDescription in component.FieldBusDescriptions)
            {
                if (busDescription.VendorId == vendorId && busDescription.ProductCode == productCode)
                {
                    return busDescription;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a backslash-joined path of OriginalName values, excluding the root. For example,
        /// root &gt; "Master" &gt; "Ch1" gives "Master\Ch1", and the root itself or null gives
        /// null.
        /// </summary>
        static string GetFullProjectNodePath(IProjectNode projectNode)
        {
            if (projectNode == null)
            {
                return null;
            }

            if (projectNode.IsRoot)
            {
                return null;
            }

            string parentPath = GetFullProjectNodePath(projectNode.Parent);

            return parentPath + (parentPath != null ? @"\" : string.Empty) + projectNode.OriginalName;
        }

        /// <summary>
        /// Keys ignore case and must be unique, because ToDictionary throws on a duplicate key.
        /// </summary>
        static IDictionary<string, IFieldBusNode> GetHashedFieldBusNodes(IEnumerable<IFieldBusNode> currentNodes)
        {
            return currentNodes.ToDictionary(i => i.SystemTag, StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Concatenates every component's unassigned descriptions. It returns null rather than an
        /// empty list when there are none.
        /// </summary>
        static IList<IFieldBusDescription> GetUnassignedControllerComponentDescriptions(IDeviceController controller)
        {
            List<IFieldBusDescription> allBusDescriptions = null;

            foreach (IControllerComponent component in controller.ControllerComponents)
            {
                IList<IFieldBusDescription> descriptions = GetUnassignedControllerComponentDescriptions(component);
                if (descriptions != null)
                {
                    if (allBusDescriptions == null)
                    {
                        allBusDescriptions = new List<IFieldBusDescription>();
                    }

                    allBusDescriptions.AddRange(descriptions);
                }
            }

            return allBusDescriptions;
        }

        /// <summary>
        /// A description counts only if it has a BusCategoryName and no field bus node references
        /// it. The method returns null when the component has no descriptions or none qualify.
        /// </summary>
        static IList<IFieldBusDescription> GetUnassignedControllerComponentDescriptions(IControllerComponent component)
        {
            IDomainObjectList<IFieldBusDescription> busDescriptions = component.FieldBusDescriptions;
            if (busDescriptions == null || busDescriptions.Count == 0)
            {
                return null;
            }

            IList<IFieldBusDescription> unassignedBusDescriptions = null;

            foreach (IFieldBusDescription description in busDescriptions)
            {
                if (description.BusCategoryName != null && !IsFieldBusDescriptionAssignedToNode(description))
                {
                    if (unassignedBusDescriptions == null)
                    {
                        unassignedBusDescriptions = new List<IFieldBusDescription>(busDescriptions.Count);
                    }

                    unassignedBusDescriptions.Add(description);
                }
            }

            return unassignedBusDescriptions;
        }

        /// <summary>
        /// A channel proxy is returned unchanged. Otherwise only the first child is examined, and
        /// it must be a channel whose first bus category is present; later children are never
        /// searched.
        /// </summary>
        static IFdtChannelProxy GetValidChildChannelProxy(IProjectNode dtmProxy)
        {
            var channelProxy = dtmProxy as IFdtChannelProxy;
            if (channelProxy != null)
            {
                return channelProxy;
            }

            if (dtmProxy.Children == null || dtmProxy.Children.Count == 0)
            {
                return null;
            }

            channelProxy = dtmProxy.Children[0] as IFdtChannelProxy;

            if (channelProxy == null || channelProxy.BusCategories == null || channelProxy.BusCategories.Count == 0 ||
                channelProxy.BusCategories[0] == null)
            {
                return null;
            }

            return channelProxy;
        }

        /// <summary>
        /// A description counts as assigned as soon as at least one IFieldBusNode appears among its
        /// customers.
        /// </summary>
        static bool IsFieldBusDescriptionAssignedToNode(IFieldBusDescription description)
        {
            IList<IDomainObject> customers = description.GetCustomers(typeof(IFieldBusNode));
            return customers != null && customers.Count > 0;
        }

        /// <summary>
        /// A missing "Add" property means the description is not to be added.
        /// </summary>
        static bool IsFieldBusDescriptionToAdd(IFieldBusDescription description)
        {
            IPropertyDescription property = description.PropertiesRoot.GetProperty("Add");
            return property != null && (bool) property.Value;
        }

        /// <summary>
        /// Exchanges EtherCAT data between a device node and its DTM. Depending on the node's
        /// "TopologyChanged" flag, data flows from node to DTM or from DTM to node. Vendor ID and
        /// product code are then filled from XmlDtmInfo when either is zero.
        /// </summary>
        static bool RefreshEtherCatProperties(IFieldBusNode fieldBusDevice, string dtmParameter, IDtmProxy dtm)
        {
            if (string.IsNullOrEmpty(dtmParameter))
            {
                return false;
            }

            var deviceParameters = new EtherCATDeviceParameters(dtmParameter);

            bool changesWereMade = false;

            // set device parameters from device view changes
            if (fieldBusDevice.PropertiesRoot.GetValue<bool>("TopologyChanged", false))
            {
                // In this branch node values win, with missing values defaulting to an empty
                // string or false. Clearing the flag afterwards makes later passes read the values
                // back from the DTM instead.
                deviceParameters.ParentGuid = fieldBusDevice.PropertiesRoot.GetValue("ParentGuid", string.Empty);
                deviceParameters.ParentPort = fieldBusDevice.PropertiesRoot.GetValue("ParentPort", string.Empty);
                deviceParameters.Disconnectable = fieldBusDevice.PropertiesRoot.GetValue("Disconnectable", false);
                deviceParameters.Alias = fieldBusDevice.PropertiesRoot.GetValue("Alias", string.Empty);

                dtm.SetParameters(deviceParameters.GetParameterString());

                changesWereMade = true;

                fieldBusDevice.PropertiesRoot.SetValue("TopologyChanged", false);
            }
            // set new device parameters from mediator changes
            else if (deviceParameters.IsValid)
            {
                // In this branch DTM values win. Each RefreshPropertyValue result is ORed in, so
                // an unchanged value does not count as a change.
                changesWereMade |= fieldBusDevice.PropertiesRoot.RefreshPropertyValue("ParentGuid", deviceParameters.ParentGuid);
                changesWereMade |= fieldBusDevice.PropertiesRoot.RefreshPropertyValue("ParentPort", deviceParameters.ParentPort);
                changesWereMade |= fieldBusDevice.PropertiesRoot.RefreshPropertyValue("DtmSystemTag", dtm.SystemTag);
                changesWereMade |= fieldBusDevice.PropertiesRoot.RefreshPropertyValue("Disconnectable", deviceParameters.Disconnectable);
                changesWereMade |= fieldBusDevice.PropertiesRoot.RefreshPropertyValue("Alias", deviceParameters.Alias);

                changesWereMade |= CreatePortInformation(fieldBusDevice.PropertiesRoot, deviceParameters);
            }

            // get vendor and product code from dtm if not yet set
            if (fieldBusDevice.FieldBusDescription.VendorId == 0 || fieldBusDevice.FieldBusDescription.ProductCode == 0)
            {
                // XmlDtmInfo is stored by CreateFieldBusNode. XDocument.Parse throws on null or
                // malformed XML, and the exception ends the whole pass through SynchronizeBus's
                // catch block.
                string xmlDtmInfo = fieldBusDevice.PropertiesRoot.GetValue<string>("XmlDtmInfo");
                XDocument doc = XDocument.Parse(xmlDtmInfo);
                if (doc.Root != null)
                {
                    XAttribute attribute = doc.Root.Attribute("manufacturerId");
                    if (attribute != null)
                    {
                        // A normalized ID that differs from the stored one replaces it and counts
                        // as a change. This works the same way for the product code below.
                        uint vendorId = DtmHelper.NormalizeDtmId(attribute.Value);
                        if (vendorId != fieldBusDevice.FieldBusDescription.VendorId)
                        {
                            fieldBusDevice.FieldBusDescription.VendorId = vendorId;
                            changesWereMade = true;
                        }
                    }
                    XAttribute attribute1 = doc.Root.Attribute("deviceTypeId");
                    if (attribute1 != null)
                    {
                        uint productCode = DtmHelper.NormalizeDtmId(attribute1.Value);
                        if (!productCode.Equals(fieldBusDevice.FieldBusDescription.ProductCode))
                        {
                            fieldBusDevice.FieldBusDescription.ProductCode = productCode;
                            changesWereMade = true;
                        }
                    }
                }
            }

            return changesWereMade;
        }

        /// <summary>
        /// Writes each EtherNet/IP device info into a numbered subnode. It reports a change
        /// whenever the list has at least one entry, even if no value actually differed.
        /// </summary>
        static bool RefreshEtherNetIpProperties(INamedDomainObject fieldBusNode, IProjectNode dtmProxy)
        {
            IList<IDictionary<string, object>> deviceInfos = DtmHelper.GetEtherNetIpDeviceInfos(dtmProxy);

            bool changesWereMade = false;

            if (deviceInfos != null)
            {
                for (int i = 0; i < deviceInfos.Count; i++)
                {
                    // Subnodes are numbered from 1, so three infos produce "Devices\1",
                    // "Devices\2" and "Devices\3".
                    IPropertiesNode node = fieldBusNode.PropertiesRoot.CreateNode(@"Devices\" + (i + 1));
                    foreach (var info in deviceInfos[i])
                    {
                        node.RefreshPropertyValue(info.Key, info.Value);
                    }

                    changesWereMade = true;
                }
            }

            return changesWereMade;
        }

        /// <summary>
        /// A node without an icon loses its "Icon" property. Otherwise the icon is saved to memory
        /// and stored as a Base64 string.
        /// </summary>
        static void RefreshIconProperty(IPropertiesNode propertiesNode, IProjectNode fdtProjectNode)
        {
            if (fdtProjectNode.Icon == null)
            {
                propertiesNode.RemovePropertyValue("Icon");
                return;
            }

            using (var ms = new MemoryStream())
            {
                fdtProjectNode.Icon.Save(ms);
                propertiesNode.RefreshPropertyValue("Icon", Convert.ToBase64String(ms.ToArray()));
            }
        }

        static bool RefreshProfinetProperties(INamedDomainObject fieldBusNode, string dtmParameter)
        {
            return RefreshProperties(fieldBusNode, dtmParameter);
        }

        /// <summary>
        /// Copies every exported variable parsed from the DTM parameter string into the node's
        /// properties. An empty string or a null result changes nothing.
        /// </summary>
        static bool RefreshProperties(INamedDomainObject fieldBusNode, string dtmParameter)
        {
            if (string.IsNullOrEmpty(dtmParameter))
            {
                return false;
            }

            bool changesWereMade = false;

            IDictionary<string, string> exportNodes = DtmHelper.GetExportedVariables(dtmParameter);
            if (exportNodes != null)
            {
                foreach (var node in exportNodes)
                {
                    changesWereMade |= fieldBusNode.PropertiesRoot.RefreshPropertyValue(node.Key, node.Value);
                }
            }

            return changesWereMade;
        }

        /// <summary>
        /// Writes the full project path of dtmProxy and the channel's first bus category value into
        /// the node's description. It returns false without writing anything if there is no valid
        /// channel or no description.
        /// </summary>
        static bool SetBusInformation(IFieldBusNode fieldBusNode, IProjectNode dtmProxy)
        {
            IFdtChannelProxy channelProxy = GetValidChildChannelProxy(dtmProxy);
            if (channelProxy == null)
            {
                return false;
            }

            string busCategoryName = GetFullProjectNodePath(dtmProxy);
            IBusCategory busCategory = channelProxy.BusCategories[0];

            if (fieldBusNode.FieldBusDescription == null)
            {
                return false;
            }

            bool changesWereMade = false;

            if (fieldBusNode.FieldBusDescription.BusCategoryName != busCategoryName)
            {
                fieldBusNode.FieldBusDescription.BusCategoryName = busCategoryName;
                changesWereMade = true;
            }

            if (fieldBusNode.FieldBusDescription.BusCategoryValue != busCategory.BusCategoryValue)
            {
                fieldBusNode.FieldBusDescription.BusCategoryValue = busCategory.BusCategoryValue;
                changesWereMade = true;
            }

            return changesWereMade;
        }

        #region Port information

        /// <summary>
        /// Creates one subnode per Y or K character in Physics, named after the port at that
        /// position. For example, "YYKX" gives PortA "Y", PortB "Y" and PortC "K", and D is skipped
        /// because 'X' is neither letter. Positions beyond the fourth are ignored.
        /// </summary>
        static bool CreatePortInformation(IPropertiesNode propertiesRoot, EtherCATDeviceParameters deviceParameters)
        {
            char[] ports = new[] {'A', 'B', 'C', 'D'};
            string physics = deviceParameters.Physics;

            bool changesWereMade = false;

            // y = yellow port
            // k = kyd-Port
            for (int i = 0; i < physics.Length; i++)
            {
                if ("YK".Contains(physics[i]) && i < ports.Length)
                {
                    IPropertiesNode portNode = propertiesRoot.CreateNode(string.Format("Port{0}", ports[i]));
                    changesWereMade |= portNode.RefreshPropertyValue("Physic", deviceParameters.Physics[i]);
                }
            }

            return changesWereMade;
        }

        #endregion

        #region Topology

        /// <summary>
        /// Splices rdc2 into the chain directly behind rdc1 on port B. rdc1's former B child moves
        /// under rdc2, and rdc2's former B child takes rdc2's old place on the old parent and port.
        /// It returns false when rdc2 already hangs directly under rdc1.
        /// </summary>
        static bool CheckRdcsConnected(IEtherCatTopologyNode rdc1, IEtherCatTopologyNode rdc2)
        {
            if (rdc2.Parent == rdc1)
            {
                return false;
            }

            // The old links are captured before the first ChangeEtherCatTopology call so that the
            // later moves use the original positions.
            IEtherCatTopologyNode parent = rdc2.Parent;
            string parentPort = rdc2.ParentPort;
            IEtherCatTopologyNode childB = rdc2.ChildB;
            IEtherCatTopologyNode child2C = rdc1.ChildB;

            rdc2.Device.ChangeEtherCatTopology(rdc1.SystemTag, "B");

            if (child2C != null)
            {
                child2C.Device.ChangeEtherCatTopology(rdc2.SystemTag, "B");
            }

            if (childB != null)
            {
                childB.Device.ChangeEtherCatTopology(parent.SystemTag, parentPort);
            }

            return true;
        }

        /// <summary>
        /// Moves a node hanging on rdc1's port C whose device is IsEmd to port C of rdc2. Nothing
        /// moves when there is no such node or when rdc2's port C is already occupied.
        /// </summary>
        static bool CheckSecondRdcIsRobotRdc(IEtherCatTopologyNode rdc1, IEtherCatTopologyNode rdc2)
        {
            IEtherCatTopologyNode robotRdc = (rdc1.ChildC != null && rdc1.ChildC.Device.IsEmd()) ? rdc1.ChildC : null;
            if (robotRdc == null)
            {
                return false;
            }

            if (rdc2.ChildC != null)
            {
                return false;
            }

            robotRdc.Device.ChangeEtherCatTopology(rdc2.SystemTag, "C");
            return true;
        }

        /// <summary>
        /// Collects the chain of servos reached through port B from node. It reorders them using
        /// SortByCurrent and the wrist-axes rule below, and relinks them only when the order
        /// changes. The first non-servo after the chain, if any, is reattached behind the last
        /// servo.
        /// </summary>
        static bool CheckServosInRightOrder(IEtherCatTopologyNode node, IDeviceController controller)
        {
            var servos = new List<IEtherCatTopologyNode>(2);
            IEtherCatTopologyNode server = node.ChildB;
            for (; server != null && server.Device.IsServo(); server = server.ChildB)
            {
                servos.Add(server);
            }

            IEtherCatTopologyNode rdc2 = server;

            // no servos attached ?
            if (servos.Count == 0)
            {
                return false;
            }

            // EnsureMainAxesDrivableServoAtFirstForKppWhichCouldHandleWristAxes may move an entry
            // of this sorted list in place before it is compared with the original order.
            IList<IEtherCatTopologyNode> sortedServos = servos.SortByCurrent();
            
            // can the servo attached to an KPP handle the required current for the wrist axes? 
            // this servo  must be changed to be the main axes handling servo! 
            // (required for the KSD controller brand!)
            EnsureMainAxesDrivableServoAtFirstForKppWhichCouldHandleWristAxes(node, sortedServos, controller);

            // check if correct sorted
            if (!servos.Where((t, i) => sortedServos[i] != t).Any())
            {
                // The order already matches position by position, so nothing is moved.
                return false;
            }

            // move to second rdc
            IEtherCatTopologyNode parentNode = node;
            // Each servo is attached to port B of its predecessor in the new order. For example, a
            // chain node→S1→S2→X sorted as S2, S1 becomes node→S2→S1→X.
            foreach (IEtherCatTopologyNode servo in sortedServos)
            {
                servo.Device.ChangeEtherCatTopology(parentNode.SystemTag, "B");
                parentNode = servo;
            }

            if (rdc2 != null)
            {
                rdc2.Device.ChangeEtherCatTopology(parentNode.SystemTag, "B");
            }

            return true;
        }

        /// <summary>
        /// Reorders the list in place: the first servo that can carry the active robot's main-axes
        /// current moves to index 0. This happens only for a first-occurrence supply whose parent
        /// is not a supply and which can carry the wrist-axes current. For example, [S1, S2, S3]
        /// with S2 as the first capable servo becomes [S2, S1, S3].
        /// </summary>
        private static void EnsureMainAxesDrivableServoAtFirstForKppWhichCouldHandleWristAxes(IEtherCatTopologyNode node, IList<IEtherCatTopologyNode> servos, IDeviceController controller )
        {
            if (!node.Device.IsSupply() || node.Occurrence > 0 || node.Parent == null || node.Parent.Device.IsSupply())
                return;

            // Only the first kinematic machine with IsRobot among the controller's active devices
            // is considered; without one the list is left unchanged.
            var activeRobot = controller.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault(k => k.IsRobot);
            if (activeRobot == null)
                return;

            if (!activeRobot.GetRequiredWristAxesCurrents().CouldHandleCurrent(node.Device))
                return;

            var requiredMainAxesCurrents = activeRobot.GetRequiredMainAxesCurrents();

            // servos are already sorted by current!
            for (int i = 0; i < servos.Count; i++)
            {
                var servo = servos[i];
                if (!requiredMainAxesCurrents.CouldHandleCurrent(servo.Device))
                    continue;

                if (i > 0)
                {
                    // move drivable servo to first position!
                    servos.RemoveAt(i);
                    servos.Insert(0, servo);
                }

                break;
            }
        }

        #endregion

        #region Controller components

        /// <summary>
        /// Clones the catalog device DTM that matches the description and adds the clone under
        /// channelProxy. It returns the clone, or null if the catalog has no match (no message
        /// logged) or the container refuses the add (error logged).
        /// </summary>
        IDtmProxy AddDeviceToFdtContainer(IControllerComponent component, IFieldBusDescription busDescription, IFdtChannelProxy channelProxy)
        {
            IDtmProxy fdtProxy = null;
            IDtmProxy deviceProxy = DtmHelper.GetDeviceDtmFromCatalog(fdtContainer, busDescription);
            if (deviceProxy != null)
            {
                using (Logger.CreateBracket(string.Format("Add device DTM '{0}'", deviceProxy.Name)))
                {
                    var clonedDeviceProxy = (IDtmProxy)deviceProxy.Clone();

                    // set correct component name when adding first device!
                    if (Equals(busDescription.Parent, component))
                    {
                        // The clone is named after the component only when the description belongs
                        // directly to that component, not when it is a parent device's
                        // description.
                        clonedDeviceProxy.Name = component.DisplayName;
                    }

                    if (fdtContainer.AddChild(channelProxy, clonedDeviceProxy))
                    {
                        fdtProxy = clonedDeviceProxy;
                    }
                    else
                    {
                        string deviceName = string.IsNullOrEmpty(busDescription.DisplayName)
                            ? busDescription.DefaultName()
                            : busDescription.DisplayName;

                        MessageLog.LocalizableMessage("SynchronizeWithDeviceDtmError", MessageSeverity.Error, component.DisplayName,
                                                      deviceName);
                    }
                }
            }

            return fdtProxy;
        }
        
        /// <summary>
        /// Rejects a sync while a pass runs, while a project is being created, when there is no
        /// project, when the project's unique-names pattern is empty, or when no controller can be
        /// found.
        /// </summary>
        bool CanSynchronizeBus()
        {
            if (isSynchronizing || fdtProjectCreating || fdtContainer == null || fdtContainer.Project == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(fdtContainer.Project.UniqueNamesPattern))
            {
                return false;
            }

            // As a side effect, GetControllerForProject caches the active controller for the
            // project the first time this succeeds.
            return GetControllerForProject(fdtContainer.Project) != null;
        }

        /// <summary>
        /// Builds an EtherCAT topology from the controller bus and applies the reordering checks in
        /// turn: servo order behind each supply, RDC chaining for large machines with exactly two
        /// RDCs, and moving the robot node when a drive box is attached. Without a controller bus
        /// nothing changes.
        /// </summary>
        bool CheckEtherCatTopology(IDeviceController controller)
        {
            bool changesWereMade = false;
            using (Logger.CreateBracket("Check ethercat topology"))
            {
                IFieldBusNode controllerBus = controller.FieldBusNodes.GetControllerBus();
                if (controllerBus != null)
                {
                    var topology = new EtherCatTopology(controllerBus);
                    topology.CreateTopology();

                    foreach (IEtherCatTopologyNode node in topology.AllNodes.Where(n => n.Device.IsSupply()))
                    {
                        changesWereMade |= CheckServosInRightOrder(node, controller);
                    }

                    var rdcNodes = topology.AllNodes.Where(n => n.Device.IsRdc()).ToList();
                    // When there are more than two RDCs, only the first two in AllNodes order are
                    // passed to CheckSecondRdcIsRobotRdc.
                    if (rdcNodes.Count == 2 && controller.UsesLargeMachine())
                    {
                        changesWereMade |= CheckRdcsConnected(rdcNodes[0], rdcNodes[1]);
                    }

                    if ((rdcNodes.Count > 1) && topology.IsDriveBoxAttached())
                    {
                        changesWereMade |= CheckSecondRdcIsRobotRdc(rdcNodes[0], rdcNodes[1]);
                    }
                }
            }

            return changesWereMade;
        }
        
        /// <summary>
        /// Creates a node and its own composite description, both named from the DTM's OriginalName
        /// with '/' replaced by '_' (for example "Master/1" becomes "Master_1"). The display name
        /// comes from the DTM's current Name.
        /// </summary>
        IFieldBusNode CreateFieldBusNode(IDtmProxy dtmProxy)
        {
            string name = dtmProxy.OriginalName.Replace('/', '_');
            IFieldBusNode fieldBusNode = objectStore.CreateDomainObject<IFieldBusNode>(name);
            fieldBusNode.CompositeFieldBusDescription = objectStore.CreateDomainObject<IFieldBusDescription>(name);
            fieldBusNode.FieldBusDescription = fieldBusNode.CompositeFieldBusDescription;
            
            fieldBusNode.SetDefaultName(name);
            fieldBusNode.DisplayName = dtmProxy.Name;

            // The SystemTag is the key that GetHashedFieldBusNodes and later passes use to pair
            // this node with its DTM.
            fieldBusNode.SystemTag = dtmProxy.SystemTag;
            fieldBusNode.Vendor = dtmProxy.Vendor;
            fieldBusNode.FieldBusDescription.NodeType = dtmProxy.DtmType.DtmTypeToNodeType();

            RefreshIconProperty(fieldBusNode.PropertiesRoot, dtmProxy);
            fieldBusNode.PropertiesRoot.RefreshPropertyValue("XmlDtmInfo", dtmProxy.XmlDtmInfo);

            return fieldBusNode;
        }
        
        /// <summary>
        /// Creates a placeholder component that owns the given parent-device description, with a
        /// fixed component type and a write access right for the KnownTools tool. It returns null
        /// if the object store does not yield an IControllerComponent.
        /// </summary>
        IControllerComponent CreateDummyControllerComponent(IFieldBusDescription fieldBusDescription)
        {
            var controllerComponent =
                objectStore.DomainObjectManager.CreateDomainObject(typeof(IControllerComponent), fieldBusDescription.Name) as
                IControllerComponent;

            if (controllerComponent != null)
            {
                controllerComponent.DisplayName = fieldBusDescription.DisplayName;
                controllerComponent.ComponentType = "EK1100";
                controllerComponent.FieldBusDescriptions.Add(fieldBusDescription);

                var accessRight = objectStore.ObjectManager.CreateObject(typeof (IAccessRight)) as IAccessRight;
                if (accessRight != null)
                {
                    accessRight.Identifier = KnownTools.WorkVisual.ToString();
                    accessRight.Mode = AccessRightMode.Write;
                    controllerComponent.AccessRights.Add(accessRight);
                }
            }

            return controllerComponent;
        }

        /// <summary>
        /// Creates a component from the catalog by the node's vendor ID, product code, display name
        /// and name, and binds the node to the component's matching description. It returns false
        /// when the catalog has no match.
        /// </summary>
        bool CreateControllerComponent(IDeviceController deviceController, IFieldBusNode nodeBusDevice)
        {
            bool changesWereMade = false;

            IControllerComponent catalogComponent =
                catalogControllerComponents.GetControllerComponent(nodeBusDevice.FieldBusDescription.VendorId,
                                                            nodeBusDevice.FieldBusDescription.ProductCode,
                                                            nodeBusDevice.DisplayName,
                                                            nodeBusDevice.Name);

            if (catalogComponent != null)
            {
                Logger.Debug("Adding component {0}", catalogComponent.DisplayName);

                // The instance returned by Add is used from here on, not the catalog object passed
                // in.
                catalogComponent = deviceController.ControllerComponents.Add(catalogComponent);
                catalogComponent.DisplayName = nodeBusDevice.DisplayName;

                IFieldBusDescription fieldBusDescription = GetFieldBusDescription(catalogComponent,
                                                                                  nodeBusDevice.FieldBusDescription.
                                                                                      VendorId,
                                                                                  nodeBusDevice.FieldBusDescription.
                                                                                      ProductCode);

                // Clearing "Add" stops AddMissingDtmsFromControllerComponents from creating a
                // second DTM for a node whose DTM already exists.
                fieldBusDescription.PropertiesRoot.SetValue("Add", false);

                // WORKAROUND: see ALCORE-11564, ALCORE-11888
                
                nodeBusDevice.CompositeFieldBusDescription = null; 
                
                // The node is pointed at the component's description, and later passes test this
                // link through FieldBusDescription.Parent.
                nodeBusDevice.FieldBusDescription = fieldBusDescription;

                changesWereMade = true;
            }

            return changesWereMade;
        }

        #endregion

        #region Dtmwins

        /// <summary>
        /// Collects the names of all DTMs in the project except dtmProxy and then formats
        /// candidates from the project's pattern with a counter starting at 1. If the pattern were
        /// "{0}_{1}" and "Drive" and "Drive_1" were taken, the result would be "Drive_2". An unused
        /// name is returned unchanged.
        /// </summary>
        string GetUniqueDtmName(string name, IDtmProxy dtmProxy)
        {
            var existingNames = new HashSet<string>();

            foreach (var item in GetAllDtms(fdtContainer.Project.Children))
            {
                if ((item.Name != null) && !existingNames.Contains(item.Name) && (item != dtmProxy))
                {
                    existingNames.Add(item.Name);
                }
            }

            string pattern = fdtContainer.Project.UniqueNamesPattern;
            string nameCandidate = name;
            int i = 1;
            while (existingNames.Contains(nameCandidate))
            {
                nameCandidate = string.Format(pattern, name, i);
                i++;
            }

            return nameCandidate;
        }

        #endregion

        #region Events
        
        /// <summary>
        /// Moves the ListChanged subscription from the old controller's component list to the new
        /// one. No list is watched while no controller is active.
        /// </summary>
        void ActiveDeviceControllerChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (lastComponentList != null)
            {
                lastComponentList.ListChanged -= ComponentListChanged;
                lastComponentList = null;
            }

            if (activeDeviceControllerContext.Value != null)
            {
                lastComponentList = ((IDeviceController) activeDeviceControllerContext.Value).ControllerComponents;
                lastComponentList.ListChanged += ComponentListChanged;
            }
        }

        /// <summary>
        /// Component list edits reach the Delayer only while CanSynchronizeBus allows a sync.
        /// </summary>
        void ComponentListChanged(object sender, ListChangedEventArgs e)
        {
            if (CanSynchronizeBus())
            {
                delayer.StartOrReset();
            }
        }

        /// <summary>
        /// Parameter changes are ignored while a sync is blocked and for two seconds after the last
        /// pass ended, including changes that arrive right after a pass's own edits. Otherwise the
        /// Delayer is restarted.
        /// </summary>
        void FdtParametersChanged(object sender, ParameterChangedEventArgs e)
        {
            if (!CanSynchronizeBus())
            {
                return;
            }

            const double timeToSuppress = 2;
            if (lastSync != null)
            {
                TimeSpan dif = DateTime.Now.Subtract(lastSync.Value);
                if (dif.TotalSeconds < timeToSuppress)
                {
                    return;
                }
            }

            delayer.StartOrReset();
        }

        /// <summary>
        /// Drops the cached controller for the closing project so that a later project with the
        /// same hash code gets the currently active controller.
        /// </summary>
        void FdtProjectClosing(object sender, ProjectClosingEventArgs e)
        {
            if (fdtContainer.Project == null)
            {
                return;
            }

            int key = fdtContainer.Project.GetHashCode();
            if (controllersForProjects.ContainsKey(key))
            {
                controllersForProjects.Remove(key);
            }
        }

        /// <summary>
        /// Creation has finished, so the blocking flag is cleared before the sync is attempted.
        /// </summary>
        void FdtProjectCreated(object sender, ProjectCreatedEventArgs e)
        {
            fdtProjectCreating = false;

            Synchronize();
        }

        /// <summary>
        /// Blocks all syncs until the project has been created, loaded or saved.
        /// </summary>
        void FdtProjectCreating(object sender, ProjectCreatingEventArgs e)
        {
            fdtProjectCreating = true;
        }

        /// <summary>
        /// The pattern is copied before Synchronize, because CanSynchronizeBus rejects a project
        /// with an empty unique-names pattern.
        /// </summary>
        void FdtProjectLoaded(object sender, ProjectLoadedEventArgs e)
        {
            UpdateUniqueNamePattern();

            fdtProjectCreating = false;

            Synchronize();
        }

        /// <summary>
        /// No CanSynchronizeBus check happens here; it takes place when the Delayer invokes
        /// Synchronize. The topology handler below behaves the same way.
        /// </summary>
        void FdtProjectNodeNameChanged(object sender, ProjectNodeNameChangedEventsArgs e)
        {
            delayer.StartOrReset();
        }
        
        void FdtProjectSaved(object sender, ProjectSavedEventArgs e)
        {
            fdtProjectCreating = false;
            Synchronize();
        }

        void FdtTopologyChanged(object sender, TopologyChangedEventArgs e)
        {
            delayer.StartOrReset();
        }

        /// <summary>
        /// Returns the cached controller for the project's hash code. Otherwise it falls back to
        /// the active controller and caches it when non-null.
        /// </summary>
        IDeviceController GetControllerForProject(IProject project)
        {
            int key = project.GetHashCode();
            IDeviceController cachedController;
            if (controllersForProjects.TryGetValue(key, out cachedController) && cachedController != null)
            {
                return cachedController;
            }

            var controller = (IDeviceController) activeDeviceControllerContext.Value;
            if (controller != null)
            {
                controllersForProjects[key] = controller;
            }

            return controller;
        }

        /// <summary>
        /// Binds a bus node to the first unassigned description with the same vendor ID and product
        /// code, or creates a component from the catalog when none matches. A node that already
        /// belongs to a component, or whose child node does, is left alone.
        /// </summary>
        bool AssignAndCreateControllerComponent(IDeviceController deviceController, IFieldBusNode nodeBusDevice,
                                               IList<IFieldBusDescription> unassignedBusDescriptions)
        {
            bool changesWereMade = false;

            // node has most likely an assigned component
            if (nodeBusDevice.FieldBusDescription.Parent is IControllerComponent ||
                Syritia.ObjectStore.ObjectStoreExtensions.Children(nodeBusDevice).OfType<IFieldBusNode>().Any(c => c.FieldBusDescription.Parent is IControllerComponent))
            {
                return changesWereMade;
            }

            bool found = false;

            if (unassignedBusDescriptions != null)
            {
                IFieldBusDescription busDescription = unassignedBusDescriptions.FirstOrDefault(b => b.VendorId == nodeBusDevice.FieldBusDescription.VendorId &&
                                                                                                    b.ProductCode ==
                                                                                                    nodeBusDevice.
                                                                                                        FieldBusDescription.
                                                                                                        ProductCode);
                if (busDescription != null)
                {
                    // found => assign node to component
                    found = true;

                    // WORKAROUND: see ALCORE-11564, ALCORE-11888
                    nodeBusDevice.CompositeFieldBusDescription = null; 

                    nodeBusDevice.FieldBusDescription = busDescription;

                    // The description is removed from the shared list so that the next node with
                    // the same IDs gets another description or a new component.
                    unassignedBusDescriptions.Remove(busDescription);
                }
            }

            if (!found)
            {
                // not found => create new component
                changesWereMade |= CreateControllerComponent(deviceController, nodeBusDevice);
            }

            return changesWereMade;
        }

        #endregion

        #region Busysnchronized

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave it null.
        /// </summary>
        void OnBusSynchronized(bool changesWereMade)
        {
            EventHandler<BusSynchronizationEventArgs> handler = BusSynchronized;

            if (handler != null)
            {
                handler(this, new BusSynchronizationEventArgs(changesWereMade));
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Suppresses finalization after the managed cleanup below.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Removes the context and container handlers added by the constructor and disposes the
        /// container that was passed in.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                activeDeviceControllerContext.ValueChanged -= ActiveDeviceControllerChanged;

                fdtContainer.ProjectCreating -= FdtProjectCreating;
                fdtContainer.ProjectCreated -= FdtProjectCreated;
                fdtContainer.ProjectLoaded -= FdtProjectLoaded;
                fdtContainer.ProjectSaved -= FdtProjectSaved;
                fdtContainer.ProjectClosing -= FdtProjectClosing;
                fdtContainer.ProjectNodeNameChanged -= FdtProjectNodeNameChanged;
                fdtContainer.TopologyChanged -= FdtTopologyChanged;
                fdtContainer.ParameterChanged -= FdtParametersChanged;

                if (fdtContainer != null)
                    fdtContainer.Dispose();
            }
        }

        #endregion
    }
}
