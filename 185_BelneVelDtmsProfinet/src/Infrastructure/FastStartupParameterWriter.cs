/*
 * Writes the FSU parameter data of a device's interface submodule and its application relation,
 * picking the record form or the AR block form from what the device access point declares.
 * WriteInterfaceSubmoduleParameters first stores the PDInterfaceFSUDataAdjust record. It then
 * calls WriteFastStartupLogic, which reads the speedup flag and the highest startup mode.
 * Depending on those, it writes or deletes the ARFSUDataAdjust record and clears or fills the AR's
 * FastStartupBlock, changing the passed submodule and AR in place.
 */
using System.Linq;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    internal class FastStartupParameterWriter : IFastStartupParameterWriter
    {
        private readonly IDeviceAccessPointItem dap;


        public FastStartupParameterWriter(IDeviceAccessPointItem deviceAccessPointItem)
        {
            dap = deviceAccessPointItem;
        }

        public void WriteInterfaceSubmoduleParameters(AR applicationRelation, SubModule subModule, IFastStartupParameters fsuParameters)
        {
            var interfaceFsuData = new PDInterfaceFSUDataAdjust(fsuParameters);
            subModule.EnforceRecordParamData(PnioObjectIndex.SubslotPDInterfaceFSUDataAdjust).recordData = interfaceFsuData.Write();

            WriteFastStartupLogic(dap, applicationRelation, subModule);
        }
        
        public static void WriteFastStartupLogic(
            IDeviceAccessPointItem deviceAccessPoint,
            AR applicationRelation,
            SubModule subModule)
        {
            // Both checks fall back to the least capable case: no declared speedup gives false,
            // and a missing startup mode list anywhere along the chain gives Legacy.
            var speedup = IsSpeedupParametrizationSupported(deviceAccessPoint);
            var startupMode = GetHighestStartupMode(deviceAccessPoint);

            // Legacy with speedup keeps the data in the ARFSUDataAdjust record and clears the AR
            // block. Every other combination deletes that record, so after this call the record
            // and a filled AR block never coexist.
            if (startupMode == StartupMode.Legacy && speedup)
            {
                var fastStartupParameter = subModule.EnforceRecordParamData(PnioObjectIndex.ARFSUDataAdjust);
                fastStartupParameter.fdt_name = string.Empty;

                var fastStartupBlock = new ARFSUDataAdjust();
                fastStartupParameter.recordData = fastStartupBlock.Write();

                ResetFastStartupBlock(applicationRelation);
            }
            else
            {
                subModule.DeleteRecordParamData(PnioObjectIndex.ARFSUDataAdjust);
            }

            // Without speedup an existing AR block is left as it was.
            if (startupMode == StartupMode.Advanced && speedup)
            {
                WriteApplicationRelationFsuBlock(applicationRelation);
            }
        }

        private static StartupMode GetHighestStartupMode(IDeviceAccessPointItem deviceAccessPoint)
        {            
            var startupMode = deviceAccessPoint.SystemDefinedSubmoduleList?.InterfaceSubmoduleItem?.ApplicationRelations?.StartupMode;
            return startupMode != null && startupMode.Contains(StartupMode.Advanced)
                ? StartupMode.Advanced
                : StartupMode.Legacy;
        }

        private static bool IsSpeedupParametrizationSupported(IDeviceAccessPointItem deviceAccessPoint)
        {
            var result = false;
            if (deviceAccessPoint.ParameterizationSpeedupSupportedSpecified)
            {
                result = deviceAccessPoint.ParameterizationSpeedupSupported;
            }

            return result;
        }

        private static void ResetFastStartupBlock(AR ar)
        {
            ar.FastStartupBlock = null;
            ar.fastStartupBlockSpecified = false;
        }

        private static void WriteApplicationRelationFsuBlock(AR applicationRelation)
        {
            if (applicationRelation.FastStartupBlock == null)
            {
                // Mode 1 is set only when the block is created; an existing block keeps its mode.
                applicationRelation.FastStartupBlock = new ARFSUBlock { fastStartupParameterMode = 1 };
            }

            // A fresh UUID is assigned on every call, even when the block already existed.
            applicationRelation.FastStartupBlock.fastStartupParameterUUID = System.Guid.NewGuid();
            applicationRelation.fastStartupBlockSpecified = true;
        }
    }
}
