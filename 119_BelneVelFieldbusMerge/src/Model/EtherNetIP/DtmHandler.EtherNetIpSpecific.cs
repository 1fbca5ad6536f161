/*
 * Treats two local EtherNet/IP slave device infos as equal when their DeviceIndex values match, so
 * sets, dictionaries and Distinct see them as one device whatever their other properties.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    public class EtherNetIpLocalSlaveDeviceInfoComparer : IEqualityComparer<IEtherNetIpLocalSlaveDeviceInfo>
    {
        public bool Equals(IEtherNetIpLocalSlaveDeviceInfo x, IEtherNetIpLocalSlaveDeviceInfo y)
        {
            // Both arguments are dereferenced, so neither may be null.
            return x.DeviceIndex == y.DeviceIndex;
        }

        public int GetHashCode(IEtherNetIpLocalSlaveDeviceInfo dev)
        {
            return dev.DeviceIndex.GetHashCode();
        }
    }
}
