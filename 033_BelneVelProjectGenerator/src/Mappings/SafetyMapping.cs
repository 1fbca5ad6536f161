/*
 * Adds a required customer interface and a required priority to a mapping. They have no Order, so
 * they follow the base members alphabetically.
 */
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
	[DataContract(Namespace = "BelneVel.ProjectGenerator")]
	public class SafetyMapping : Mapping
	{
		[DataMember(IsRequired = true)]
		public CustomerInterface CustomerInterface { get; set; }

		[DataMember(IsRequired = true)]
		public int Priority { get; set; }
	}


}
