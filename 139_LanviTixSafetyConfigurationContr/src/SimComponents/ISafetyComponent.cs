/*
 * Base contract shared by the Cartesian, cell, tool and sphere components: it wraps an
 * ISimComponent and adds visibility, position, rebuild and deletion.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  using TelveVo.Create3D;

  public interface ISafetyComponent
  {
    ISimComponent VisualObject { get; }

    bool IsVisible { get; set; }

    void DeleteSimComponent();

    Vector3 GetPosition();

    void Rebuild();

    void SetPosition(Vector3 newPosition);
  }
}
