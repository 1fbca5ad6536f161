/*
 * Defines two sealed, read-only template nodes for the cell diagram. One wraps a space template
 * container; SpaceMonitoringNode accepts it as a drop item and applies its container to a
 * controller. The other wraps a tool template together with the tool's name. Each yields a single
 * read-only info-block property that holds its description text.
 */
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.Properties;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Modeling;
using LanviTix.SafetyConfiguration.Properties;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.PhysicalObjectSafetyData
{
  public sealed class SafetySpacesTemplateNode : NodeBase, IPropertyProvider, INamed, ISafetySpaceTemplatesNode
  {
    private const string IconFileName = "cartesian_protected";

    public SafetySpacesTemplateNode(ISpaceTemplateContainerWrapper spaceTemplateContainer)
    {
      SpaceTemplateContainer = spaceTemplateContainer;
    }

    #region Implementation of IPropertyProvider

    /// <summary>
    /// Yields exactly one descriptor: an info block with an empty property name and the description
    /// resource, marked read-only so it is shown but not edited.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      yield return PropertySetup
        .For(string.Empty, Resources.SafetySpaceTemplateNodeDescription)
        .SetReadOnly()
        .UseInfoBlock();
    }

    #endregion

    #region ISafetySpaceTemplatesNode

    /// <summary>
    /// SpaceMonitoringNode.CanDrop accepts this node only while this container is non-null.
    /// </summary>
    public ISpaceTemplateContainerWrapper SpaceTemplateContainer { get; }

    #endregion

    #region NodeBase

    /// <summary>
    /// Joins two resource strings with a colon and a space, as "&lt;Template&gt;:
    /// &lt;SpaceMonitoring&gt;".
    /// </summary>
    public override string Name => $"{SafetyConfiguration.Properties.Resources.Template}: {SafetyConfiguration.Properties.Resources.SpaceMonitoring}";

    public override string SvgIconName => $"SafetyConfiguration/{IconFileName}";

    #endregion

    #region INamed

    /// <summary>
    /// Reading through INamed gives the same text as the node's own Name getter.
    /// </summary>
    string INamed.Name
    {
      get => Name;
      set => Name = value;
    }

    #endregion INamed
  }

  public sealed class SafetyToolTemplateNode : NodeBase, IPropertyProvider, INamed
  {
    private const string IconFileName = "tool";

    public SafetyToolTemplateNode(IToolTemplateWrapper toolTemplate, string toolName)
    {
      ToolTemplate = toolTemplate;
      ToolName     = toolName;
    }

    #region Implementation of IPropertyProvider

    /// <summary>
    /// Same single read-only info block as the space template node, with the tool template
    /// description.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      yield return PropertySetup
        .For(string.Empty, Resources.SafetyToolTemplateNodeDescription)
        .SetReadOnly()
        .UseInfoBlock();
    }

    #endregion

    #region NodeBase

    public override string Name => Resources.SafetyToolTemplateNodeName;

    public override string SvgIconName => $"SafetyConfiguration/{IconFileName}";

    public string           ToolName       { get; }
    public IToolTemplateWrapper ToolTemplate   { get; }

    #endregion

    #region INamed

    string INamed.Name
    {
      // Through INamed the tool name is added in parentheses. For example, a node name "Tool" and
      // a ToolName "Gripper" give "Tool (Gripper)".
      get => $"{Name} ({ToolName})";
      set => Name = value;
    }

    #endregion INamed
  }
}
