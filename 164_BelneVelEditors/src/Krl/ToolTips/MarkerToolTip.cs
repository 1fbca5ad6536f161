/*
 * A tooltip listing text markers: each TextMarker becomes a TextMarkerViewModel holding its tag
 * and tooltip text, and the control binds to itself to show the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;
using BelneVel.Editors.Common;

namespace BelneVel.Editors.Krl.ToolTips
{
  /// <summary>
  ///   Interaction logic for MarkerToolTip.xaml
  /// </summary>
  public partial class MarkerToolTip : UserControl
  {
    public MarkerToolTip(IEnumerable<TextMarker> textMarkers)
    {
      InitializeComponent();
      // The markers are read into a list once, so later changes to the source sequence do not
      // show.
      Markers = textMarkers.Select(m => new TextMarkerViewModel(m)).ToList();
      this.DataContext = this;
    }

    public IList<TextMarkerViewModel> Markers { get; private set; }
  }

  public class TextMarkerViewModel
  {
    public TextMarkerViewModel(TextMarker marker)
    {
      Tag = marker.Tag;
      ToolTip = GetToolTip(marker);
    }

    public object Tag { get; private set; }
    public string ToolTip { get; private set; }

    /// <summary>
    /// Calls to this method are dropped unless the DEBUG symbol is defined.
    /// </summary>
    [Conditional("DEBUG")]
    private void AppentId(System.Text.StringBuilder builder, string id)
    {
      builder.AppendFormat(" [Id={0}]", id);
    }

    [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison",
      MessageId = "System.String.Replace(System.String,System.String)")]
    private string GetToolTip(TextMarker marker)
    {
      // A null marker tooltip becomes an empty string; otherwise its ToString text is used as is.
      var result = new System.Text.StringBuilder(marker.ToolTip == null ? string.Empty : marker.ToolTip.ToString());

      return result.ToString();
    }
  }
}
