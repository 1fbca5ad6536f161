/*
 * Supplies ids for the cell space polygon. Zmin, Zmax and enabled are fixed ids under
 * "CellSpace\", and per-node ids insert the node number. It exposes the node-number regex used by
 * ParsingTheIdHelper. It also maps node enablement values "0" and "1" to localized labels when a
 * resource accessor is given.
 */
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
	[ExcludeFromAutomaticTest] // uses complicated Regex and only the resource accessor makes sense to test
	public class CellSpaceParameter : ICellSpaceParameter
	{
		/// <summary>
		/// Captures the digits after the last "PolyNode"; for example, "PolyNode10_X" gives "10".
		/// Applied to the first path segment "CellSpace" alone, it does not match.
		/// </summary>
		private static readonly Regex polyNodesRegex = new Regex(@".*PolyNode(?<Number>\d{1,2}).*$");

		/// <summary>
		/// May be null, and GetPolyNodeEnabledEnumLabel then returns values unchanged.
		/// </summary>
		protected readonly IIndexedResourceAccessor resources;

		public CellSpaceParameter(IIndexedResourceAccessor resources = null)
		{
			this.resources = resources;
		}

		#region ICellSpaceParameter Members

		public uint SpaceDataCellSpacePolygonNodesCountMax
		{
			get { return 10; }
		}

		public string ZMaxId
		{
			get { return "CellSpace\\Zmax"; }
		}

		public string ZMinId
		{
			get { return "CellSpace\\Zmin"; }
		}

		public string EnabledId
		{
			get { return "CellSpace\\enabled"; }
		}

		public Regex PolyNodesRegex { get { return polyNodesRegex; } }

		public string GetPolyNodeEnabledEnumLabel(string value)
		{
			// Values other than "0" or "1" are also returned unchanged below.
			if (resources == null) { return value; }
			switch (value)
			{
				case "0":
					return resources.Strings["PolyNodeN_Disabled"];

				case "1":
					return resources.Strings["PolyNodeN_Enabled"];

				default:
					return value;
			}
		}

		public string GetPolyNodeEnabledId(uint nodeNumber)
		{
			// For example, node 4 gives "CellSpace\PolyNode4_enabled". The node number is not
			// checked against SpaceDataCellSpacePolygonNodesCountMax.
			return string.Format("CellSpace\\PolyNode{0}_enabled", nodeNumber);
		}

		public string GetPolyNodeXId(uint nodeNumber)
		{
			return string.Format("CellSpace\\PolyNode{0}_X", nodeNumber);
		}

		public string GetPolyNodeYId(uint nodeNumber)
		{
			return string.Format("CellSpace\\PolyNode{0}_Y", nodeNumber);
		}

		#endregion ICellSpaceParameter Members
	}
}
