/*
 * Shows one controller's hardware options as a safety node. The controller id is stored unchanged
 * at construction; the display name, order value and icon path are fixed per class.
 */
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Properties;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.HardwareOptions
{
  public class HardwareOptionsNode : SafetyNodeBase, IHardwareOptionsDesignator
  {
    private const string IconFileName = "hardwareoptions";

    public HardwareOptionsNode(string controllerId)
    {
      ControllerId = controllerId;
    }

    #region IHardwareOptionsDesignator

    public string ControllerId { get; }

    #endregion

    #region SafetyNodeBase

    public override string Name => Resources.HardwareOptions;

    /// <summary>
    /// The position among sibling safety nodes comes from the shared SafetyNodeOrder table.
    /// </summary>
    public override uint Order => SafetyNodeOrder.HardwareOptions.Value;

    public override string SvgIconName => $"SafetyConfiguration/{IconFileName}";

    #endregion
  }
}
