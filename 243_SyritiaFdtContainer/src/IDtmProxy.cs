using System.Collections.ObjectModel;
using System.Drawing;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A DTM as the container holds it: a node of the project tree and an entry of the DTM catalog.
    /// </summary>
    public interface IDtmProxy : IProjectNode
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

        ISyritiaFdtContainer SyritiaFdtContainer { get; }

        string SystemTag { get; }

        string Vendor { get; }

        string Version { get; }

        string XmlDtmInfo { get; }

        object Clone();

        object Clone(bool withChildren);

        void Disconnect();

        string GetParametersAsString();

        bool HasChildren();

        void InvokeDefaultStandardFunction();

        void InvokeFunction(IDtmFunction function);

        bool SetParameters(string parameters);

        void Remove(IDtmProxy dtmProxy);
    }
}
