/*
 * Maps signal adapter type names to the KnownAdapter enumeration and sorts adapters into
 * application and non-application kinds. GetAdapter compares against the name constants at the
 * bottom of the class and returns None for unknown names.
 */
using System;

namespace BelneVel.PartialProjectHandler.Shared
{
    public class KnownAdapters
    {
        public static KnownAdapter GetAdapter(string adapterName)
        {
            // Exact, case-sensitive matches on the full adapter name are tried first.
            switch (adapterName)
            {
                case SunriseAdapterName:
                    return KnownAdapter.Sunrise;
                case FdtAdapterName:
                    return KnownAdapter.Fdt;
                case RSIAdapterName:
                    return KnownAdapter.Rsi;
                case KrcIoAdapterName:
                    return KnownAdapter.KrcIo;
                case KrcVariablesAdapterName:
                    return KnownAdapter.KrcVariable;
                case MpAdapterName:
                    return KnownAdapter.Multiprog;
                default:
                    // A name that only ends with the Sunrise adapter name, for example one with an
                    // extra prefix, still counts as Sunrise; null and empty names fall through to
                    // None.
                    if (!String.IsNullOrEmpty(adapterName) && (adapterName.EndsWith(SunriseAdapterName)))
                    {
                        return KnownAdapter.Sunrise;
                    }
                    break;
            }
            return KnownAdapter.None;
        }

        public static bool IsApplication(KnownAdapter adapter)
        {
            // Fdt, KrcIo, KrcVariable and Multiprog are non-application adapters; every other
            // value, None, Sunrise and Rsi included, returns true.
            switch (adapter)
            {
                case KnownAdapter.Fdt:
                case KnownAdapter.KrcIo:
                case KnownAdapter.KrcVariable:
                case KnownAdapter.Multiprog:
                    return false;
                default:
                    return true;
            }
        }
        public const string FdtAdapterName = "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";
        public const string KrcIoAdapterName = "KrcIoAdapter";
        public const string KrcVariablesAdapterName = "KrcVariablesAdapter";
        public const string MpAdapterName = "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter";
        public const string RSIAdapterName = "RsiIoAdapter.SignalProvider.RsiIoAdapterSignalProvider";
        public const string SunriseAdapterName = "SignalConnection.Adapter.SunriseIOAdapter";
    }
}
