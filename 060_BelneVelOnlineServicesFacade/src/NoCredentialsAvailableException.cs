/*
 * Reports that no credentials were available to authenticate to a device. It is classed as a
 * client-not-authenticated fault. The device's display name is added to the error's message
 * arguments, and UserCancelled records whether the user cancelled.
 */
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.OnlineServicesFacade.Implementation;

namespace BelneVel.OnlineServicesFacade
{
	public class NoCredentialsAvailableException : OnlineServiceFaultException
	{
		public NoCredentialsAvailableException(DeviceInfo target) : this(target, false)
		{
		}

		public NoCredentialsAvailableException(DeviceInfo target, bool userCancelled) 
			: base(ExceptionSource.ClientNotAuthenticated, ErrorCode.NoCredentialsAvailable, new FullDeviceInfo(target), null)
		{
			UserCancelled = userCancelled;
			Error.MessageArguments.Add(TargetDevice.GetDisplayName());
		}

		public bool UserCancelled { get; private set; }
	}
}
