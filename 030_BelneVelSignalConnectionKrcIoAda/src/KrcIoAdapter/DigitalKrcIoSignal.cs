namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    using Syritia.Atom;
    using IOType = Syritia.SignalConnection.IOType;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.SignalConnection.Common.KrcSpecific;

    /// <summary>
    /// A digital input or output of the controller ($IN / $OUT), one element of its digital resource list.
    /// </summary>
    internal class DigitalKrcIoSignal : KrcIoSignal, IDigitalKrcSignal
    {
        public DigitalKrcIoSignal(IAtomsServices atomsServices, IResourceListDescription list, IResourceListElement item, IOType direction)
            : base(atomsServices, list, item, IecType.BOOL, direction)
        {
        }
    }
}
