/*
 * Picks a signal information merger by provider type. A provider type containing the Sunrise
 * adapter name gets a SunriseSignalMerger that reads properties from the source controller and
 * reads and writes them on the target. Any other type gets null, and a null providerType throws on
 * Contains.
 */
using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.ModelConnections.Sunrise;

namespace BelneVel.FieldbusMerge.ModelConnections
{
    internal class SignalInformationMergerProvider : ISignalInformationMergerProvider
    {
        private readonly IDeviceController source;
        private readonly IDeviceController target;

        public SignalInformationMergerProvider(IDeviceController source, IDeviceController target)
        {
            this.target = target;
            this.source = source;
        }

        public ISignalInformationMerger GetSignalInformationMerger(string providerType)
        {
            if (providerType.Contains("SignalConnection.Adapter.SunriseIOAdapter"))
            {
                return new SunriseSignalMerger(new MergeObjectStorePropertyReaderWriter(new ObjectStorePropertyReader(this.source), new ObjectStorePropertyReaderWriter(this.target)));
            }

            return null;
        }
    }
}
