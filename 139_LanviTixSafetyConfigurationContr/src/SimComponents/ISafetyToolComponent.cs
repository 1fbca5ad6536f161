/*
 * Scene component for a safety tool that attaches to the flange node. It raises VisibilityChanged
 * carrying a bool and creates sphere components and a TCP feature.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  using System;
  using LanviTix.SafetyConfiguration.Contracts.Interfaces;

  public interface ISafetyToolComponent : ISafetyComponent, ISafetyToolDesignator
  {
    event EventHandler<bool> VisibilityChanged;

    bool IsHighlighted { get; set; }

    void AttachToFlangeNode();

    /// <summary>
    /// Besides the sphere id, creating a sphere needs the application object.
    /// </summary>
    ISafetyToolSphereComponent CreateSphere(uint sphereId, TelveVo.Create3D.IApplication application);

    ISafetyToolTcpFeature CreateTcp();
  }
}
