/*
 * Pairs a child id with the parent port it hangs from. The serializer requires both values when it
 * reads this type back from XML.
 */
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
	[DataContract(Namespace = "BelneVel.ProjectGenerator")]
	public class Child
	{
		public Child(string childId, string parentPort)
		{
			ChildId = childId;
			ParentPort = parentPort;
		}

		[DataMember(IsRequired = true, Order = 1)] 
		public string ChildId { get; set; }

		[DataMember(IsRequired = true, Order = 2)] 
		public string ParentPort { get; set; }

		public override string ToString()
		{
			return string.Format("Id: {0}, Prot: {1}", ChildId, ParentPort);
		}

	}
}
