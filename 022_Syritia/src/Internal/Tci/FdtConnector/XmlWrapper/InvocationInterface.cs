/*
 * Holds the parsed contents of an invocation interface document (document info, conformance class,
 * general section and subsystem list) together with the runtime state that drives setup: the DTM
 * proxies to remove, the items needing setup, the selected node and several flags. The XML
 * constructor fills the four sections in one pass over the reader, and WriteInstanceToXml writes
 * only those four sections back out. Callers raise the operation counts through
 * IncreaseProjectUpdateOperationCount, and OverallOperationCount adds the removal count to one of
 * them according to InitializeRequiredPathOnly. Clone builds a copy through the copy constructor,
 * cloning sections, list items and proxies.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper {
    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector;
    using Syritia.Tci.FdtConnector.XmlWrapper;
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Xml;

    public class InvocationInterface : AbstractBaseElement, IInvocationInterface, IAbstractBaseElement, ICloneable {
        private readonly IDocumentInfo documentInfo;
        private readonly IConformanceClass conformanceClass;
        private readonly IGeneralTpf general;
        private readonly ISubSystemList subSystemList;
        /// <summary>
        /// Items needing setup across the whole project, and those on the selected path; only the
        /// field references are readonly, so callers can change the contents through the returned
        /// lists.
        /// </summary>
        private readonly IList<IAbstractItem> allSetupRequiringItems;
        private readonly IList<IAbstractItem> selectedSetupRequiringItems;
        /// <summary>
        /// Proxies to remove; its Count is reported as RemoveOperationCount and is added into
        /// OverallOperationCount in both modes.
        /// </summary>
        private readonly IList<IDtmProxy> removedDtmProxies;
        private readonly string tpfPath;
        private IDtmProxy tciCommDtmProxy;
        private IDtmProxy selectedNode;
        private WizardMode wizardMode;
        private bool initializeRequiredPathOnly;
        private bool forceSetupOfCommunicationDtm;
        private bool useCommunicationServer;
        /// <summary>
        /// Changed only through IncreaseProjectUpdateOperationCount or the copy constructor; each
        /// call raises the project count and at most raises this one, so it never exceeds the
        /// project count.
        /// </summary>
        private int selectedPathUpdateOperationCount;
        private int completeProjectUpdateOperationCount;

        public IConformanceClass ConformanceClass { get { return this.conformanceClass; } }
        public IDocumentInfo DocumentInfo { get { return this.documentInfo; } }

        public bool ForceSetupOfCommunicationDtm {
            get { return this.forceSetupOfCommunicationDtm; }
            set { this.forceSetupOfCommunicationDtm = value; }
        }

        public IGeneralTpf General { get { return this.general; } }

        public bool InitializeRequiredPathOnly {
            get { return this.initializeRequiredPathOnly; }
            set { this.initializeRequiredPathOnly = value; }
        }

        public int RemoveOperationCount { get { return this.removedDtmProxies.Count; } }
        public int SelectedPathUpdateOperationCount { get { return this.selectedPathUpdateOperationCount; } }
        public int CompleteProjectUpdateOperationCount { get { return this.completeProjectUpdateOperationCount; } }

        /// <summary>
        /// Picks the counter for the chosen scope and adds the removals: with 4 project updates, 2
        /// selected-path updates and 1 removed proxy, the result is 3 when
        /// InitializeRequiredPathOnly is true and 5 when it is false.
        /// </summary>
        public int OverallOperationCount {
            get {
                if (true == this.initializeRequiredPathOnly)
                    return this.selectedPathUpdateOperationCount + this.removedDtmProxies.Count;
                else
                    return this.completeProjectUpdateOperationCount + this.removedDtmProxies.Count;
            }
        }

        public IList<IDtmProxy> RemovedDtmProxies { get { return this.removedDtmProxies; } }

        public IDtmProxy SelectedNode {
            get { return this.selectedNode; }
            set { this.selectedNode = value; }
        }

        public IList<IAbstractItem> AllSetupRequiringItems { get { return this.allSetupRequiringItems; } }
        public IList<IAbstractItem> SelectedSetupRequiringItems { get { return this.selectedSetupRequiringItems; } }

        public ISubSystemList SubSystemList { get { return this.subSystemList; } }

        public IDtmProxy TciCommDtmProxy {
            get { return this.tciCommDtmProxy; }
            set { this.tciCommDtmProxy = value; }
        }

        public string TpfPath { get { return this.tpfPath; } }

        public bool UseCommunicationServer {
            get { return this.useCommunicationServer; }
            set { this.useCommunicationServer = value; }
        }

        public WizardMode WizardMode {
            get { return this.wizardMode; }
            set { this.wizardMode = value; }
        }
        #region Constructors

        public InvocationInterface(ResourceManager resourceManager, XmlReader xmlReader, string tpfPath) : base(resourceManager, xmlReader) {
            // The capacities are only sizing hints; the lists start empty, the counters at zero
            // and the wizard mode at OperateStandAlone.
            this.allSetupRequiringItems = new List<IAbstractItem>(5);
            this.selectedSetupRequiringItems = new List<IAbstractItem>(5);
            this.removedDtmProxies = new List<IDtmProxy>(7);
            this.selectedPathUpdateOperationCount = 0;
            this.completeProjectUpdateOperationCount = 0;
            this.wizardMode = WizardMode.OperateStandAlone;

            this.tpfPath = tpfPath;
            // A null or empty path is rejected with ArgumentNullException before any XML is read.
            if (string.IsNullOrEmpty(this.tpfPath)) {
                throw new ArgumentNullException("tpfPath");
            }

            // Reads from the reader's current position to the end of its input, building each
            // section when its element name is met and passing over every other element.
            while (xmlReader.Read()) {
                if (xmlReader.NodeType == System.Xml.XmlNodeType.Element) {
                    switch (xmlReader.LocalName) {
                        case "DocumentInfo":
                            this.documentInfo = new DocumentInfo(this.resourceManager, xmlReader);
                            continue;
                        case "ConformanceClass":
                            this.conformanceClass = new ConformanceClass(this.resourceManager, xmlReader);
                            continue;
                        case "General":
                            // General takes the schema version from DocumentInfo, so the
                            // DocumentInfo element must come earlier in the document; otherwise
                            // documentInfo is still null here and the access throws.
                            this.general = new GeneralTpf(this.resourceManager, this.documentInfo.Version, xmlReader);
                            continue;
                        case "DeviceList":
                            // The DeviceList form builds the subsystem list around the
                            // SubSystemItem of the already parsed General section, so General must
                            // come before it; the SubsystemList form needs only the version. If
                            // both appear, the later one wins.
                            subSystemList = new SubSystemList(this.resourceManager, this.documentInfo.Version, ((GeneralTpf)general).SubSystemItem, xmlReader);
                            continue;
                        case "SubsystemList":
                            subSystemList = new SubSystemList(this.resourceManager, this.documentInfo.Version, xmlReader);
                            continue;
                        default:
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Each section, setup item and proxy in the copy comes from its own Clone call instead of
        /// sharing the source's reference.
        /// </summary>
        public InvocationInterface(InvocationInterface invocationInterface) : base(invocationInterface) {
            this.removedDtmProxies = new List<IDtmProxy>(invocationInterface.RemovedDtmProxies.Count);

            // These four sections are cloned without null checks, so the source must hold all of
            // them; only the communication proxy and the selected node may be null.
            this.documentInfo = invocationInterface.DocumentInfo.Clone() as IDocumentInfo;
            this.conformanceClass = invocationInterface.ConformanceClass.Clone() as IConformanceClass;
            this.general = invocationInterface.General.Clone() as IGeneralTpf;
            this.subSystemList = invocationInterface.SubSystemList.Clone() as ISubSystemList;
            // Setup lists go through CloneAbstractItemList, which keeps each item's interface type
            // and leaves out items of any other kind.
            this.allSetupRequiringItems = CloneAbstractItemList(invocationInterface.AllSetupRequiringItems);
            this.selectedSetupRequiringItems = CloneAbstractItemList(invocationInterface.SelectedSetupRequiringItems);

            foreach (var dtmProxy in invocationInterface.RemovedDtmProxies) {
                removedDtmProxies.Add((IDtmProxy)dtmProxy.Clone());
            }

            if (null != invocationInterface.tciCommDtmProxy)
                this.tciCommDtmProxy = invocationInterface.TciCommDtmProxy.Clone() as IDtmProxy;

            if (null != invocationInterface.SelectedNode)
                this.selectedNode = invocationInterface.SelectedNode.Clone() as IDtmProxy;

            this.wizardMode = invocationInterface.WizardMode;
            // Strings are immutable, so cloning the path yields the same value; the flags, wizard
            // mode and counters are plain values copied as they are.
            this.tpfPath = invocationInterface.TpfPath.Clone() as string;
            this.initializeRequiredPathOnly = invocationInterface.InitializeRequiredPathOnly;
            this.forceSetupOfCommunicationDtm = invocationInterface.ForceSetupOfCommunicationDtm;
            this.useCommunicationServer = invocationInterface.UseCommunicationServer;
            this.selectedPathUpdateOperationCount = invocationInterface.SelectedPathUpdateOperationCount;
            this.completeProjectUpdateOperationCount = invocationInterface.CompleteProjectUpdateOperationCount;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Every call counts one update for the complete project, while the selected-path count
        /// rises only for a required or selected item. For three items of which just one is
        /// required, the counts become 3 and 1.
        /// </summary>
        public void IncreaseProjectUpdateOperationCount(IAbstractItem abstractItem) {
            this.completeProjectUpdateOperationCount++;

            if (true == abstractItem.IsRequired || true == abstractItem.IsSelected)
                this.selectedPathUpdateOperationCount++;
        }

        public override object Clone() {
            return new InvocationInterface(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter) {
            if (null == xmlWriter) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // Writes the root element with its namespace prefix declarations and schema location;
            // the removal list, setup lists, selected node, counters and flags are never written.
            xmlWriter.WriteStartElement("InvocationInterface");
            xmlWriter.WriteAttributeString("xmlns", "test", null, "http://www.profibus.com/TCI/2006/03/TPF");
            xmlWriter.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            xmlWriter.WriteAttributeString("xmlns", "prim", null, "http://www.profibus.com/TCI/2006/03/Primitives");
            xmlWriter.WriteAttributeString("xsi", "schemaLocation", null, "http://www.profibus.com/TCI/2006/03/TPF TCI-TPF-V1.0.xsd");
            // The four sections are written in a fixed order and without null checks, so each must
            // have been present in the parsed document.
            this.documentInfo.WriteInstanceToXml(xmlWriter);
            this.conformanceClass.WriteInstanceToXml(xmlWriter);
            this.general.WriteInstanceToXml(xmlWriter);
            this.subSystemList.WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
        }
        #endregion Methods

        #region Implementation
        /// <summary>
        /// Tests each item against the item interfaces in the order submodule, module, device,
        /// subsystem and clones it through the first match. An item matching none is dropped, so
        /// the result can be shorter than the input.
        /// </summary>
        private IList<IAbstractItem> CloneAbstractItemList(IList<IAbstractItem> abstractItemList) {
            // A null list is logged and rejected; an empty list yields an empty result.
            if (abstractItemList == null) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.AbstractItemList", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("abstractItemList");
            }

            var clonedList = new List<IAbstractItem>(abstractItemList.Count);

            foreach (IAbstractItem abstractItem in abstractItemList) {
                ISubModuleItem subModuleItem = abstractItem as ISubModuleItem;
                if (null != subModuleItem) {
                    clonedList.Add(subModuleItem.Clone() as ISubModuleItem);
                    continue;
                }

                IModuleItem moduleItem = abstractItem as IModuleItem;
                if (null != moduleItem) {
                    clonedList.Add(moduleItem.Clone() as IModuleItem);
                    continue;
                }

                IDeviceItem deviceItem = abstractItem as IDeviceItem;
                if (null != deviceItem) {
                    clonedList.Add(deviceItem.Clone() as IDeviceItem);
                    continue;
                }

                ISubSystemItem subSystemItem = abstractItem as ISubSystemItem;
                if (null != subSystemItem) {
                    clonedList.Add(subSystemItem.Clone() as ISubSystemItem);
                    continue;
                }
            }

            return clonedList;
        }
        #endregion Implementation
    }
}
