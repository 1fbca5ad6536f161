/*
 * Compares the Profibus device settings of two EtherCAT-to-Profibus gateway DTMs position by
 * position and lists each difference. Settings are read from each DTM's DeviceSettings in
 * enumeration order, so devices are matched by index, not by name or ID. Execute reduces the
 * detail list to a single yes/no result.
 */
using BelneVel.CoreUtil.Diagnostics;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces.Profibus;
using BelneVel.Dtms.Common.Profibus;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeServices
{
    internal class EtherCatProfibusSlaveControllerComparer : IDetailedComparison<bool>
    {
        private readonly IEtherCatProfibusMasterGatewayDtm source;

        private readonly IEtherCatProfibusMasterGatewayDtm target;

        public EtherCatProfibusSlaveControllerComparer(
            IEtherCatProfibusMasterGatewayDtm source,
            IEtherCatProfibusMasterGatewayDtm target)
        {
            this.source = source;
            this.target = target;
        }

        public bool Execute(bool input)
        {
            // The input is ignored, and Any stops at the first difference found.
            if (this.GetDetailChanges().Any())
            {
                return false;
            }

            return true;
        }

        public IEnumerable<IDifferenceInformation> GetDetailChanges()
        {
            var sourceDevs = new List<ProfibusDeviceSetting>();
            var targetDevs = new List<ProfibusDeviceSetting>();

            // A null DTM contributes an empty list, so every entry on the other side is reported
            // as missing or extra.
            if (source != null)
            {
                foreach (var device in source.DeviceSettings)
                {
                    sourceDevs.Add(device.Value);
                }
            }

            if (target != null)
            {
                foreach (var device in target.DeviceSettings)
                {
                    targetDevs.Add(device.Value);
                }
            }

            // Indices present on both sides are compared with Equals; a source entry past the end
            // of the target list is FileMissing. Example: with 3 source and 2 target devices,
            // indices 0 and 1 are compared and index 2 is FileMissing.
            for (int i = 0; i < sourceDevs.Count; i++)
            {
                if (i >= targetDevs.Count)
                {
                    yield return new DifferenceInformation(this.GetValueInfo(sourceDevs[i]), DifferenceInformationType.FileMissing);
                    continue;
                }

                if (!sourceDevs[i].Equals(targetDevs[i]))
                {
                    // The entry is named by the source device's name, with the target description
                    // first and the source description second.
                    yield return new DifferenceInformation(sourceDevs[i].DeviceName, this.GetValueInfo(targetDevs[i]), this.GetValueInfo(sourceDevs[i]));
                }
            }

            // This loop only reports target entries beyond the source count, as FileGreater. With
            // 2 source and 4 target devices, those are indices 2 and 3.
            for (int i = 0; i < targetDevs.Count; i++)
            {
                if (i >= sourceDevs.Count)
                {
                    yield return new DifferenceInformation(this.GetValueInfo(targetDevs[i]), DifferenceInformationType.FileGreater);
                }
            }
        }

        public string Description { get => Resources.EtherCatSlaveControllerComparerDescription; }

        private string GetValueInfo(ProfibusDeviceSetting deviceSetting)
        {
            // Builds the text for one setting from localized labels, showing its name, ID and
            // active flag.
            return $"{Resources.MergeNodeDeviceName}: {deviceSetting.DeviceName}, {Resources.MacId}: {deviceSetting.DeviceId}, {Resources.Active}: {deviceSetting.IsActive}";
        }
    }
}
