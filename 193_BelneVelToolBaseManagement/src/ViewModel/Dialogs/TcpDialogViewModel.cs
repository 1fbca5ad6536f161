/*
 * Supplies TCP naming for the frame-and-load-data dialog: a fixed default name, and a unique name
 * built with the prefix "TCP " against the TCPs already present.
 */
namespace BelneVel.ToolBaseManagement.ViewModel.Dialogs
{
  using System.Collections.Generic;
  using System.Linq;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.CoreUtil.ExtensionMethods;
  using BelneVel.AtomsServices.ExtensionMethods.DotNet;

  public class TcpDialogViewModel : FrameAndLoadDataDialogViewModel
  {
    public TcpDialogViewModel(string header)
      : base(header)
    {
    }

    public TcpDialogViewModel(string header, IPhysicalObject physicalObject)
     : base(header, physicalObject)
    {
    }

    protected override string GetFrameDefaultName()
    {
      return "TCP 1";
    }

    protected override string GetFrameUniqueName(IPhysicalObject physicalObject)
    {
      // For a kinematic machine, the TCPs on every kinematic node count as taken names together
      // with the object's own TCPs, so the new name clashes with neither.
      var frames = new List<IGeometricTcp>();
      var kinematicMachine = physicalObject as IKinematicMachine;
      if (kinematicMachine != null)
      {
        foreach (var kinematicNode in kinematicMachine.KinematicNodes)
        {
          frames.AddRange(kinematicNode.ToolsTcp);
        }
      }

      frames.AddRange(physicalObject.ToolsTcp);
      
      return frames.Select(f => f.DisplayName).GetUniqueName("TCP ");
    }

    protected override void Apply()
    {
    }
  }
}
