/*
 * Names a customer interface by id and option, and the serializer requires both values.
 */
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
	[DataContract(Name = "CustomerInterface", Namespace = "BelneVel.ProjectGenerator")]
	public class CustomerInterface
	{
		[DataMember(IsRequired = true)]
		public string Id { get; set; }

		[DataMember(IsRequired = true)]
		public string Option { get; set; }
	}
}
