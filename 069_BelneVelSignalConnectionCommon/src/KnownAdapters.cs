/*
 * Holds the names that identify five signal adapters: three are fully qualified type names and two
 * are short names.
 */
namespace BelneVel.SignalConnection.Common
{
   public class KnownAdapters
    {
        public const string FdtAdapterName = "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";
        public const string KrcIoAdapterName = "KrcIoAdapter";
        public const string KrcVariablesAdapterName = "KrcVariablesAdapter";
        public const string RsiAdapterName = "BelneVel.RsiIoAdapter.SignalProvider.RsiIoAdapterSignalProvider";
        public const string MpAdapterName = "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter";
    }
}
