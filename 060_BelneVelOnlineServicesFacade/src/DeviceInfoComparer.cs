/*
 * Treats two DeviceInfo values as equal when their BaseAddress strings match ordinally and with
 * case counted. Two nulls are equal. A null BaseAddress hashes to 0.
 */
using System.Collections.Generic;

using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade
{
	internal class DeviceInfoComparer : IEqualityComparer<DeviceInfo>
	{
		#region Public Methods

		public bool Equals(DeviceInfo x, DeviceInfo y)
		{
			if (ReferenceEquals(x, null))
				return ReferenceEquals(y, null);

			return !ReferenceEquals(y, null) && string.Equals(x.BaseAddress, y.BaseAddress);
		}

		public int GetHashCode(DeviceInfo obj)
		{
			return obj.BaseAddress?.GetHashCode() ?? 0;
		}

		#endregion Public Methods
	}
}
