using System;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using Microsoft.Research.DynamicDataDisplay.Common;

namespace BelneVel.Diagnostics.etc
{
	/// <summary>
	/// Extension for Charts from TraceRt and RoutePing
	/// </summary>
	static public class Extensions
	{
		/// <summary>
		/// Removes a ChartType from chart
		/// </summary>
		/// <param name="children">All chart elements</param>
		/// <param name="elementType">Type of element to remove</param>
		static public void RemoveChartType(this ChildrenCollection children, params Type[] elementType)
		{
			for (var i = 0; i < children.Count; i++)
				foreach (var t in elementType)
					if (children[i].GetType() == t)
					{
						// After removing an item, i is stepped back so the element that moved into
						// slot i is checked too. Types must match exactly, so subclasses are kept.
						children.RemoveAt(i);
						i--;
						break;
					}
		}
	}
}
