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
        ReadOnlyCollection<IBusCategory> BusCategories { get; }

        string DeviceTypeId { get; }

        ReadOnlyCollection<IDtmProxy> DtmChildren { get; }

        DtmState DtmState { get; }

        DtmType DtmType { get; }

        object EncapsulatedObject { get; }

        ReadOnlyCollection<IDtmSignal> FieldbusSignals { get; }

        IDtmFunctions Functions { get; }

        bool HideUnusedChannels { get; set; }

        bool HideUsedChannels { get; set; }

        Icon Icon { get; set; }

        bool IsNodeExpanded { get; set; }

        string OriginalName { get; }

        ISyritiaFdtContainer SyritiaFdtContainer { get; }

        string SystemTag { get; }

        string Version { get; }

        void Disconnect();

        bool HasChildren();

        void InvokeDefaultStandardFunction();

        void InvokeFunction(IDtmFunction function);
    }
}
