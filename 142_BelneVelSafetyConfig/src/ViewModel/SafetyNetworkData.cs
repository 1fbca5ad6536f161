/*
 * Implements ISafetyNetworkData around a required common safety data object, rejecting null at
 * construction. The IP address, SNN date and SNN time properties return null.
 */
using System;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel
{
	public class SafetyNetworkData : ISafetyNetworkData
	{
		private readonly ICommonSafetyDataInternal commonSafetyDataInternal;

		public SafetyNetworkData(
			ICommonSafetyDataInternal commonSafetyDataInternal)
		{
			this.commonSafetyDataInternal = commonSafetyDataInternal ?? throw new ArgumentNullException(nameof(commonSafetyDataInternal));
		}

		public ITypedValueData<string> IpAddress => null;
		public ITypedValueData<string> SnnDate => null;
		public ITypedValueData<string> SnnTime => null;
	}
}
