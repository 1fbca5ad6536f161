/*
 * Holds the groups, property boxes and refresh groups produced together for one selection; the
 * properties are get-only and keep the passed lists as they are.
 */
using System.Collections.Generic;

namespace LanviTix.Properties.Grid
{
	internal class PropertyGridSelection
	{
		public PropertyGridSelection(IList<PropertyGridGroup> groups, IList<IPropertyBox> boxes, IList<PropertyGridRefreshGroup> refreshGroups)
		{
			Groups = groups;
			Boxes = boxes;
			RefreshGroups = refreshGroups;
		}

		public IList<PropertyGridGroup> Groups { get; }

		public IList<IPropertyBox> Boxes { get; }

		public IList<PropertyGridRefreshGroup> RefreshGroups { get; }
	}
}
