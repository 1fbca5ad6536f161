/*
 * Sets one property, addressed by a Uri, to a string value. The serializer requires both values.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
	[DataContract(Namespace = "BelneVel.ProjectGenerator")]
	[DebuggerDisplay("Uri = {Uri} = {Value}")]
	public class PropertySetting
	{
		[DataMember(IsRequired = true, Order = 1)]
		public Uri Uri { get; set; }

		[DataMember(IsRequired = true, Order = 2)]
		public string Value { get; set; }
	}
}
