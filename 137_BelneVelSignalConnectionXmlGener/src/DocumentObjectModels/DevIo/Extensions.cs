/*
 * Reads the port setting of a DTM as a ushort and returns 0 when the setting is absent.
 */
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.DevIo.DevIoDriver1;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.DevIo
{
    internal static class Extensions
    {
        internal static ushort GetPort(this IDtmProxy proxy)
        {
            string configItem = proxy.GetValue("Port", false);
            if (configItem == null)
            {
                return 0;
            }

            // ushort.Parse throws FormatException for empty or non-numeric text and
            // OverflowException for values outside 0 to 65535.
            return ushort.Parse(configItem);
        }
    }
}
