/*
 * Exposes the FDT project's DTM topology as a tree of signal providers for signal connection,
 * keeping that tree in step with the FDT container through event handlers subscribed in
 * OnStartUpCompleted and removed in Dispose. The cache dictionary maps each DTM proxy to its
 * FdtTreeItem and is the shared state that the load, close, topology, name and process-image
 * handlers all read or change under lockObject, with SuppressEvents/ResumeEvents around batch
 * changes. Parameter changes are only queued in itemsToUpdate and flushed later by RefreshData
 * through a 500 ms delayed invoker. The class also resolves diagnostics jump URIs by taking a DTM
 * online and opening its diagnosis or topology view, rewrites derived-signal names in the
 * VisualConfig project file, and removes invalid connections that belong to this adapter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Interfaces;
using Syritia.UIFramework;
using Jigfdt.Fdt100;
using Jigfdt.FdtFa;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Interfaces.Devicenet;
using BelneVel.Dtms.Common.Xml.DTMFunctionCallSchema;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.Enums;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;
using BelneVel.SignalConnection.KrcIoAdapter.Configuration;
using BelneVel.SignalConnection.KrcIoAdapter.SignalFiltering;
using BelneVel.AFApplicationCore;
using BelneVel.VisualConfig.Mediator;
using MessageSeverity = Syritia.Components.MessageSeverity;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    /// <summary>
    /// The string returned by SystemName is also compared as a literal in HandleInvalidConnections
    /// and in Update, so changing it means changing those comparisons as well.
    /// </summary>
    [ToolboxItem(false)]
    public class FdtAdapterComponent : AAdapter<AFdtSignal>, IJumpResolver, IFdtSignalAdapter, IInvalidConnectionResolver
    {
        /// <summary>
        /// Maps each DTM proxy to the tree item built for it. CreateNodes adds an entry for every
        /// node it builds, while RemoveDtmFromCache and FdtContainerProjectClosing drop entries
        /// along with the nodes. Dictionary.Add throws on a duplicate key, which is why every
        /// caller of CreateNodes checks ContainsKey first.
        /// </summary>
        internal readonly Dictionary<IDtmProxy, FdtTreeItem> cache = new Dictionary<IDtmProxy, FdtTreeItem>();

        /// <summary>
        /// DTM proxies whose parameters changed, added without duplicates by
        /// FdtContainerParameterChanged and drained by RefreshData; changed only while lockObject
        /// is held.
        /// </summary>
        private readonly List<IDtmProxy> itemsToUpdate = new List<IDtmProxy>();

        /// <summary>
        /// Serializes changes to the cache, the tree and itemsToUpdate between the UI-thread event
        /// handlers and RefreshData.
        /// </summary>
        private readonly object lockObject = new object();
        private ITraceLogger logger = LoggerFactory.GetLogger(typeof(FdtAdapterComponent));

        /// <summary>
        /// Keyed by device controller Identifier, holds the MD5 hash of each controller's
        /// PNIODriver.xml external file as read at solution open; OnDeviceControllerChanged reads
        /// it and OnSolutionClosed clears it.
        /// </summary>
        private readonly Dictionary<string, string> devControllersPnioMd5Hashes = new Dictionary<string, string>();

        /// <summary>
        /// Matches a system name that begins with a GUID-shaped token (8-4-4-4-12 hex digits,
        /// either case) followed by a forward slash or backslash; Update leaves names like this
        /// untouched.
        /// </summary>
        private static readonly Regex signalSystemNameRegex = new Regex(@"^[A-F0-9]{8}\-[A-F0-9]{4}\-[A-F0-9]{4}\-[A-F0-9]{4}\-[A-F0-9]{12}(/|\\)", RegexOptions.IgnoreCase);

        /// <summary>
        /// True once a project has been loaded or created and false after it closes; the parameter,
        /// name and topology handlers ignore events while it is false.
        /// </summary>
        private bool projectLoaded;
        private SignalFilter signalFilter;

        /// <summary>
        /// Set by FdtContainerAfterTopologyScan; the next project load then calls RefreshUiTree,
        /// which clears it again.
        /// </summary>
        private bool isAfterBusscan;

        /// <summary>
        /// Created in OnStartUpCompleted to call RefreshData 500 ms after CallActionDelayed.
        /// </summary>
        private DelayInvoker delayedRefreshInvoker;

        /// <summary>
        /// Detaches every FDT container and solution handler that OnStartUpCompleted attached, so
        /// the container and solution stop calling into this adapter once it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            FdtContainer.ProjectLoaded -= FdtContainerProjectLoaded;
            FdtContainer.ProjectClosing -= FdtContainerProjectClosing;
            FdtContainer.ProjectClosed -= FdtContainerProjectClosed;
            FdtContainer.ParameterChanged -= FdtContainerParameterChanged;
            FdtContainer.ProjectNodeNameChanged -= FdtContainerProjectNodeNameChanged;
            FdtContainer.TopologyChanged -= FdtContainerTopologyChanged;
            FdtContainer.ProjectCreating -= FdtContainerProjectCreating;
            FdtContainer.AfterTopologyScan -= FdtContainerAfterTopologyScan;
            FdtContainer.OnProcessImageChangedEvent -= FdtContainer_OnProcessImageChangedEvent;
            FdtContainer.OnGetProcessImageOperationFinishedEvent -= FdtContainer_OnGetProcessImageOperationFinishedEvent;
            ObjectStore.Solution.SolutionOpened -= OnSolutionOpened;
            ObjectStore.Solution.SolutionClosed -= OnSolutionClosed;
            base.Dispose(disposing);
        }

        public override string SystemName => "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";

        public override ProviderType ProviderType => ProviderType.ControllerViewInput;

        /// <summary>
        /// Builds a user-defined signal on top of either a raw process channel proxy or another
        /// user-defined signal. In the second case the new signal is based on the source's
        /// OriginalSignal rather than on the derived one. The swapped byte length is passed on only
        /// when bitOffset equals the source's TotalBitOffset: a source at bit 16 with bitOffset 16
        /// keeps swappedByteLength, while bitOffset 24 passes 0. Null throws ArgumentNullException,
        /// and any other signal type throws InvalidOperationException.
        /// </summary>
        public IUserDefinedFdtSignal CreateUserDefinedSignal(IFdtSignal signal, long bitOffset, string name, FdtSignalType signalType, int bitLength, int swappedByteLength)
        {
            if (signal == null)
            {
                throw new ArgumentNullException(nameof(signal));
            }

            // The user-defined check comes first, so a signal that implemented both interfaces
            // would still be rebased on its original.
            if (signal is IUserDefinedFdtSignal originalSignal)
            {
                return new UserDefinedSignal(originalSignal.OriginalSignal, bitOffset, name, AAdapter.Extensions.GetSignalClass(signalType), bitLength, originalSignal.Address.TotalBitOffset == bitOffset ? swappedByteLength : 0, false);
            }

            if (signal is ILandaliaProcessChannelProxy)
            {
                return new UserDefinedSignal(signal, bitOffset, name, AAdapter.Extensions.GetSignalClass(signalType), bitLength, signal.Address.TotalBitOffset == bitOffset ? swappedByteLength : 0, false);
            }

            throw new InvalidOperationException(string.Format("Signal: type of {0} is not supported!", signal.GetType()));
        }

        /// <summary>
        /// Walks every tree item breadth first with events suppressed and lets each IFdtTreeItem
        /// prune its own user-defined signals; sub items are queued whatever their type, so FDT
        /// items below non-FDT items are reached too.
        /// </summary>
        public void RemoveRedundantUserDefinedSignals()
        {
            SuppressEvents();
            var queue = new Queue<ITreeItem>(TreeItems);
            while (queue.Count > 0)
            {
                var item = queue.Dequeue();
                if (item is IFdtTreeItem)
                {
                    ((IFdtTreeItem)item).RemoveRedundantUserDefinedSignals();
                }
                foreach (var subItem in item.SubItems)
                {
                    queue.Enqueue(subItem);
                }
            }
            ResumeEvents();
        }

        /// <summary>
        /// Clears the adapter state, loads the persisted tree and then rewrites derived-signal
        /// names in the VisualConfig project; the finally block restores event delivery and clears
        /// ProjectOpening even if loading throws.
        /// </summary>
        public override void ProjectOpen(Uri uri)
        {
            ProjectOpening = true;
            SuppressEvents();
            Reset(false);
            try
            {
                this.Load();
                UpdateVisualConfigProject(RootNode);
            }
            finally
            {
                ResumeEvents();
                ProjectOpening = false;
            }
        }

        /// <summary>
        /// Accepts only URIs whose authority is the diagnostics component and whose local path
        /// contains one of the two DTM type names that JumpTo branches on. For example, a path
        /// containing ProfinetComDTM under that authority returns true, while the same path under
        /// any other authority returns false.
        /// </summary>
        public bool CanJump(Uri jumpTarget)
        {
            string[] dtms = { "ProfinetDeviceDTM", "ProfinetComDTM" };
            if (jumpTarget.Authority == "belnevel.diagnostics.diagnosticscomponent")
            {
                foreach (string dtm in dtms)
                {
                    if (jumpTarget.LocalPath.Contains(dtm))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads param0 from the query as a station name, finds the tree item whose DTM carries
        /// that Profinet NameOfStation, and then either opens diagnosis for that node or opens the
        /// topology of its root-level DTM. Only JumpResolverException is turned into a logged
        /// message under "Online"; any other exception propagates. The previous cursor is restored
        /// in every case.
        /// </summary>
        public void JumpTo(Uri destination, object tag)
        {
            Cursor currentCursor = Cursor.Current;
            
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string nameOfStation = GetUriParameter(destination, 0);
                if (nameOfStation == null)
                {
                    throw new JumpResolverException(JumpErrors.JumpUriInvalid);
                }

                ITreeItem item = GetTreeItem(TreeItems, nameOfStation);
                if (item == null)
                {
                    throw new JumpResolverException(JumpErrors.DeviceNotInProject);
                }


                // The path is tested only for the two DTM type names, ProfinetDeviceDTM first, so
                // a path containing both takes the diagnosis branch; a path containing neither
                // does nothing.
                string deviceGUID = destination.AbsolutePath.Trim(new char[] { '/' });
                
                if (deviceGUID.Contains("ProfinetDeviceDTM"))
                {
                    this.CallDeviceDtmDiagnostic(item.Tag as IProjectNode);
                }
                else if (deviceGUID.Contains("ProfinetComDTM"))
                {
                    IProjectNode comDtm = GetParentComDtm(item.Tag as IProjectNode);
                    this.CallComDtmTopology(comDtm);
                }
            }
            catch (JumpResolverException ex)
            {
                string msg = CreateJumpErrorMessage(ex.JumpError);
                MessageLogger.WriteError("Online", msg, string.Empty, null);
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        /// <summary>
        /// Selects the node, runs Device.Connect, waits for the DTM to reach Online, and then asks
        /// the container to open an ActiveX control for the DTM's SystemTag with a serialized
        /// DTMFunctionCallRoot.
        /// </summary>
        private void CallComDtmTopology(IProjectNode subItem)
        {
            var dtmProxy = subItem as IDtmProxy;

            // This throws ArgumentException rather than JumpResolverException, so JumpTo does not
            // catch it and it propagates to the caller.
            if (dtmProxy == null)
            {
                throw new ArgumentException("subItem");
            }

            // GetService throws ServiceNotFoundException when no command manager is registered;
            // the connect command is executed with null arguments right after the node is made the
            // UI selection.
            CommandInfo commandConnect = GetService<ISyritiaCommandManager>().GetCommandInfo("Device.Connect");
            UIFramework.SelectedObject = new SelectionObject(subItem);
            commandConnect.Command.Execute(null, null);

            // Each pass pumps pending UI messages and then sleeps 200 ms; the counter passes 10 on
            // the eleventh pass without Online, so the wait lasts roughly 2.2 s before
            // FDTGoOnlineStateError.
            int connectOps = 0; // for timeout
            while (dtmProxy.DtmState != DtmState.Online)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(200);
                connectOps++;

                if (connectOps > 10)
                {
                    throw new JumpResolverException(JumpErrors.FDTGoOnlineStateError);
                }
            }

            // The topology view can be opened only when the DTM's container implements
            // IFdtActiveX; otherwise the jump fails with TopologyError.
            IFdtActiveX userInterface = dtmProxy.SyritiaFdtContainer as IFdtActiveX;

            if (userInterface == null)
            {
                throw new JumpResolverException(JumpErrors.TopologyError);
            }

            DTMFunctionCallRoot dtmFunctionCall = new DTMFunctionCallRoot();
            dtmFunctionCall.FDTFunctionCall = new FDTFunctionCall();
            dtmFunctionCall.FDTFunctionCall.func_functionId = 2;

            userInterface.OpenActiveXControlRequest(dtmProxy.SystemTag, dtmFunctionCall.ToString());
        }

        /// <summary>
        /// Selects the node, connects it, waits for Online, and then runs Device.Diagnosis on it if
        /// that command reports Enabled. If the node is not an IDtmProxy, the wait loop is skipped
        /// and the diagnosis check runs at once.
        /// </summary>
        private void CallDeviceDtmDiagnostic(IProjectNode subItem)
        {
            ISyritiaCommandManager commands = GetService<ISyritiaCommandManager>();

            CommandInfo commandConnect = commands.GetCommandInfo("Device.Connect");
            CommandInfo commandDiagnose = commands.GetCommandInfo("Device.Diagnosis");

            UIFramework.SelectedObject = new SelectionObject(subItem);

            IDtmProxy dtmProxy = subItem as IDtmProxy;
            commandConnect.Command.Execute(null, null);
            // The countdown starts at 20 with 200 ms per pass, so the jump fails with
            // FDTGoOnlineStateError after about 4 s without reaching Online.
            int i = 20;
            while (dtmProxy != null && dtmProxy.DtmState != DtmState.Online)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(200);
                i--;
                if (i <= 0)
                {
                    throw new JumpResolverException(JumpErrors.FDTGoOnlineStateError);
                }
            }

            if (commandDiagnose.Command.GetCommandState(null, subItem) == CommandStates.Enabled)
            {
                commandDiagnose.Command.Execute(null, subItem);                
            }
            else
            {
                throw new JumpResolverException(JumpErrors.DiagnosisCommandNotAvailable);
            }
        }

        /// <summary>
        /// Every message begins with the localized caption followed by ": ". Online, topology and
        /// diagnostic-item errors add NoDiag plus a specific text; for example, TopologyError
        /// yields "Caption: NoDiag: TopologyError" with each part localized. JumpUriInvalid reuses
        /// the DeviceNotValid text. Default and any value without its own case, such as
        /// DiagnosisCommandNotAvailable from CallDeviceDtmDiagnostic, give caption plus NoDiag.
        /// </summary>
        private string CreateJumpErrorMessage(JumpErrors jumpErrors)
        {
            string error;
            switch (jumpErrors)
            {
                case JumpErrors.Default:
                    error = CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.Caption")
                        + ": "
                        + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.NoDiag");
                    break;
                case JumpErrors.DeviceNotValid:
                    error = CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.Caption")
                        + ": "
                        + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.DeviceNotValid");
                    break;
                case JumpErrors.DiagnosticItemNotAvailable:
                    error = CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.Caption")
                                + ": "
                                + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.NoDiag")
                                + ": "
                                + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.DiagnosisCommandNotAvailable");
                    break;
                case JumpErrors.FDTGoOnlineStateError:
                    error = CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.Caption")
                                + ": "
                                + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.NoDiag")
                                + ": "
                                + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.FDTGoOnlineStateError");
                    break;
                case JumpErrors.JumpUriInvalid:
                    error = CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.Caption")
                        + ": "
                        + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.DeviceNotValid");
                    break;
                case JumpErrors.DeviceNotInProject:
                    error = CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.Caption")
                                + ": "
                                + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.DeviceNotInProject");
                    break;
                case JumpErrors.TopologyError:
                    error = CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.Caption")
                                + ": "
                                + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.NoDiag")
                                + ": "
                                + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.TopologyError");
                    break;
                default:
                    error = CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.Caption")
                                + ": "
                                + CommonResourceService.GetString("BelneVel.Diagnostics.LogViewEditorComponent.NoDiag");
                    break;
            }
            
            return error;
        }

        public override ISignalsGroup Storage
        {
            // Looked up on each access for the current DeviceController, under the group name
            // "@FDT".
            get { return AAdapter.Extensions.GetSignalsGroupStorage(DeviceController, ObjectStore, "@FDT"); }
        }

        internal SignalFilter SignalFilter
        {
            // Reads the filter configuration again on every access and builds a new SignalFilter,
            // which is also stored in the field. A missing or differently typed configuration
            // yields an empty filter array.
            get
            {
                SignalFilterConfiguration[] signalFilters = ConfigurationService.ReadConfiguration("BelneVel.SignalConnection.SignalFilters") as SignalFilterConfiguration[] ?? new SignalFilterConfiguration[0];
                signalFilter = new SignalFilter(signalFilters);
                return signalFilter;
            }
        }

        /// <summary>
        /// Builds nothing itself. It resolves the stored object's SystemTag to a DTM proxy and
        /// returns the node CreateNodes already cached for it, or null when there is no such proxy
        /// or no cached node, so restoring storage only reattaches existing nodes.
        /// </summary>
        public override ATreeItem<AFdtSignal> CreateTreeItem(ATreeItem<AFdtSignal> parent, INamedDomainObject storage)
        {
            var systemTag = ObjectStoreHelper.GetProperty<string>(AtomsServices, storage, "SystemTag");

            var dtmProxy = FdtContainer.GetDtmProxyBySystemTag(systemTag);
            if (dtmProxy == null)
            {
                return null;
            }

            FdtTreeItem result = null;
            if (cache.ContainsKey(dtmProxy))
            {
                result = cache[dtmProxy];
            }

            return result;
        }

        /// <summary>
        /// Removes each invalid connection that has this adapter at either end, compared by its
        /// system name literal, and leaves all other connections for other resolvers. A single
        /// warning is logged when at least one connection was removed.
        /// </summary>
        public void HandleInvalidConnections(IEnumerable<Syritia.SignalConnection.IConnection> invalidConnections)
        {
            bool connectionsRemoved = false;
            foreach (Syritia.SignalConnection.IConnection connection in invalidConnections)
            {
                if (connection.From.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter"
                    || connection.To.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
                {
                    SignalConnectionService.Connections.RemoveConnection(connection);
                    connectionsRemoved = true;
                }
            }

            if (connectionsRemoved)
            {
                SignalConnectionService.MessageLog.LocalizableMessage("ConnectionsRemoved", MessageSeverity.Warning);
            }
        }

        /// <summary>
        /// After the base update, looks up the PNIODriver.xml hash recorded at solution open for
        /// the new controller. The hash stays null when there is no controller, no Identifier or no
        /// recorded file, and is then passed to the configuration re-read with events suppressed.
        /// </summary>
        protected override void OnDeviceControllerChanged(IDeviceController oldDeviceController)
        {
            base.OnDeviceControllerChanged(oldDeviceController);
            SuppressEvents();
            string pnioMd5Hash = null;
            if (DeviceController != null && DeviceController.Identifier != null)
            {
                devControllersPnioMd5Hashes.TryGetValue(DeviceController.Identifier, out pnioMd5Hash);
            }
            ReReadConfigurationsFiles.ReRead(FdtContainer, DeviceController, ObjectStore, pnioMd5Hash);
            ResumeEvents();
        }

        /// <summary>
        /// Builds the node for one DTM and, recursively, for all its children, depth first. The
        /// proxy must not be cached yet, because cache.Add throws on a duplicate. DTMs whose
        /// encapsulated object is an IDtmProcessImage only request their process image here, and
        /// their signals are filled in when FdtContainer_OnGetProcessImageOperationFinishedEvent
        /// reports success. All other DTMs get their channel proxies and signals at once.
        /// </summary>
        private void CreateNodes(ATreeItem<AFdtSignal> parentTreeItem, IDtmProxy dtmProxy)
        {
            SetControllerData(dtmProxy);

            // Only top-level nodes compute a driver instance name, from the input process image;
            // the new item copies its parent's name, so every descendant inherits the name of its
            // root-level DTM.
            if (parentTreeItem is RootNode<AFdtSignal>)
            {
                parentTreeItem.DriverInstanceName = XmlGenerationService.GetDriverInstanceName(new DummyXmlGenerationContext(DeviceController), dtmProxy, ProcessImageType.ProcessImageInput);
            }

            var treeItem = new FdtTreeItem(dtmProxy, this)
            {
                DriverInstanceName = parentTreeItem.DriverInstanceName
            };

            // Gives the encapsulated DTM object a reference back to its proxy when it implements
            // IDtmBase.
            var param = ((IProjectNode)dtmProxy).EncapsulatedObject as IDtmBase;
            if (param != null)
            {
                param.DtmProxy = dtmProxy;
            }

            // The item is cached before the recursion below, so child handlers and lookups can
            // find it.
            cache.Add(dtmProxy, treeItem);
            parentTreeItem.Nodes.Add(treeItem);

            if (((IProjectNode)dtmProxy).EncapsulatedObject is IDtmProcessImage)
            {
                var fdtFaProcessImage = FdtContainer as IFdtFaProcessImageControl;
                if (fdtFaProcessImage != null)
                {
                    fdtFaProcessImage.GetFdtFaProcessImageParameterRequest(dtmProxy);
                }
            }
            else
            {
                treeItem.RefreshCurrentProcessChannelProxies();
                treeItem.UpdateSignals();
            }

            foreach (var dtmSubProxy in dtmProxy.DtmChildren)
            {
                CreateNodes(treeItem, dtmSubProxy);
            }
        }

        /// <summary>
        /// Builds nodes under one parent for each DTM in the sequence, in order.
        /// </summary>
        private void CreateNodes(ATreeItem<AFdtSignal> parentTreeItem, IEnumerable<IDtmProxy> dtmProxies)
        {
            foreach (IDtmProxy dtmProxy in dtmProxies)
            {
                this.CreateNodes(parentTreeItem, dtmProxy);
            }
        }

        /// <summary>
        /// Marshals to the UI thread and ignores changes until a project is loaded. The sender is
        /// cast to IDtmProxy, queued at most once, and the delayed refresh is then scheduled, so a
        /// burst of changes to one DTM leaves one queue entry. RefreshData acts only on DTMs
        /// without a process image.
        /// </summary>
        private void FdtContainerParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            if (TheApplication.SynchronizeInvoke.InvokeRequired)
            {
                TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ParameterChangedEventArgs>(FdtContainerParameterChanged), new[] { sender, e });
                return;
            }

            if (!projectLoaded)
            {
                return;
            }

            var dtmProxy = (IDtmProxy)sender;


            lock (this.lockObject)
            {
                if (!this.itemsToUpdate.Contains(dtmProxy))
                {
                    this.itemsToUpdate.Add(dtmProxy);
                }
            }

            delayedRefreshInvoker.CallActionDelayed();

        }

        /// <summary>
        /// Only clears the flag; the tree and cache were already emptied in
        /// FdtContainerProjectClosing.
        /// </summary>
        private void FdtContainerProjectClosed(object sender, ProjectClosedEventArgs e)
        {
            projectLoaded = false;
        }

        /// <summary>
        /// Marshals to the UI thread, then drops every cache entry and every root node while
        /// ProjectOpening is raised.
        /// </summary>
        private void FdtContainerProjectClosing(object sender, ProjectClosingEventArgs e)
        {
            if (TheApplication.SynchronizeInvoke.InvokeRequired)
            {
                TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ProjectClosingEventArgs>(FdtContainerProjectClosing), new[] { sender, e });
                return;
            }

            ProjectOpening = true;
            lock (lockObject)
            {
                cache.Clear();
                RootNode.Clear();
            }
            ProjectOpening = false;
        }

        /// <summary>
        /// A newly created project counts as loaded at once, so the topology events that follow
        /// build nodes through UpdateNodes.
        /// </summary>
        private void FdtContainerProjectCreating(object sender, ProjectCreatingEventArgs e)
        {
            ProjectOpening = false;
            projectLoaded = true;
        }

        /// <summary>
        /// Marshals to the UI thread and builds the whole tree from the loaded project with events
        /// suppressed. Every DTM is initialized recursively before any node is created, because
        /// CreateNodes reads parameters and children. If a topology scan came first, the UI tree
        /// refresh is released afterwards.
        /// </summary>
        private void FdtContainerProjectLoaded(object sender, ProjectLoadedEventArgs e)
        {
            DebugLogger.WriteInfo("FDTAdapter", string.Format(CultureInfo.InvariantCulture, "{0} FdtContainer_ProjectLoaded Begin Before Invoke", this), 1);
            if (TheApplication.SynchronizeInvoke.InvokeRequired)
            {
                TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ProjectLoadedEventArgs>(FdtContainerProjectLoaded), new[] { sender, e });
                return;
            }

            DebugLogger.WriteInfo("FDTAdapter", string.Format(CultureInfo.InvariantCulture, "{0} FdtContainer_ProjectLoaded Begin After Invoke", this), 2);
            ProjectOpening = true;
            SuppressEvents();

            lock (lockObject)
            {
                {
                    // Only direct project children that are DTM proxies become root nodes; deeper
                    // levels come in through each proxy's DtmChildren.
                    var dtms = e.Project.Children.Where(x => x is IDtmProxy).Cast<IDtmProxy>().ToList();
                    EnsureInitializedDtms(dtms, FdtContainer);
                    CreateNodes(RootNode, dtms);
                    projectLoaded = true;
                }
            }
            ResumeEvents();
            ProjectOpening = false;
            DebugLogger.WriteInfo("FDTAdapter", string.Format(CultureInfo.InvariantCulture, "{0} FdtContainer_ProjectLoaded End", this), 3);

            if (this.isAfterBusscan)
            {
                RefreshUiTree();
            }
        }

        /// <summary>
        /// Initializes each given DTM together with its whole subtree.
        /// </summary>
        private void EnsureInitializedDtms(IEnumerable<IDtmProxy> dtms, ISyritiaFdtContainer container)
        {
            foreach (var dtm in dtms)
            {
                EnsureInitializedDtm(dtm, container);
            }
        }

        /// <summary>
        /// Initializes the DTM before recursing into its children, so a parent is always
        /// initialized before its descendants.
        /// </summary>
        private void EnsureInitializedDtm(IDtmProxy dtm, ISyritiaFdtContainer container)
        {
            container.EnsureIsInitialized(dtm);
            foreach (var child in dtm.DtmChildren)
            {
                EnsureInitializedDtm(child, container);
            }
        }

        /// <summary>
        /// Only records that a scan happened; the effect follows on the next project load.
        /// </summary>
        private void FdtContainerAfterTopologyScan(object sender, AfterTopologyScanEventArgs afterTopologyEvent)
        {
            isAfterBusscan = true;
        }

        /// <summary>
        /// Marshals to the UI thread and ignores events before load or for nodes that are not DTM
        /// proxies. A cached node is renamed only when its name actually differs, and then the
        /// display paths of all connections are refreshed. A DTM without a cached node still
        /// triggers that refresh.
        /// </summary>
        private void FdtContainerProjectNodeNameChanged(object sender, ProjectNodeNameChangedEventsArgs e)
        {
            if (TheApplication.SynchronizeInvoke.InvokeRequired)
            {
                TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ProjectNodeNameChangedEventsArgs>(FdtContainerProjectNodeNameChanged), new[] { sender, e });
                return;
            }

            if (!projectLoaded)
            {
                return;
            }

            var projectNode = e.ProjectNode as IDtmProxy;
            if (projectNode == null)
            {
                return;
            }

            SuppressEvents();
            lock (lockObject)
            {
                if (cache.ContainsKey(projectNode))
                {
                    FdtTreeItem treeItem = cache[projectNode];
                    if (treeItem.DisplayName != projectNode.Name)
                    {
                        treeItem.DisplayName = projectNode.Name;
                        UpdateDisplayPathsOfAllFieldbusConnections();
                    }
                }
                else
                {
                    UpdateDisplayPathsOfAllFieldbusConnections();
                }

            }
            ResumeEvents();
        }

        /// <summary>
        /// Dispatches on the kind of node that changed, testing channel first, then project, then
        /// DTM. A channel reconciles its parent DTM's children, the project reconciles the root
        /// level, and a DTM reconciles its own children. Each branch holds the lock with events
        /// suppressed.
        /// </summary>
        private void FdtContainerTopologyChanged(object sender, TopologyChangedEventArgs e)
        {
            if (TheApplication.SynchronizeInvoke.InvokeRequired)
            {
                TheApplication.SynchronizeInvoke.Invoke(new EventHandler<TopologyChangedEventArgs>(FdtContainerTopologyChanged), new[] { sender, e });
                return;
            }
            if (!projectLoaded)
            {
                return;
            }

            var channel = e.ProjectNode as IFdtChannelProxy;
            if (channel != null)
            {
                SuppressEvents();

                lock (lockObject)
                {
                    UpdateNodes(channel);
                }

                ResumeEvents();

                return;
            }

            var project = e.ProjectNode as IProject;
            if (project != null)
            {
                SuppressEvents();

                lock (lockObject)
                {
                    UpdateNodes(RootNode, project);
                }

                ResumeEvents();

                return;
            }

            var dtm = e.ProjectNode as IDtmProxy;
            if (dtm != null)
            {
                SuppressEvents();

                lock (lockObject)
                {
                    UpdateNodes(dtm);
                }

                ResumeEvents();
            }
        }

        /// <summary>
        /// Marshals to the UI thread and ignores failed operations, unknown system tags and
        /// uncached DTMs. It stores the process image on the node and then refreshes channel
        /// proxies and signals breadth first for that DTM and its cached descendants. The starting
        /// DTM is refreshed before the loop and again as the first item dequeued; children of an
        /// uncached DTM are never visited.
        /// </summary>
        void FdtContainer_OnGetProcessImageOperationFinishedEvent(string senderSystemTag, bool success, IFdtFaProcessImage processImage)
        {
            if (TheApplication.SynchronizeInvoke.InvokeRequired)
            {
                TheApplication.SynchronizeInvoke.Invoke(new GetProcessImageOperationFinishedDelegate(FdtContainer_OnGetProcessImageOperationFinishedEvent), new object[] { senderSystemTag, success, processImage });
                return;
            }

            if (!success)
            {
                return;
            }

            var dtmProxy = FdtContainer.GetDtmProxyBySystemTag(senderSystemTag);
            if (dtmProxy == null)
            {
                return;
            }

            lock (lockObject)
            {
                if (cache.ContainsKey(dtmProxy))
                {
                    SuppressEvents();
                    cache[dtmProxy].ProcessImage = processImage;
                    cache[dtmProxy].RefreshCurrentProcessChannelProxies();
                    var queue = new Queue<IDtmProxy>();
                    queue.Enqueue(dtmProxy);
                    while (queue.Count > 0)
                    {
                        IDtmProxy dtm = queue.Dequeue();
                        if (!cache.ContainsKey(dtm))
                        {
                            continue;
                        }

                        foreach (IDtmProxy child in dtm.DtmChildren)
                        {
                            queue.Enqueue(child);
                        }
                        cache[dtm].RefreshCurrentProcessChannelProxies();
                        cache[dtm].UpdateSignals();
                    }
                    ResumeEvents();
                }
            }
        }

        /// <summary>
        /// Marshals to the UI thread and requests the sender's process image again; parameterId is
        /// not used. The result arrives through
        /// FdtContainer_OnGetProcessImageOperationFinishedEvent.
        /// </summary>
        void FdtContainer_OnProcessImageChangedEvent(string senderSystemTag, System.Collections.IEnumerator parameterId)
        {
            if (TheApplication.SynchronizeInvoke.InvokeRequired)
            {
                TheApplication.SynchronizeInvoke.Invoke(new ProcessImageChangedDelegate(FdtContainer_OnProcessImageChangedEvent), new object[] { senderSystemTag, parameterId });
                return;
            }

            var dtmProxy = FdtContainer.GetDtmProxyBySystemTag(senderSystemTag);
            if (dtmProxy == null)
            {
                return;
            }

            var fdtFaProcessImage = FdtContainer as IFdtFaProcessImageControl;
            if (fdtFaProcessImage == null)
            {
                return;
            }

            fdtFaProcessImage.GetFdtFaProcessImageParameterRequest(dtmProxy);
        }
        /// <summary>
        /// Searches from a projectNode down the path through the topology until it reaches a child FDT project node off the root, 
        /// and returns that child.
        /// </summary>
        /// <param name="projectNode">Current project node</param>
        /// <returns>Child of root (format: the projectNode represents a ParamPages that is in the ParamPagesFolder witch is in the device is in a gateway is in a master is a first child of the root.).
        /// In this example the FDT project node off the root is master.</returns>
        private IProjectNode GetParentComDtm(IProjectNode projectNode)
        {
            IProjectNode child = projectNode.Parent;
            while (!(child.Parent is IProject))
            {
                child = child.Parent;
            }
            return child;
        }

        /// <summary>
        /// Typed wrapper over the component's GetService that throws ServiceNotFoundException
        /// instead of returning null.
        /// </summary>
        private T GetService<T>() where T : class
        {
            var service = GetService(typeof(T)) as T;
            if (service == null)
            {
                throw new ServiceNotFoundException();
            }

            return service;
        }

        /// <summary>
        /// Depth-first search in pre-order that returns the first item whose DTM's first bus
        /// information has a Profinet device list in its first user-defined bus with a
        /// NameOfStation equal to itemName, ignoring case. Sub items of every item are searched,
        /// including items that are not DTMs.
        /// </summary>
        private Syritia.SignalConnection.ITreeItem GetTreeItem(IEnumerable<Syritia.SignalConnection.ITreeItem> items, string itemName)
        {
            foreach (Syritia.SignalConnection.ITreeItem treeItem in items)
            {
                IDtmProxy item = treeItem.Tag as IDtmProxy;
                if (item != null)
                {
                    IDtmParameters paramSet = item.GetParameters();
                    if ((paramSet.DtmDevice.BusInformations[0].UserDefinedBusses[0].ProfinetDeviceList != null)
                        && string.Equals(
                        paramSet.DtmDevice.BusInformations[0].UserDefinedBusses[0].ProfinetDeviceList.Network.NameOfStation,
                            itemName,
                            StringComparison.InvariantCultureIgnoreCase))
                    {
                        return treeItem;
                    }
                }
                Syritia.SignalConnection.ITreeItem subTreeItem = this.GetTreeItem(treeItem.SubItems, itemName);
                if (subTreeItem != null)
                {
                    return subTreeItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Splits the query on '?', '=' and '&amp;' and returns the token that follows an exact,
        /// case-sensitive "param{n}" token. For example, the query "?param0=PN-IO&amp;param1=x"
        /// splits into "", "param0", "PN-IO", "param1" and "x", so paramNumber 0 returns "PN-IO".
        /// It returns null when the name is absent.
        /// </summary>
        private string GetUriParameter(Uri jumpUri, int paramNumber)
        {
            char[] seperator = { '?', '=', '&' };
            string[] split = jumpUri.Query.Split(seperator);

            if (paramNumber > split.Length)
            {
                return null;
            }

            for (int i = 0; i < split.Length; i++)
            {
                string paramName = string.Format("param{0}", paramNumber);
                if (split[i] == paramName)
                {
                    string param = split[++i];
                    return param;
                }
            }
            return null;
        }

        /// <summary>
        /// Records, for each device controller, the MD5 hash of its external file named
        /// PNIODriver.xml, matched ignoring case; controllers without that file get no entry.
        /// SingleOrDefault throws if one controller has more than one such file.
        /// </summary>
        private void OnSolutionOpened(object sender, EventArgs e)
        {
            SuppressEvents();
            foreach (var deviceController in AtomsServices.TheCell.DeviceControllers)
            {
                var pnioAsExternalFile = deviceController.ExternalFiles.SingleOrDefault(ef =>
                        !string.IsNullOrEmpty(ef.DisplayName) &&
                        ef.DisplayName.Equals("PNIODriver.xml", StringComparison.OrdinalIgnoreCase));

                if (pnioAsExternalFile != null)
                {
                    devControllersPnioMd5Hashes[deviceController.Identifier] = ExternalFilesUtilities.GetMD5Hash(pnioAsExternalFile);
                }
            }
            ResumeEvents();
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            devControllersPnioMd5Hashes.Clear();
        }

        /// <summary>
        /// Sets the SuspendTreeRefresh context value to false and clears the bus-scan flag, so only
        /// the first project load after a scan does this.
        /// </summary>
        private void RefreshUiTree()
        {
            UIFramework.GetContext("BelneVel.SuspendTreeRefresh").Value = false;

            isAfterBusscan = false;
        }

        /// <summary>
        /// Flushes the parameter-change queue. The empty check happens before locking. Inside the
        /// lock, only DTMs that are still cached and have no process image are handled, and signals
        /// are updated only when RefreshCurrentProcessChannelProxies returns true.
        /// </summary>
        private void RefreshData()
        {
            if (!itemsToUpdate.Any())
            {
                return;
            }

            DebugLogger.WriteInfo((this).GetType().ToString(), "Start RefreshData()", 8);

            // RefreshData can be called by different threads,
            // but should be done only in one thread.
            lock (this.lockObject)
            {
                SuppressEvents();

                try
                {
                    foreach (IDtmProxy dtmProxy in this.itemsToUpdate)
                    {
                        if (cache.ContainsKey(dtmProxy) && cache[dtmProxy].ProcessImage == null)
                        {
                            if (cache[dtmProxy].RefreshCurrentProcessChannelProxies())
                            {
                                cache[dtmProxy].UpdateSignals();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex, "RefreshCurrentProcessChannelProxies");
                }

                this.itemsToUpdate.Clear();

                ResumeEvents();
            }

            DebugLogger.WriteInfo((this).GetType().ToString(), "End RefreshData()", 8);
        }

        /// <summary>
        /// Removes the cache entries for a node and its whole subtree, casting every child to
        /// FdtTreeItem; detaching the node from its parent is left to the caller.
        /// </summary>
        private void RemoveDtmFromCache(FdtTreeItem treeItem)
        {
            this.cache.Remove(treeItem.Dtm);
            foreach (FdtTreeItem subItem in treeItem.Nodes)
            {
                RemoveDtmFromCache(subItem);
            }
        }

        /// <summary>
        /// Passes the controller type, firmware version and base address to non-communication DTMs
        /// whose encapsulated object accepts them, with nulls turned into empty strings. It does
        /// nothing while there is no device controller.
        /// </summary>
        private void SetControllerData(IDtmProxy dtmProxy)
        {
            if (dtmProxy.DtmType != DtmType.Communication && DeviceController != null)
            {
                var controllerData = dtmProxy.EncapsulatedObject as IControllerData;
                if (controllerData != null)
                {
                    controllerData.SetControllerData(DeviceController.ControllerType ?? string.Empty, DeviceController.FirmwareVersion ?? string.Empty, DeviceController.BaseAddress ?? string.Empty);
                }
            }
        }


        /// <summary>
        /// Update all fieldbus connections with DisplayPath of the to/from signal
        /// </summary>
        private void UpdateDisplayPathsOfAllFieldbusConnections()
        {
            // Recomputes DisplayPath from the current signal for every connection that starts or
            // ends at the FDT adapter, so renamed nodes show up in existing connections.
            var fdtProvider = SignalConnectionService.GetFdtAdapter();

            var fromConnections = SignalConnectionService.Connections.GetConnections(fdtProvider, ConnectionFilter.OnlyFrom);
            foreach (var connection in fromConnections)
            {
                connection.From.DisplayPath = fdtProvider.GetDisplayPath(fdtProvider.GetIOSignal(connection.From.SignalSystemName));
            }

            var toConnections = SignalConnectionService.Connections.GetConnections(fdtProvider, ConnectionFilter.OnlyTo);
            foreach (var connection in toConnections)
            {
                connection.To.DisplayPath = fdtProvider.GetDisplayPath(fdtProvider.GetIOSignal(connection.To.SignalSystemName));
            }
        }

        /// <summary>
        /// Replaces derived signals by original signals in the SignalSystemName of the Signal1/Signal2 elements in the VisualConfig.
        /// </summary>
        /// <param name="element">the 'Connection' element to update</param>
        /// <param name="derivedSignals">signals that were updated/replaced</param>
        private static void Update(XElement element, IList<IUserDefinedFdtSignal> derivedSignals)
        {
            // element is null when no connection was established in the VisualConfig.
            // invalid signals will have the attribute SignalProviderSystemName assigned (and is different than of the FDT Adapter)
            // Note that valid signals don't have that attribute set, so return as well.
            if (element == null ||
                (string)element.Attribute("SignalProviderSystemName") != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
            {
                return;
            }

            XAttribute systemNameAttribute = element.Attribute("SignalSystemName");
            if (systemNameAttribute != null)
            {
                string signalSystemName = systemNameAttribute.Value;
                // signals with a proper SystemName can be found already so skip updating them!
                if (signalSystemNameRegex.IsMatch(signalSystemName))
                {
                    return;
                }


                // First looks for a derived signal whose original channel path ends in "/" plus
                // the stored system name, and retries with the DisplayName value if none matches.
                // For example, SignalSystemName "In1" matches a signal whose
                // OriginalSignal.ChannelPath ends in "/In1".
                var originalSignal = FindSignal(derivedSignals, signalSystemName);
                if (originalSignal == null)
                {
                    XAttribute displayNameAttribute = element.Attribute("DisplayName");
                    if (displayNameAttribute != null)
                    {
                        signalSystemName = displayNameAttribute.Value;
                    }
                    originalSignal = FindSignal(derivedSignals, signalSystemName);
                }

                // derived signal didn't exist in the signal derivation procedure!
                // (Therefore also don't remove the connection in the visual config itself.)
                if (originalSignal == null)
                {
                    return;
                }

                // Writes the found signal's Name into DisplayName and its FullName into
                // SignalSystemName.
                XAttribute displayNameAttributeSave = element.Attribute("DisplayName");
                if (displayNameAttributeSave != null)
                {
                    displayNameAttributeSave.Value = originalSignal.Name;
                }
                systemNameAttribute.Value = originalSignal.FullName;

                // The last DisplayPath segment is rewritten only if it equals the name that
                // produced the match, which may be the DisplayName value from the retry.
                XAttribute displayPathAttribute = element.Attribute("DisplayPath");
                if (displayPathAttribute != null)
                {
                    String displayPath = displayPathAttribute.Value;
                    if (displayPath.EndsWith(String.Format("/{0}", signalSystemName)))
                        displayPathAttribute.Value = displayPath.Replace(String.Format("/{0}", signalSystemName), String.Format("/{0}", originalSignal.Name));
                }
            }
        }

        /// <summary>
        /// Returns the first derived signal whose OriginalSignal.ChannelPath ends in "/" plus
        /// signalName, or null. The caller writes back the Name and FullName of this derived signal
        /// itself.
        /// </summary>
        private static IUserDefinedFdtSignal FindSignal(IEnumerable<IUserDefinedFdtSignal> derivedSignals, string signalName)
        {
            foreach (IUserDefinedFdtSignal signal in derivedSignals)
            {
                if (signal.OriginalSignal.ChannelPath.EndsWith(string.Format("/{0}", signalName)))
                {
                    return signal;
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces derived signals by original signal in the SignalSystemName of the Signal1/Signal2 elements in the Visual Config
        /// </summary>
        /// <param name="root">the FDT project in the Visual config</param>
        private static void UpdateVisualConfigProject(ATreeItem<AFdtSignal> root)
        {
            // Does nothing unless the VC.cnl project exists under the application data temp folder
            // and the tree holds at least one signal with WasDerivedSignal set.
            string projectPath = Path.Combine(ApplicationPaths.ApplicationDataPath, @"Temp\LandaliaProjectVC\VC.cnl");
            if (!File.Exists(projectPath))
            {
                return;
            }

            var derivedSignals = new List<IUserDefinedFdtSignal>();
            var queue = new Queue<ATreeItem<AFdtSignal>>();

            // Collects derived signals breadth first over the whole tree below root, skipping null
            // entries.
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                ATreeItem<AFdtSignal> item = queue.Dequeue();
                if (item != null)
                {
                    foreach (AFdtSignal signal in item.Items)
                    {
                        var userSignal = signal as IUserDefinedFdtSignal;
                        if (userSignal != null && userSignal.WasDerivedSignal)
                        {
                            derivedSignals.Add(userSignal);
                        }
                    }
                    foreach (ATreeItem<AFdtSignal> subItem in item.SubItems)
                    {
                        queue.Enqueue(subItem);
                    }
                }
            }

            if (derivedSignals.Count == 0)
            {
                return;
            }

            // now load & update & save the VC project
            XDocument visualConfigDoc = XDocument.Load(projectPath);
            if (visualConfigDoc.Root != null)
            {
                // Only the Signal1 and Signal2 children of top-level Connection elements are
                // patched, and the file is written back to the same path.
                foreach (XElement connection in visualConfigDoc.Root.Elements("Connection"))
                {
                    Update(connection.Element("Signal1"), derivedSignals);
                    Update(connection.Element("Signal2"), derivedSignals);
                }
            }
            visualConfigDoc.Save(projectPath);
        }

        /// <summary>
        /// Initialize Adapter
        /// </summary>
        protected override void OnStartUpCompleted(object sender, EventArgs e)
        {
            // Runs after the base start-up. Every FDT container and solution handler attached here
            // is detached again in Dispose, and the delayed invoker is created last.
            base.OnStartUpCompleted(sender, e);
            VisualConfig.ConnectionsLoading += (x, y) => DebugLogger.WriteInfo("FDTAdapter", string.Format(CultureInfo.InvariantCulture, "{0} ConnectionsLoading", this), 1);
            FdtContainer.ProjectLoaded += FdtContainerProjectLoaded;
            FdtContainer.ProjectClosing += FdtContainerProjectClosing;
            FdtContainer.ProjectClosed += FdtContainerProjectClosed;
            FdtContainer.ParameterChanged += FdtContainerParameterChanged;
            FdtContainer.ProjectNodeNameChanged += FdtContainerProjectNodeNameChanged;
            FdtContainer.TopologyChanged += FdtContainerTopologyChanged;
            FdtContainer.ProjectCreating += FdtContainerProjectCreating;
            FdtContainer.AfterTopologyScan += FdtContainerAfterTopologyScan;
            FdtContainer.OnProcessImageChangedEvent += FdtContainer_OnProcessImageChangedEvent;
            FdtContainer.OnGetProcessImageOperationFinishedEvent += FdtContainer_OnGetProcessImageOperationFinishedEvent;

            // Adds the symbol-table description and address columns to the signal view.
            CustomColumns.Add(new DescriptionColumn(CommonResourceService.GetString("KrcIoAdapter.SymbolTableEntry")));
            CustomColumns.Add(new AddressColumn(CommonResourceService));

            ObjectStore.Solution.SolutionOpened += OnSolutionOpened;
            ObjectStore.Solution.SolutionClosed += OnSolutionClosed;

            delayedRefreshInvoker = new DelayInvoker(RefreshData, TimeSpan.FromMilliseconds(500));
        }

        /// <summary>
        /// Updates FDT topology view according to the FDT topology.
        /// </summary>
        /// <param name="parentTreeItem">Node of the FDT tree structure.</param>
        /// <param name="project">Project node.</param>
        private void UpdateNodes(ATreeItem<AFdtSignal> parentTreeItem, IProject project)
        {
            // Only direct project children that are DTM proxies count as root-level DTMs.
            var dtms = new List<IDtmProxy>();
            foreach (IProjectNode node in project.Children)
            {
                var dtm = node as IDtmProxy;
                if (dtm != null)
                {
                    dtms.Add(dtm);
                }
            }

            // Iterates backwards so removals don't shift indexes still to be visited. A root node
            // is dropped when its DTM left the project, and also when its DTM is online; since its
            // cache entries go with it, the loop below builds that node again from scratch.
            for (int i = parentTreeItem.Nodes.Count - 1; i >= 0; i--)
            {
                var fdtNode = (FdtTreeItem)parentTreeItem.Nodes[i];

                if (!dtms.Contains(fdtNode.Dtm) || fdtNode.Dtm.DtmState == DtmState.Online)
                {
                    this.RemoveDtmFromCache(fdtNode);
                    parentTreeItem.Nodes.Remove(fdtNode);
                }
            }

            foreach (IDtmProxy dtm in dtms)
            {
                if (!cache.ContainsKey(dtm))
                {
                    CreateNodes(parentTreeItem, dtm);
                }
            }

            // Runs after all removals and additions, with the project's DTM list passed to Sort.
            parentTreeItem.Nodes.Sort(dtms);

            // Rewrites VisualConfig names for whatever derived signals now exist under this
            // parent.
            UpdateVisualConfigProject(parentTreeItem);
        }

        /// <summary>
        /// Reconciles the children of one cached DTM: nodes whose DTM is no longer a child are
        /// removed, new children get nodes, and the DTM's user-defined bus is then updated. Unlike
        /// the root-level overload, online children are kept. An uncached DTM is ignored. A null
        /// dtm, as the channel overload passes when the parent is not a DTM proxy, fails on its
        /// first member access and lands in the catch, which logs the localized error with an empty
        /// name.
        /// </summary>
        private void UpdateNodes(IDtmProxy dtm)
        {
            try
            {
                ReadOnlyCollection<IDtmProxy> dtms = dtm.DtmChildren;

                if (!this.cache.TryGetValue(dtm, out FdtTreeItem dtmNode) || dtmNode == null)
                {
                    return;
                }

                // Nodes.Count will be decremented after Nodes.Remove, therefore start iteration at last index ("Count - 1")
                for (int i = dtmNode.Nodes.Count - 1; i >= 0; i--)
                {
                    var fdtNode = (FdtTreeItem)dtmNode.Nodes[i];
                 
                    if (!dtms.Contains(fdtNode.Dtm))
                    {
                        RemoveDtmFromCache(fdtNode);
                        dtmNode.Nodes.Remove(fdtNode);
                    }
                }

                foreach (IDtmProxy subDtm in dtms)
                {
                    if (!cache.ContainsKey(subDtm))
                    {
                        CreateNodes(dtmNode, subDtm);
                    }
                }

                IUpdateUserDefinedBus interfaceDtm = ((IProjectNode)dtm).EncapsulatedObject as IUpdateUserDefinedBus;
                if (interfaceDtm != null)
                {
                    interfaceDtm.Update();
                }

                dtmNode.Nodes.Sort(dtms);
            }
            catch (Exception ex)
            {
                var error = string.Format(CommonResourceService.GetString("KrcIoAdapter.UpdateDtmFailed"), dtm != null ? dtm.Name : string.Empty);
                MessageLogger.WriteError("General", error, string.Empty, null);
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Channel changes are handled by reconciling the DTM that owns the channel.
        /// </summary>
        private void UpdateNodes(IFdtChannelProxy channel)
        {
            UpdateNodes(channel.Parent as IDtmProxy);
        }

        /// <summary>
        /// Minimal generation context that carries only the device controller, used by CreateNodes
        /// to ask for a driver instance name. Its other properties keep their defaults, its lookups
        /// return null, zero or an empty list, and Log discards messages.
        /// </summary>
        private class DummyXmlGenerationContext : IXmlGenerationContext
        {
            public DummyXmlGenerationContext(IDeviceController deviceController)
            {
                DeviceController = deviceController;
            }

            public ReadOnlyCollection<IIOSignal> AllSignals { get; private set; }
            public IDictionary<Fieldbus, ReadOnlyCollection<IDtmProxy>> CommunicationDtms { get; private set; }
            public ReadOnlyCollection<BelneVel.SignalConnection.Common.IConnection> Connections { get; private set; }
            public IEnumerable<BelneVel.SignalConnection.Common.IConnection> VirtualMpConnections { get; private set; }
            public uint VirtualIoDriverLength { get; private set; }
            public uint VirtualIoDriverAdditionalOffset { get; set; }
            public IDeviceController DeviceController { get; private set; }
            public List<IErrorMessage> ErrorMessages { get; private set; }
            public IDictionary<Fieldbus, IBusType> Fieldbusses { get; private set; }
            public IDictionary<IFdtSignal, IBusAddress> BusAddresses { get; private set; }
            public IMpMediator MpMediator { get; private set; }
            public ISignalConnection SignalConnectionService { get; private set; }
            public IDictionary<string, ReadOnlyCollection<IIOSignal>> SignalsByProvider { get; private set; }
            public ReadOnlyCollection<IIOSignal> VirtualSignals { get; private set; }
            public IXmlGenerationService XmlGenerationService { get; private set; }
            public IMemoryBank GetMemoryBank(ConnectableSignal signal) { return null; }
            public int GetOffset(IIOSignal signal) { return 0; }
            public IBusAddress GetAddress(IFdtSignal signal) { return null; }
            public ICollection<IFdtSignal> GetSignalsForDtm(IDtmProxy dtm) { return new List<IFdtSignal>(); }
            public void Init(IDeviceController deviceController, ISignalConnection signalConnection, ISyritiaFdtContainer fdtContainer, IMpMediator multiProgMediator, IXmlGenerationService xmlGeneration, IMessageLog2 messageLog2)
            {
                DeviceController = deviceController;
            }

            public void Init(IDeviceController deviceController, ISignalConnection signalConnection, ISyritiaFdtContainer fdtContainer, IMpMediator multiProgMediator, IXmlGenerationService xmlGeneration)
            {
                DeviceController = deviceController;
            }

            public void Log(string messageResource, MessageSeverity severity, params object[] parameters) { }
        }
    }
}
