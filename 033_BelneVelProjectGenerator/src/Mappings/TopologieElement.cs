/*
 * One node of a device topology. It names its mapping through MappingId and its parent through
 * ParentId and ParentPort. GetParent finds the parent through the owning TopologyMapping, and like
 * Guid and Mapping that link is kept only in memory.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
	[DataContract(Namespace = "BelneVel.ProjectGenerator")]
	[KnownType(typeof(ChildTopology))]
	public class TopologieElement
	{
		public TopologieElement()
		{
		}

		/// <summary>
		/// Makes a shallow copy, so ChildTopology, Mapping and TopologyMapping stay shared with the
		/// source element.
		/// </summary>
		public TopologieElement(TopologieElement orgTopology)
		{
			if (orgTopology == null) throw new ArgumentNullException("orgTopology");
			Alias = orgTopology.Alias;
			ChildTopology = orgTopology.ChildTopology;
			Guid = orgTopology.Guid;
			Id = orgTopology.Id;
			IsDisconnectable = orgTopology.IsDisconnectable;
			Mapping = orgTopology.Mapping;
			MappingId = orgTopology.MappingId;
			Name = orgTopology.Name;
			ParentId = orgTopology.ParentId;
			ParentPort = orgTopology.ParentPort;
			TopologyMapping = orgTopology.TopologyMapping;
		}

		/// <summary>
		/// EmitDefaultValue false leaves out Alias 0, IsDisconnectable false and null strings when
		/// writing.
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false, Order = 3)]
		public int Alias { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false, Order = 7)]
		public ChildTopology ChildTopology { get; set; }

		public Guid Guid { get; set; }

		[DataMember(IsRequired = true, Order = 1)]
		public string Id { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false, Order = 2)]
		public bool IsDisconnectable { get; set; }

		public ElementMapping Mapping { get; set; }

		/// <summary>
		/// Order 0 places MappingId ahead of Id in the XML.
		/// </summary>
		[DataMember(IsRequired = true, Order = 0)]
		public string MappingId { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false, Order = 6)]
		public string Name { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false, Order = 4)]
		public string ParentId { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false, Order = 5)]
		public string ParentPort { get; set; }

		public TopologyMapping TopologyMapping { get; set; }

		/// <summary>
		/// For a non-root element, this returns the first element in TopologyMapping.Topologie
		/// whose Id equals ParentId, or null if there is none. TopologyMapping and its list must be
		/// set before that call.
		/// </summary>
		public TopologieElement GetParent()
		{
			return !IsRootElement()
				? TopologyMapping.Topologie.FirstOrDefault(topologieElement => topologieElement.Id == ParentId)
				: null;
		}

		public override string ToString()
		{
			return "MappingID: '" + MappingId + "', Id: '" + Id + "', ParentId: '" + ParentId + "', ParentPort: '" +
			       ParentPort +
			       "'";
		}

		/// <summary>
		/// Counts as root only when both values are null or empty. ParentId "" with ParentPort "P1"
		/// is not root, so GetParent still searches.
		/// </summary>
		internal bool IsRootElement()
		{
			return string.IsNullOrEmpty(ParentId) && string.IsNullOrEmpty(ParentPort);
		}
	}
}
