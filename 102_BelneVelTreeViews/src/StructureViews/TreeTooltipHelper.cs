namespace BelneVel.TreeViews.StructureViews
{
  using System;
  using System.Windows.Controls;
  using Syncfusion.Windows.Forms.Tools;

  /// <summary>
  /// Shows the help text of the tree node under the mouse in the tooltip of the tree's host.
  /// </summary>
  internal class TreeTooltipHelper : IDisposable
  {
    private ToolTip toolTip;

    public TreeTooltipHelper(ToolTip toolTip)
    {
      this.toolTip = toolTip;
    }

    public void Update(TreeNodeAdv node)
    {
      if (this.toolTip == null)
      {
        return;
      }

      string text = node?.HelpText;
      this.toolTip.Content = text;
      this.toolTip.IsOpen = !string.IsNullOrEmpty(text);
    }

    public void Dispose()
    {
      if (this.toolTip != null)
      {
        this.toolTip.IsOpen = false;
        this.toolTip = null;
      }
    }
  }
}
