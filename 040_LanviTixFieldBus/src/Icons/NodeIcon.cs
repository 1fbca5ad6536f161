/*
 * Immutable pair of an icon name and a tooltip; DummyIcon gives no icon name and the literal
 * tooltip text "null".
 */
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Icons
{
  internal class NodeIcon : INodeIcon
  {
    public NodeIcon(string iconName, string toolTip)
    {
      IconName = iconName;
      ToolTip = toolTip;
    }

    public static INodeIcon DummyIcon()
    {
      return new NodeIcon(null, "null");
    }

    public string IconName { get; }

    public string ToolTip { get; }
  }
}
