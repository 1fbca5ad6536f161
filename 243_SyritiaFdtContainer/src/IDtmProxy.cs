using System.Collections.ObjectModel;
using System.Drawing;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A DTM as the container holds it: a node of the project tree and an entry of the DTM catalog.
    /// </summary>
    public partial interface IDtmProxy : IProjectNode, System.IDisposable
    {
        string BusAddress { get; }

        ReadOnlyCollection<IBusCategory> BusCategories { get; }

        string DeviceTypeId { get; }

        IDeviceIdentifications DeviceIdentifications { get; }

        ReadOnlyCollection<IDtmProxy> DtmChildren { get; }

        DtmState DtmState { get; }

        DtmType DtmType { get; }

        object EncapsulatedObject { get; }

        string InitializationState { get; }

        ReadOnlyCollection<IDtmSignal> FieldbusSignals { get; }

        IDtmFunctions Functions { get; }

        bool HideUnusedChannels { get; set; }

        bool HideUsedChannels { get; set; }

        Icon Icon { get; set; }

        bool IsNodeExpanded { get; set; }

        string Notes { get; set; }

        string OriginalName { get; }

        bool IsUserCatalogObject { get; set; }

        string State { get; }

        string SubDeviceType { get; }

        IDtmProxy ProjectNode { get; }

        ISyritiaFdtContainer SyritiaFdtContainer { get; set; }

        /// <summary>
        /// The DTM's saved data as a stream that can be read and rewritten while the DTM is not loaded; null when the
        /// node holds no data.
        /// </summary>
        IPersistenceContainer DtmInternalData { get; }

        string SystemTag { get; }

        string Vendor { get; }

        string Version { get; }

        string XmlDtmInfo { get; }

        /// <summary>
        /// The DTM info document (the name the CP5614 import uses for <see cref="XmlDtmInfo"/>).
        /// </summary>
        string DtmInfo { get; }

        /// <summary>
        /// The key of the DTM's device type in the catalog: name, version, date, ProgId and device type id joined by "_".
        /// </summary>
        string HashKey { get; }

        /// <summary>
        /// The module type id of the device type (its "moduleTypeId" attribute), if any.
        /// </summary>
        string ModuleTypeId { get; }

        /// <summary>
        /// The date of the DTM version.
        /// </summary>
        string Date { get; }

        /// <summary>
        /// Whether the DTM class of this node can be loaded here.
        /// </summary>
        bool IsInstalled { get; }

        /// <summary>
        /// Whether this is an entry of the DTM catalog rather than a node of the project.
        /// </summary>
        bool IsCatalogObject { get; }

        /// <summary>
        /// Whether the node was made or is kept in step by an outside tool (TCI).
        /// </summary>
        bool IsExternalSynchronized { get; set; }

        /// <summary>
        /// Initialises the DTM of the node (creates it and loads its data).
        /// </summary>
        void InitializeFunction();

        /// <summary>
        /// The DTM's parameter document.
        /// </summary>
        IDtmParameters GetParameters();

        object Clone();

        object Clone(bool withChildren);

        void Disconnect();

        string GetParametersAsString();

        bool HasChildren();

        void InvokeDefaultStandardFunction();

        void InvokeFunction(IDtmFunction function);

        bool SetParameters(string parameters);

        /// <summary>
        /// Sets the DTM's parameter document from <paramref name="parameters"/> (read by <see cref="GetParameters"/> and changed).
        /// </summary>
        bool SetParameters(IDtmParameters parameters);

        void Remove(IDtmProxy dtmProxy);

        /// <summary>
        /// Tells when the DTM goes online or offline.
        /// </summary>
        event System.EventHandler<OnlineStateChangedEventArgs> OnlineStateChanged;

        /// <summary>
        /// The DTM whose channel this DTM is on, or null for a top-level DTM.
        /// </summary>
        IDtmProxy ParentDtm { get; }

        /// <summary>
        /// Whether the DTM implements the FDT 1.2.1 interface IDtm2.
        /// </summary>
        bool SupportsIDtm2 { get; }

        /// <summary>
        /// Takes the DTM online: it gets the communication of the channel it is on.
        /// </summary>
        void Connect();

        /// <summary>
        /// Writes the DTM's parameters into the device; false when the DTM cannot.
        /// </summary>
        bool Download();

        /// <summary>
        /// Reads the device's parameters into the DTM; false when the DTM cannot.
        /// </summary>
        bool Upload();

        /// <summary>
        /// Whether the DTM can be created anew (it failed or is not installed but is in the catalog now).
        /// </summary>
        bool CanReloadDtm(ref string statusMessage);

        /// <summary>
        /// The DTM's comparison of its data with the device's, or null when it gives none.
        /// </summary>
        IDtmOnlineCompare GetOnlineCompare();

        /// <summary>
        /// The channels of this DTM that take <paramref name="child"/>.
        /// </summary>
        System.Collections.Generic.IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddOperation(IDtmProxy child);

        /// <summary>
        /// The channels of this DTM that take the DTM copied or cut last.
        /// </summary>
        System.Collections.Generic.IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddClipBoardNodeOperation();
    }
}
