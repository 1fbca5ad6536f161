/*
 * A ChartPlotter that also satisfies IChartPlotter by forwarding the interface's Children and
 * Visible members to the ones ChartPlotter already has.
 */
using System.Windows;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Common;

namespace BelneVel.WorkVisual.Trace.Analysis.View.Controls
{
    public class LandaliaChartPlotter : ChartPlotter, IChartPlotter
    {
        #region Constructors
        public LandaliaChartPlotter() {
        }
        #endregion

        #region IChartPlotter methods

        ChildrenCollection IChartPlotter.Children {
            get => Children;
        }
        
        /// <summary>
        /// Both get and set pass straight through, so setting it via the interface changes the
        /// plotter's visible rectangle.
        /// </summary>
        Rect IChartPlotter.Visible
        {
            get => Visible;
            set => Visible = value;
        }

        #endregion
    }
}
