/*
 * Maps numeric EtherNet/IP difference ids to localized display captions from the project's
 * resources, and falls back to the id itself as text when no caption is defined.
 */
using BelneVel.FieldbusMerge.Properties;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    internal class EtherNetIpResources
    {
        /// <summary>
        /// A static lookup with no state; each call is a single switch over the exact id value.
        /// </summary>
        public static string GetEnetIpResourceText(uint id)
        {
            // The listed ids fall into three sets: multiples of 0x100 from 0x100 to 0xB00,
            // multiples of 0x10 from 0x20 to 0x70, and large values from 0x10000000 to 0x30000001.
            // Only these exact values match, so any other id falls through to the fallback.
            switch (id)
            {
                //DeviceName
                case 0x100:
                    return Resources.DiffEtherNetIpDeviceName;
                //DeviceNumber
                case 0x200:
                    return Resources.DiffEtherNetIpDeviceNumber;
                //Comment
                case 0x300:
                    return Resources.DiffEtherNetIpComment;
                //Enable
                case 0x400:
                    return Resources.DiffEtherNetIpActivation;
                //HealthOffset
                case 0x500:
                    return Resources.DiffEtherNetIpHealtOffset;
                //ErrorstateBitEnabled
                case 0x10000000:
                    return Resources.DiffEtherNetIpBusErrorBitEnabled;
                //ErrorstateBitOffset
                case 0x20000000:
                    return Resources.DiffEtherNetIpBusErrorBitOffset;
                //InputInstance
                case 0x600:
                    return Resources.DiffEtherNetIpInputInstance;
                //OutputInstance
                case 0x700:
                    return Resources.DiffEtherNetIpOutputInstance;
                //ConfigurationInstance
                case 0x800:
                    return Resources.DiffEtherNetIpConfigurationInstance;
                //InputSize
                case 0x900:
                    return Resources.DiffEtherNetIpInputSize;
                //OutputSize
                case 0xA00:
                    return Resources.DiffEtherNetIpOutputSize;
                //ConfigurationSize
                case 0xB00:
                    return Resources.DiffEtherNetIpConfigurationSize;
                //ReleaseSafetyInputsData410
                case 0x30000000:
                    return Resources.DiffEtherNetIpInputOutputSize;
                //ModifySafetyInputs
                case 0x30000001:
                    return Resources.DiffEtherNetIpAllowModificationOfSaftyInstance;
                //ScannerIpAddress
                case 0x20:
                    return Resources.DiffEtherNetIpScannerIpAddress;
                //GatewayIpAddress
                case 0x30:
                    return Resources.DiffEtherNetIpGatewayIpAddress;
                //SubnetworkMask
                case 0x40:
                    return Resources.DiffEtherNetIpSubNetworkMask;
                //NicIpAddress
                case 0x50:
                    return Resources.DiffEtherNetIpNicIpAddress;
                //TimeoutFactorAdapterBus
                case 0x60:
                    return Resources.DiffEtherNetIpAdapterBusTimeout;
                //TimeoutFactorScannerBus
                case 0x70:
                    return Resources.DiffEtherNetIpScannerBusTimeout;
            }
            // Unknown ids come back in decimal, not hex: 0x1000 becomes "4096" and 0x530 becomes
            // "1328".
            return id.ToString();
        }
    }
}
