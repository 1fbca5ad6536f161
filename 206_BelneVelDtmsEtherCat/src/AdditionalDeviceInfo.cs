/*
 * Gives this namespace an AdditionalDeviceInfo type that adds nothing to its common base.
 */
using BelneVel.Dtms.Base.UserInterface.Common;

namespace BelneVel.Dtms.EtherCat
{
	public class AdditionalDeviceInfo : Base.UserInterface.Common.AdditionalDeviceInfo
	{
	}
}
