/*
 * Serializable root that holds a list of mappings, in the project generator's contract namespace.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator
{
	[DataContract(Namespace = "BelneVel.ProjectGenerator")]
	public class MappingDocument
	{
		#region Properties

		[DataMember]
		public IList<Mappings.Mapping> Mappings { get; set; }

		#endregion
	}
}
