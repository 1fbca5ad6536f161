/*
 * Declares a node exposing a wrapper around a space template container.
 */
using LanviTix.SafetyConfiguration.Contracts.Modeling;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.PhysicalObjectSafetyData {
  public interface ISafetySpaceTemplatesNode {
    ISpaceTemplateContainerWrapper SpaceTemplateContainer { get; }
  }
}
