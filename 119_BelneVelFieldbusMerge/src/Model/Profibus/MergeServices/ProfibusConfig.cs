/*
 * Reads Profibus settings from an active DTM and writes another configuration's settings into it.
 * The parameter root is read once at construction, while the variables, internal topology and
 * master-slave buses are fetched from the DTM on every property access. Save copies these three
 * parts of the given config into that root and then saves the DTM.
 */
using System.Collections.Generic;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Profibus.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeServices
{
    internal class ProfibusConfig : IProfibusConfig
    {
        private readonly IActiveDtmTreeNode activeDtm;
        private readonly DTMParameterRoot paremeterRoot;

        internal ProfibusConfig(IActiveDtmTreeNode dtm)
        {
            activeDtm = dtm;
            paremeterRoot = dtm.GetDtmParameterRoot();
        }

        public DtmVariables DtmVariables => activeDtm.GetDtmVariables();

        public InternalTopology InternalTopology => activeDtm.GetInternalTopology();

        public IList<MasterSlaveBus> MasterSlaveBus => activeDtm.GetMasterSlaveBusses();

        public static IEqualityComparer<ProfibusConfig> ProfibusConfigComparer { get; } = new ProfibusConfigEqualityComparer();

        public bool Save(IProfibusConfig config)
        {
            var dtmDevice = paremeterRoot.DtmDevice;
            UpdateMasterSlaveBuses(dtmDevice.BusInformation, config.MasterSlaveBus);
            dtmDevice.InternalTopology = config.InternalTopology;
            dtmDevice.ExportedVariables.fdt_DtmVariables.DtmVariable = config.DtmVariables.DtmVariable;

            return activeDtm.Save();
        }

        private static void UpdateMasterSlaveBuses(IList<BusInformation> targetBusInformations, IList<MasterSlaveBus> sourceMasterSlaveBusses)
        {
            // Buses are matched by index. With three target bus entries and two source buses,
            // entries 0 and 1 get source buses 0 and 1, and entry 2 is cleared to null; source
            // buses past the target count are dropped.
            for (int i = 0; i < targetBusInformations.Count; i++)
            {
                if (sourceMasterSlaveBusses.Count - 1 < i)
                {
                    targetBusInformations[i].MasterSlaveBus = null;
                }
                else
                {
                    targetBusInformations[i].MasterSlaveBus = sourceMasterSlaveBusses[i];
                }
            }
        }
    }
}
