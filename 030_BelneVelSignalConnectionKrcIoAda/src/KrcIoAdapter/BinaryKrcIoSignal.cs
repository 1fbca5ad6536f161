namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    using Syritia.Atom;
    using IOType = Syritia.SignalConnection.IOType;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.KrcSpecific;

    /// <summary>
    /// A binary input or output of the controller (a number read from or written to consecutive digital I/Os), one
    /// element of its binary resource list, with the parity its resource item names.
    /// </summary>
    internal class BinaryKrcIoSignal : KrcIoSignal, IBinaryKrcSignal
    {
        public BinaryKrcIoSignal(IAtomsServices atomsServices, IResourceListDescription list, IResourceListElement item, IOType direction)
            : base(atomsServices, list, item, IecType.INT, direction)
        {
            this.Parity = atomsServices.GetOptionalProperty(item, "Parity", Parity.None);
        }

        public Parity Parity { get; private set; }
    }
}
