/*
 * Adds a flag that is kept only in memory, because it has no DataMember.
 */
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
	[DataContract(Namespace = "BelneVel.ProjectGenerator")]
	public class PNetComDtmMapping : DtmMapping
	{
		public bool ActivateDeviceStack { get; set; }
	}
}
