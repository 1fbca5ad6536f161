/*
 * Compares the DeviceNet device settings of two gateway DTMs index by index. It serves as a source
 * of detailed differences and as a pipeline transform step. As a transform, it passes its boolean
 * input through unchanged when no difference exists, and returns false otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Devicenet;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces.Devicenet;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.DeviceNet.MergeServices
{
    internal class EtherCatDeviceNetSlaveControllerComparer : IDetailedComparison<bool>, ITransform<bool>
    {
        private readonly IEtherCatDevicenetMasterGatewayDtm source;
        private readonly IEtherCatDevicenetMasterGatewayDtm target;

        public EtherCatDeviceNetSlaveControllerComparer(IEtherCatDevicenetMasterGatewayDtm source, IEtherCatDevicenetMasterGatewayDtm target)
        {
            this.source = source;
            this.target = target;

        }

        /// <summary>
        /// Example: input true with one mismatching device gives false. Input false always stays
        /// false.
        /// </summary>
        public bool Execute(bool input)
        {
            // Any stops at the first yielded difference, so the full list is not built here.
            if (this.GetDetailChanges().Any())
            {
                return false;
            }

            return input;
        }

        public IEnumerable<IDifferenceInformation> GetDetailChanges()
        {
            // Pairing depends on the order in which Values enumerates each side. Devices are
            // matched by position, not by name or MAC ID.
            List<DevicenetDeviceSetting> sourceDevs = source.DeviceSettings.Values.ToList();
            List<DevicenetDeviceSetting> targetDevs = target.DeviceSettings.Values.ToList();

            for (int i = 0; i < sourceDevs.Count; i++)
            {
                // Example: with 3 source devices and 2 target devices, index 2 yields one
                // SourceOnly entry and the second loop yields nothing.
                if (i >= targetDevs.Count)
                {
                    yield return new DifferenceInformation(GetValueInfo(sourceDevs[i]), DifferenceInformationType.SourceOnly);
                    continue;
                }
                // Equality is whatever DevicenetDeviceSetting defines. Mismatched pairs are
                // labelled with the source device's name, with the target value given before the
                // source value.
                if (!sourceDevs[i].Equals(targetDevs[i]))
                {
                    yield return new DifferenceInformation(
                            sourceDevs[i].DeviceName,
                            GetValueInfo(targetDevs[i]),
                            GetValueInfo(sourceDevs[i]));
                }
            }

            // Only indices past the end of the source list are reported. Example: 2 source devices
            // and 4 target devices give TargetOnly entries for indices 2 and 3.
            for (int i = 0; i < targetDevs.Count; i++)
            {
                if (i >= sourceDevs.Count)
                {
                    yield return new DifferenceInformation(GetValueInfo(targetDevs[i]), DifferenceInformationType.TargetOnly);
                }
            }
        }

        public string Description => Resources.EtherCatSlaveControllerComparerDescription;

        private string GetValueInfo(DevicenetDeviceSetting deviceSetting)
        {
            // Builds comma-separated label: value pairs for name, MAC ID and active flag. The flag
            // prints as True or False.
            return $"{Resources.MergeNodeDeviceName}: {deviceSetting.DeviceName}, " +
                   $"{Resources.MacId}: {deviceSetting.MacId}, " +
                   $"{Resources.Active}: {deviceSetting.IsActive}";
        }

    }
}
