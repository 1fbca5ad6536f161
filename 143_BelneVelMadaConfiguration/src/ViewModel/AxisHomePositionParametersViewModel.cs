/*
 * Groups the home position editors of a whole machine under the "HomePositionsTolerances" key,
 * creating one per-axis element view model for each node the machine services return.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.Common.LockHandling;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// Class to display all axis homepositions and their tolerances.
  /// </summary>
  public class AxisHomePositionParametersViewModel : ItemsPropertyViewModel
  {
    private readonly IKinematicMachineServices machineServices;

    public AxisHomePositionParametersViewModel(IKinematicMachineServices kinematicMachineServices, IServiceProvider serviceProvider, Func<String, String> resolveResource, LockCondition canParameterEditCondition)
      : base(kinematicMachineServices.KinematicMachine, serviceProvider, resolveResource, canParameterEditCondition)
    {
      machineServices = kinematicMachineServices;
      ResourceKey = GroupKey = "HomePositionsTolerances";
    }

    protected override IEnumerable<PropertyViewModel> InitializeItems()
    {
      // Elements are created only as the sequence is enumerated, in the order GetAxisSequence
      // gives, and each shares this view model's service provider, resource resolver and lock
      // condition.
      foreach (IKinematicNode node in machineServices.GetAxisSequence())
      {
        yield return new AxisHomePositionElementViewModel(node, ServiceProvider, ResolveResource, ParameterLockCondition);
      }
    }
  }
}
