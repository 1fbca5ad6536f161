/*
 * Base contract for features inside a component: it wraps an IFeature and adds highlight,
 * visibility, name, position and deletion, the feature-level counterpart of ISafetyComponent.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  using TelveVo.Create3D;

  public interface ISafetyComponentFeature
  {
    IFeature VisualObject { get; }

    bool IsHighlighted { get; set; }

    bool IsVisible { get; set; }
    string Name { get; set; }

    void DeleteFeature();

    Vector3 GetPosition();

    void SetPosition(Vector3 newPosition);
  }
}
