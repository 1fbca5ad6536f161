/*
 * Serializes the parameters as Parameter elements, each with a Name and a Value child.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
	[CollectionDataContract(ItemName = "Parameter", KeyName = "Name", ValueName = "Value", Namespace = "BelneVel.ProjectGenerator")]
	public class MappingDictionary : Dictionary<string, string>
	{
	}
}
