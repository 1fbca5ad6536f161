/*
 * Root tree node for stop simulation results; it refreshes itself when the stopping distance
 * service reports a newly created result feature.
 */
using Caliburn.Micro;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.StoppingDistance.Properties;
using System;
using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.CellDiagramIntegration
{
  public class StopSimulationResultsRootNode : NodeBase
  {
    private Service.IStoppingDistanceService stoppingDistanceService;

    public StopSimulationResultsRootNode()
    {
      AttachEventHandler();
    }

    public override string ToString()
    {
      return Name;
    }

    public override string Name => Resources.HardwareTree_StopSimulationResults;

    public override uint Order => 10000;

    private void AttachEventHandler()
    {
      try
      {
        // If resolution throws InvalidOperationException or NullReferenceException, the field is
        // left null and the node never subscribes.
        stoppingDistanceService = stoppingDistanceService ?? IoC.Get<Service.IStoppingDistanceService>();
      }
      catch (InvalidOperationException)
      {
        stoppingDistanceService = null;
      }
      catch (NullReferenceException)
      {
        stoppingDistanceService = null;
      }

      if (stoppingDistanceService != null)
      {
        // Removing the handler before adding it keeps it registered once, even if this method runs
        // again.
        this.stoppingDistanceService.StopSimulationResultFeatureCreated -= OnFeatureCreation;
        this.stoppingDistanceService.StopSimulationResultFeatureCreated += OnFeatureCreation;
      }
    }

    private void OnFeatureCreation(object sender, FeatureTreeChangedEventArgs e)
    {
      // Passes the string form of the event arguments on as the change description.
      InvokeNodeChanged(this, e.ToString());
    }
  }
}
