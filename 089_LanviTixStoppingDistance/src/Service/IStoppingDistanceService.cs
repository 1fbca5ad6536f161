/*
 * Contract for the stopping distance service: it holds the shared property set, runs and resets
 * the simulation, clears geometry and announces created result features.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.Service
{
  public interface IStoppingDistanceService
  {
    event EventHandler<FeatureTreeChangedEventArgs> StopSimulationResultFeatureCreated;

    ActionProperties.StoppingDistanceProperties ServiceProperties { get; }

    void ClearGeometries();

    void Execute();

    void OnServiceDeactivate();

    void OnServiceLoaded();

    void RefreshSpheresTitle();

    void Reset();
  }
}
