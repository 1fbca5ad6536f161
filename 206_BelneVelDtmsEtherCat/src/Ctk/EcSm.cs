/*
 * Holds one settable sync manager type.
 */
using EcCore;

using EcEniEngine.Extensions;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	using EcCore;

	public class EcSm
	{
		public ESyncManagerType SmType { get; set; }
	}
}
