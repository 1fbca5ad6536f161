/*
 * Scene component for one sphere of a tool. It has a read-only SphereId and a settable
 * SphereNumber, attaches to the flange node, and exposes material and radius setters.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  using TelveVo.Create3D;
  using LanviTix.SafetyConfiguration.Contracts.Interfaces;

  public interface ISafetyToolSphereComponent : ISafetyComponent, ISafetyToolDesignator
  {
    bool IsHighlighted { get; set; }

    uint SphereId { get; }

    uint SphereNumber { get; set; }

    void AttachToFlangeNode();

    IMaterial GetMaterial();

    void SetMaterial(IMaterial material);

    void SetRadius(double radius);
  }
}
