/*
 * Holds display names and IEC data types for a source signal and its destination, as one pair.
 */
using Syritia.SignalConnection;

namespace LanviTix.FieldBus.Wov.Implementation
{
    internal class SignalPair
    {
        public string DisplayNameSource { get; set; }
        public string DisplayNameDestination { get; set; }
        public IecType DataTypeSource { get; set; }
        public IecType DataTypeDestination { get; set; }
    }
}
