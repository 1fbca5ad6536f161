// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using EcCore;

namespace EcEniEngine
{
    public partial class EcEniFile
    {
        /// <summary>The device the file describes.</summary>
        public EcDevice Device { get; set; }

        /// <summary>
        /// The ENI description of a slave identity from the ESI devices read; when none was read, an
        /// invalid one (and, unless only tried, the engine's EsiInfoMissing notification).
        /// </summary>
        public EcEniSlave FindEsiSlave(uint vendorId, uint productCode, uint revisionNo, bool forTryOnly)
        {
            var device = EcEsiManager.FindCachedDevice(vendorId, productCode, revisionNo);
            if (device != null)
            {
                return device.ToEniSlave();
            }

            if (!forTryOnly)
            {
                this.errorHandler?.HandleEniEngineNotification(EcEniEngineCode.EcEniEngineCode_Eni_EsiInfoMissing, vendorId, productCode, revisionNo);
            }

            return new EcEniSlave(vendorId, productCode, revisionNo);
        }
    }
}
