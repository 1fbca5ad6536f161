using System;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;

namespace BelneVel.Dtms.Profinet.Xml.IppnioVersionFactory
{
    /// <summary>
    /// Responsible for generating PDInterfaceAdjustData
    /// </summary>
    internal class InterfaceRecordGenerator
    {
        /// <summary>
        /// Version of the receiving controller; it gates the PD interface adjust record.
        /// </summary>
        private readonly Version controllerVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceRecordGenerator"/> class.
        /// </summary>
        /// <param name="controller">Version of the LANDALIA Controller receiving the XML.</param>
        internal InterfaceRecordGenerator(Version controller)
        {
            this.controllerVersion = controller;
        }

        /// <summary>
        /// Generates the interface module PD interface adjust.
        /// </summary>
        /// <param name="interfaceSubModule">The interface sub module.</param>
        /// <param name="multipleInterfaceSupported">if set to <c>true</c> [multiple interface supported].</param>
        /// <param name="nameOfStationSupport">if set to <c>true</c> [name of station support].</param>
        internal void GeneratePdInterfaceAdjust(SubModule interfaceSubModule, bool multipleInterfaceSupported, bool nameOfStationSupport)
        {
            // The PD interface adjust record is written only when multiple interfaces are
            // supported and the controller is at 8.3.6 or above.
            if (multipleInterfaceSupported)
            {
                if (this.controllerVersion.IsHigherThanOrEqualTo836())
                {
                    WriteInterfaceRecord(interfaceSubModule, PnioObjectIndex.SubslotPDInterfaceAdjust, nameOfStationSupport);
                }
            }
        }

        /// <summary>
        /// Generates the PD interface MRP data adjust.
        /// </summary>
        /// <param name="interfaceSubModule">The interface sub module.</param>
        /// <param name="mediaRedundancySupported">if set to <c>true</c> [media redundancy supported].</param>
        internal void GeneratePdInterfaceMrpDataAdjust(SubModule interfaceSubModule, bool mediaRedundancySupported)
        {
            if (mediaRedundancySupported)
            {
                WriteInterfaceRecord(interfaceSubModule, PnioObjectIndex.SubslotPDInterfaceMrpDataAdjust);
            }
        }

        /// <summary>
        /// Generates the PD interface MRP data check.
        /// </summary>
        /// <param name="interfaceSubModule">The interface sub module.</param>
        /// <param name="mediaRedundacySupported">if set to <c>true</c> [media redundacy supported].</param>
        internal void GeneratePdInterfaceMrpDataCheck(SubModule interfaceSubModule, bool mediaRedundacySupported)
        {
            if (mediaRedundacySupported)
            {
                WriteInterfaceRecord(interfaceSubModule, PnioObjectIndex.SubslotPDInterfaceMrpDataCheck);
            }
        }

        /// <summary>
        /// Gets the record for the index from the submodule, creating it if needed, then overwrites
        /// its data with freshly encoded content.
        /// </summary>
        private static void WriteInterfaceRecord(SubModule subModule, PnioObjectIndex pnioIndex, bool nameOfStationSupport = false)
        {
            var recordParamData = subModule.EnforceRecordParamData(pnioIndex);

            IRecordDataWrite recordDataWrite = null;
            switch (pnioIndex)
            {
                case PnioObjectIndex.SubslotPDInterfaceMrpDataCheck:
                    recordDataWrite = new PDInterfaceMrpDataCheck();
                    break;
                case PnioObjectIndex.SubslotPDInterfaceMrpDataAdjust:
                    recordDataWrite = new PDInterfaceMrpDataAdjust();
                    break;
                case PnioObjectIndex.SubslotPDInterfaceAdjust:
                    recordDataWrite = new PDInterfaceAdjust(nameOfStationSupport);
                    break;
            }

            // An index without an encoder leaves the record's data as it was.
            if (recordDataWrite != null)
            {
                recordParamData.recordData = recordDataWrite.Write();
            }
        }
    }
}
