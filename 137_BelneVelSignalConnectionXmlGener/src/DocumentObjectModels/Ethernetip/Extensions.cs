/*
 * Reads the adapter and scanner bus timeouts from a DTM's configuration as uint values, using
 * 20000 when a setting is absent.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip.EipioDriver1;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip
{
    internal static class Extensions
    {
        internal static uint AdapterBusTimeout(this IDtmProxy proxy)
        {
            string configItem = proxy.GetValue("AdapterBusTimeout", false);
            if (configItem == null)
            {
                return 20000;
            }

            // uint.Parse throws FormatException for empty or non-numeric text and
            // OverflowException for negative or too large values.
            return uint.Parse(configItem);
        }

        internal static uint ScannerBusTimeout(this IDtmProxy proxy)
        {
            string configItem = proxy.GetValue("ScannerBusTimeout", false);
            if (configItem == null)
            {
                return 20000;
            }

            return uint.Parse(configItem);
        }
    }
}
