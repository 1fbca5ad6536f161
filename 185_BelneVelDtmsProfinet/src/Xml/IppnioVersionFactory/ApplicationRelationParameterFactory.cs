using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;

namespace BelneVel.Dtms.Profinet.Xml.IppnioVersionFactory
{
    /// <summary>
    /// Factory class for creating ApplicationRelationParameters.
    /// </summary>
    internal class ApplicationRelationParameterFactory : IApplicationRelationParameterFactory
    {
        /// <summary>
        /// Check if at least one peer could be reached.
        /// </summary>
        private const int AllowedCountOfPeersToCheck = 1;

        /// <summary>
        /// Record index of the AR fast startup data adjust record.
        /// </summary>
        private const ushort ArFsuDataAdjustIndex = 0xE050;

        /// <summary>
        /// Record index of the PD interface fast startup data adjust record.
        /// </summary>
        private const ushort PdInterfaceFsuDataAdjustIndex = 0x8090;

        /// <summary>
        /// Version of the receiving controller, fixed at construction; it decides whether port data
        /// check records are emitted for submodules.
        /// </summary>
        private readonly Version controllerVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationRelationParameterFactory"/> class.
        /// </summary>
        /// <param name="controller">Version of the LANDALIA Controller receiving the XML.</param>
        internal ApplicationRelationParameterFactory(Version controller)
        {
            this.controllerVersion = controller;
        }

        /// <summary>
        /// Creates the array of <see cref="ApplicationRelationParameters"/>.
        /// </summary>
        /// <param name="modules">List of Modules.</param>
        /// <param name="fsuTimeout">Fast startup timeout.</param>
        /// <returns>Application relation parameters.</returns>
        public ApplicationRelationParameter[] CreateApplicationRelationParameters(IEnumerable<Module> modules, ushort fsuTimeout)
        {
            // Records keep input order: modules, then submodules, with a submodule's port data
            // check record ahead of its own records.
            var applicationRelationParameter = new List<ApplicationRelationParameter>();

            foreach (var module in modules)
            {
                foreach (var subModule in module.SubModuleList)
                {
                    // Controllers below 8.5 never receive a port data check record, even when a
                    // partner connection is configured.
                    if (this.controllerVersion.IsHigherThanOrEqualTo85())
                    {
                        // Only a submodule with exactly one partner connection gets a check; none,
                        // several or a null list produce no record.
                        if (subModule.PartnerConnections?.Count == AllowedCountOfPeersToCheck)
                        {
                            var pdPortDataCheckParameters = CreatePdPortDataCheckParameter(module.slotNumber, subModule.subSlotNumber, subModule.PartnerConnections.First());
                            applicationRelationParameter.Add(pdPortDataCheckParameters);
                        }
                    }
                    // A submodule that does not specify full access is treated as having it; only
                    // an explicit false excludes its records.
                    if (subModule.fullAccess || (subModule.fullAccessSpecified == false))
                    {
                        foreach (RecordParamData recordParamData in subModule.RecordParamDataList)
                        {
                            // Null or empty record data is skipped, so an index with no payload
                            // never reaches the controller.
                            if ((recordParamData.recordData != null) && (recordParamData.recordData.Length > 0))
                            {
                                // With a fast startup timeout of zero, both fast startup adjust
                                // records are left out while all other records pass through.
                                if (fsuTimeout == 0 && IsFastStartupRecord(recordParamData))
                                {
                                    continue;
                                }

                                applicationRelationParameter.Add(new ApplicationRelationParameter
                                {
                                    Index = recordParamData.index,
                                    Data = recordParamData.recordData,
                                    SlotNumber = module.slotNumber,
                                    SubSlotNumber = subModule.subSlotNumber
                                });
                            }
                        }
                    }
                }
            }

            return applicationRelationParameter.ToArray();
        }

        /// <summary>
        /// Builds a port data check record expecting the given partner port on the given partner
        /// station, addressed to the same slot and subslot.
        /// </summary>
        private static ApplicationRelationParameter CreatePdPortDataCheckParameter(ushort slotNumber, ushort subSlotNumber, PartnerConnection partnerConnection)
        {
            // The partner station name is passed on in its Punycode form, not as entered.
            var nos = new ProfinetNameOfStation(partnerConnection.PartnerStationName);
            var peerToCheck = new CheckPeer(partnerConnection.PartnerPortName, nos.Punycode);
            var pdPortDataCheck = new PortDataCheck(slotNumber, subSlotNumber, peerToCheck);
            return new ApplicationRelationParameter { Index = (ushort)PnioObjectIndex.SubslotPDPortDataCheck, Data = pdPortDataCheck.Write(), SlotNumber = slotNumber, SubSlotNumber = subSlotNumber };
        }

        /// <summary>
        /// Used to leave out the fast startup records when no fast startup timeout is configured.
        /// </summary>
        /// <param name="record">
        /// The <see cref="RecordParamData"/> to be checked.
        /// </param>
        /// <returns>
        /// True if this parameter belongs to a fast startup record.
        /// </returns>
        private static bool IsFastStartupRecord(RecordParamData record)
        {
            return (record.index == ArFsuDataAdjustIndex) || (record.index == PdInterfaceFsuDataAdjustIndex);
        }
    }
}
