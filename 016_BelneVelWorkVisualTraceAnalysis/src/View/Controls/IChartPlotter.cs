namespace BelneVel.WorkVisual.Trace.Analysis.View.Controls
{
  using System.Diagnostics.CodeAnalysis;
  using Microsoft.Research.DynamicDataDisplay.Common;

  public interface IChartPlotter
  {
    /// <summary>
    /// Gets the collection of child elements of this element.
    /// </summary>
    /// <value>The list of child elements.</value>
    ChildrenCollection Children { get; }

    /// <summary>
    /// The visible data range of the plot; setting it changes the shown axis section.
    /// </summary>
    System.Windows.Rect Visible { get; set; }
  }
} 
