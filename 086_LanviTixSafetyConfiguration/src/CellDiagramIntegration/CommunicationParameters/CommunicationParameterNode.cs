/*
 * Shows one controller's communication parameters as a safety node in the cell diagram. It holds
 * only the controller id it was built with; its name, sort position and icon path come from
 * resources, the shared node order and a fixed file name.
 */
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Properties;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.CommunicationParameters
{
  public class CommunicationParameterNode : SafetyNodeBase, ICommunicationParametersDesignator
  {
    private const string IconFileName = "communicationparameter";

    public CommunicationParameterNode(string controllerId)
    {
      ControllerId = controllerId;
    }

    #region ICommunicationParametersDesignator

    public string ControllerId { get; }

    #endregion

    #region SafetyNodeBase

    public override string Name => Resources.CommunicationParameters;

    public override uint Order => SafetyNodeOrder.Communication.Value;

    /// <summary>
    /// The icon path is the SafetyConfiguration folder joined to the fixed file name, giving
    /// "SafetyConfiguration/communicationparameter".
    /// </summary>
    public override string SvgIconName => $"SafetyConfiguration/{IconFileName}";

    #endregion
  }
}
