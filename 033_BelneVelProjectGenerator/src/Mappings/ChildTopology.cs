/*
 * Collects the children below a topology element. They come from a single id and port pair, from a
 * Children list, or from both, and ChildElements merges them into one list with no repeated ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace BelneVel.ProjectGenerator.Mappings
{
	[DataContract(Namespace = "BelneVel.ProjectGenerator")]
	public class ChildTopology
	{
		public ChildTopology()
		{
		}

		public ChildTopology(string childId, string parentPort)
		{
			ChildId = childId;
			ParentPort = parentPort;
		}

		public List<Child> ChildElements
		{
			get
			{
				var list = new List<Child>();

				// backward compatibility
				if (ChildId != null && ParentPort != null)
				{
					list.Add(new Child(ChildId, ParentPort));
				}

				if (Children != null)
				{
					list.AddRange(Children);
				}

				// Builds a new list on each call, so changes to the result never reach Children.
				return list.Distinct(new ChildComparer()).ToList();
			}
		}

		[DataMember(IsRequired = false, Order = 1)]
		public string ChildId { get; set; }

		[DataMember(IsRequired = false, Order = 5)]
		public List<Child> Children { get; set; }

		[DataMember(IsRequired = false, Order = 2)]
		public string ParentPort { get; set; }

		public override string ToString()
		{
			var sb = new StringBuilder();
			foreach (var item in ChildElements)
			{
				sb.Append(item);
				sb.Append(',');
			}
			// Trim removes only the comma at the end, so two children give "Id: A, Prot: 1,Id: B,
			// Prot: 3".
			return sb.ToString().Trim(new[] {' ', ','});
		}

		private class ChildComparer : IEqualityComparer<Child>
		{
			public bool Equals(Child x, Child y)
			{
				return x.ChildId == y.ChildId;
			}

			public int GetHashCode(Child obj)
			{
				return obj.ChildId.GetHashCode();
			}
		}
	}
}
