/*
 * Holds a snapshot of one EtherNet/IP local slave's parameters and compares two such snapshots for
 * a merge. The constructor reads a fixed list of parameter ids through a provider into
 * DeviceParams and derives IsActive from the activation entry. The static methods take a target
 * and a source snapshot. GetDifferentParams walks both dictionaries and yields one difference per
 * mismatch, GetDifferenceInformation filters those by kind, and HasSameInformation treats any
 * yielded difference as inequality. Description strings are turned into values by the given value
 * provider or, when it is null, by EtherNetIpParameterValueProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    /// <inheritdoc />
    public class EtherNetIpLocalSlaveDeviceInfo : IEtherNetIpLocalSlaveDeviceInfo
    {
        /// <summary>
        /// Supplies parameter descriptions and converts descriptions to values. It is used only by
        /// GetDeviceParams and UpdateActivateFlag, which run only from the constructor.
        /// </summary>
        private readonly IEtherNetIpLocalSlaveParameterProvider localSlaveParameterProvider;

        public EtherNetIpLocalSlaveDeviceInfo(uint deviceIndex, IEtherNetIpLocalSlaveParameterProvider localSlaveParameterProvider)
        {
            // The provider and DeviceIndex must be assigned first because GetDeviceParams reads
            // both. UpdateActivateFlag must come after DeviceParams is filled, because it looks up
            // the activation entry there.
            this.localSlaveParameterProvider = localSlaveParameterProvider;
            DeviceIndex = deviceIndex;
            DeviceParams = GetDeviceParams();
            UpdateActivateFlag();
        }

        public uint DeviceIndex { get; }

        /// <summary>
        /// Maps each id from ParametersIds to its description string as read at construction. A
        /// value can be null when the provider has no description, and the dictionary is never
        /// refreshed afterwards.
        /// </summary>
        public Dictionary<uint, string> DeviceParams { get; }

        public bool IsActive { get; private set; }

        /// <summary>
        /// Fixed set of 15 parameter ids that is queried for every slave; the iterator is
        /// enumerated anew on each access.
        /// </summary>
        private static IEnumerable<uint> ParametersIds
        {
            get
            {
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_DEVICE_NAME;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_DEVICE_NUMBER;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_DEVICE_COMMENT;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_DEVICE_ACTIVATION;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_CONNECTION_HEALT_OFFSET;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_BUS_ERROR_BIT_ENABLED;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_BUS_ERROR_BIT_OFFSET;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_INPUT_INSTANCE;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_OUTPUT_INSTANCE;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_CONFIGURATION_INSTANCE;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_INPUT_SIZE;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_OUTPUT_SIZE;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_CONFIGURATION_SIZE;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSAFETYSLAVE_INPUT_OUTPUT_SIZE;
                yield return EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_ALLOW_MODIFICATION_OF_SAFETY_INSTANCE;
            }
        }

        /// <inheritdoc />
        public static IEnumerable<IDifferenceInformation> GetDifferenceInformation(Predicate<DifferenceInformationType> filter,IEtherNetIpLocalSlaveDeviceInfo targetLocalSlaveInfo, IEtherNetIpLocalSlaveDeviceInfo sourceLocalSlaveInfo, IEtherNetIpLocalSlaveParameterValueProvider localSlaveParameterValueProvider)
        {
            // A fresh factory is created per call. The sequence is lazy, so nothing is compared
            // until the caller enumerates it. The filter sees each difference's DiffType, so a
            // predicate accepting only Added drops Removed and changed entries.
            DiffFactory diffFactory = new DiffFactory(new ResourceCollector());
            foreach (IDifferenceInformation item in GetDifferentParams(targetLocalSlaveInfo, sourceLocalSlaveInfo, localSlaveParameterValueProvider, diffFactory))
            {
                if (filter(item.DiffType))
                {
                    yield return item;
                }
            }
        }

        /// <inheritdoc />
        public static bool HasSameInformation(IEtherNetIpLocalSlaveDeviceInfo targetLocalSlaveInfo, IEtherNetIpLocalSlaveDeviceInfo sourceLocalSlaveInfo, IEtherNetIpLocalSlaveParameterValueProvider localSlaveParameterValueProvider)
        {
            // Two missing slaves count as equal, and exactly one missing slave counts as
            // different.
            if (targetLocalSlaveInfo == null && sourceLocalSlaveInfo == null)
            {
                return true;
            }

            if (targetLocalSlaveInfo == null || sourceLocalSlaveInfo == null)
            {
                return false;
            }

            // Equality is checked with the arguments in both orders. HasAllParams is true only
            // when GetDifferentParams yields nothing for that order.
            if (!HasAllParams(targetLocalSlaveInfo, sourceLocalSlaveInfo, localSlaveParameterValueProvider))
            {
                return false;
            }

            if (!HasAllParams(sourceLocalSlaveInfo, targetLocalSlaveInfo, localSlaveParameterValueProvider))
            {
                return false;
            }

            return true;
        }

        private static bool AreSameValues(string p1, string p2, IEtherNetIpLocalSlaveParameterValueProvider localSlaveParameterValueProvider)
        {
            // Raw strings are compared first, and two nulls match here. If they differ, both are
            // converted to values and compared, so two different descriptions that convert to the
            // same value count as equal.
            if (string.Equals(p1, p2))
            {
                return true;
            }

            string val1 = GetValueFromDescription(p1, localSlaveParameterValueProvider);
            string val2 = GetValueFromDescription(p2, localSlaveParameterValueProvider);
            return string.Equals(val1, val2);
        }

        /// <summary>
        /// Yields differences for the target's keys first, then for keys found only in the source.
        /// Each difference is named by the localized resource text for its parameter id.
        /// </summary>
        private static IEnumerable<IDifferenceInformation> GetDifferentParams(IEtherNetIpLocalSlaveDeviceInfo targetSlaveInfo, IEtherNetIpLocalSlaveDeviceInfo sourceSlaveInfo, IEtherNetIpLocalSlaveParameterValueProvider localSlaveParameterValueProvider, IDiffFactory<IDifferenceInformation> diffFactory)
        {
            foreach (var kvp in targetSlaveInfo.DeviceParams)
            {
                string devParam;
                // Differences between parameters values  
                if (!sourceSlaveInfo.DeviceParams.TryGetValue(kvp.Key, out devParam))
                {
                    // A key missing from the source yields Added with the target's converted
                    // value. devParam is then null, and the value comparison below still runs for
                    // this key.
                    yield return diffFactory.CreateDiff(new LocalizedNameAttribute(null, null, EtherNetIpResources.GetEnetIpResourceText(kvp.Key)), GetValueFromDescription(kvp.Value, localSlaveParameterValueProvider), DifferenceInformationType.Added);
                }

                if (!AreSameValues(kvp.Value, devParam, localSlaveParameterValueProvider))
                {
                    // sourceVal holds the converted value from targetSlaveInfo and trgVal the one
                    // from sourceSlaveInfo. An empty first value yields Removed with the second,
                    // an empty second value yields Added with the first, and otherwise a change
                    // diff gets the first value and then the second.
                    var sourceVal = GetValueFromDescription(kvp.Value, localSlaveParameterValueProvider);
                    var trgVal = GetValueFromDescription(devParam, localSlaveParameterValueProvider);
                    if (string.IsNullOrEmpty(sourceVal))
                    {
                        yield return diffFactory.CreateDiff(new LocalizedNameAttribute(null, null, EtherNetIpResources.GetEnetIpResourceText(kvp.Key)), trgVal, DifferenceInformationType.Removed);
                    }
                    else if (string.IsNullOrEmpty(trgVal))
                    {
                        yield return diffFactory.CreateDiff(new LocalizedNameAttribute(null, null, EtherNetIpResources.GetEnetIpResourceText(kvp.Key)), sourceVal, DifferenceInformationType.Added);
                    }
                    else
                    {
                        yield return diffFactory.CreateDiff(new LocalizedNameAttribute(null, null, EtherNetIpResources.GetEnetIpResourceText(kvp.Key)), sourceVal, trgVal);
                    }
                }
            }
            // Keys present only in the source yield Removed with the source's converted value.
            // Keys found in both were already handled by the first loop.
            foreach (var item in sourceSlaveInfo.DeviceParams)
            {
                string param;
                if (!targetSlaveInfo.DeviceParams.TryGetValue(item.Key, out param))
                {
                    yield return
                        diffFactory.CreateDiff(new LocalizedNameAttribute(null, null, EtherNetIpResources.GetEnetIpResourceText(item.Key)),
                            GetValueFromDescription(item.Value, localSlaveParameterValueProvider), DifferenceInformationType.Removed);
                }
            }
        }

        private static string GetValueFromDescription(string p1, IEtherNetIpLocalSlaveParameterValueProvider localSlaveParameterValueProvider)
        {
            // Without a value provider the static converter is used, so callers may pass null for
            // the provider.
            if (localSlaveParameterValueProvider == null)
            {
                return EtherNetIpParameterValueProvider.GetValueFromDescription(p1);
            }

            return localSlaveParameterValueProvider.GetValueFromDescription(p1);
        }

        private static bool HasAllParams(IEtherNetIpLocalSlaveDeviceInfo slaveInfo1, IEtherNetIpLocalSlaveDeviceInfo slaveInfo2, IEtherNetIpLocalSlaveParameterValueProvider localSlaveParameterValueProvider)
        {
            // Any() stops at the first yielded difference, so the lazy comparison runs only as far
            // as needed.
            return !GetDifferentParams(slaveInfo1, slaveInfo2, localSlaveParameterValueProvider, new DiffFactory(new ResourceCollector())).Any();
        }

        private Dictionary<uint, string> GetDeviceParams()
        {
            Dictionary<uint, string> paramDic = new Dictionary<uint, string>();
            foreach (var paraID in ParametersIds)
            {
                // The indexer assignment keeps one entry per id, so every id in ParametersIds
                // becomes a key even when the provider returns null.
                paramDic[paraID] = localSlaveParameterProvider.GetLocalSlaveParameter(DeviceIndex, paraID);
            }

            return paramDic;
        }

        private void UpdateActivateFlag()
        {
            string activateDesc;
            // GetDeviceParams adds the activation id, so the lookup finds it. A missing key would
            // leave the slave inactive.
            if (!DeviceParams.TryGetValue(EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSLAVE_DEVICE_ACTIVATION, out activateDesc))
            {
                IsActive = false;
                return;
            }

            int activeIndex;
            // A failed parse, including one on a null value, leaves activeIndex at 0. Only a
            // converted value of exactly 1 marks the slave active: "1" gives true, while "0" or ""
            // gives false.
            int.TryParse(localSlaveParameterProvider.GetValueFromDescription(activateDesc), out activeIndex);

            IsActive = activeIndex == 1;
        }
    }
}
