/*
 * Exposes the FSoE and PROFIsafe identifiers of a required device management object, plus their
 * active flags. Every property reads the wrapped object at access time, so values reflect its
 * current state rather than a snapshot.
 */
using System;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel
{
	public class SafetyIdData : ISafetyIdData
	{
		private readonly ISafetyDeviceManagementData deviceManagementData;

		public SafetyIdData(ISafetyDeviceManagementData deviceManagementData)
		{
			this.deviceManagementData = deviceManagementData ?? throw new ArgumentNullException(nameof(deviceManagementData));
		}

		public ISafetyIdValueData FsoeId => deviceManagementData.FsoeId;
		public ISafetyIdValueData ProfisafeId => deviceManagementData.ProfisafeId;

		public bool FsoeIsActive => deviceManagementData.FsoeId.IsActive;
		public bool ProfisafeIsActive => deviceManagementData.ProfisafeId.IsActive;
	}
}
