/*
 * Defines two KRC I/O signal kinds on top of KrcIoSignal. The digital signal takes as its full
 * name the owner controller's relative path of its declaration. The analog signal is editable, has
 * IEC type REAL, and reads a ulong CalibrationFactor property from its resource list element when
 * it is created.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    using Syritia.Atom;
    using Syritia.ObjectStore;
    using Syritia.SignalConnection;
    using IOType = Syritia.SignalConnection.IOType;
    using IecType = Syritia.Atom.IecType;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.KrcSpecific;

    internal class IndependentKrcIoSignal : KrcIoSignal, IDigitalKrcSignal
    {
        public IndependentKrcIoSignal(KrcIoAdapterComponent owner, ISignalDeclaration signalDeclaration)
            : base(owner, signalDeclaration)
        {
            FullName = owner.DeviceController.RelativePath(signalDeclaration);
        }
        public override void Save(KrcIoAdapterComponent owner)
        {
            //Nothing to do at this level
        }
    }

    /// <summary>
    /// Class represent an analog signal.
    /// </summary>
    internal class AnalogKrcIoSignal : KrcIoSignal, IAnalogKrcSignal
    {
        public AnalogKrcIoSignal(IAtomsServices atomsServices, IResourceListDescription list, IResourceListElement item, IOType direction)
            : base(atomsServices, list, item, IecType.REAL, direction)
        {
            CalibrationFactor = atomsServices.GetProperty<ulong>(item, "CalibrationFactor");
        }

        public ulong CalibrationFactor
        {
            get;
            set;
        }

        public override bool CanEdit => true;

        public override void Save(KrcIoAdapterComponent owner)
        {
            // The base save runs first, and then the calibration factor is written back as a
            // separate property on the same Item.
            base.Save(owner);
            owner.AtomsServices.CreateProperty(Item, "CalibrationFactor", CalibrationFactor);
        }
    }
 }
