/*
 * Produces the action for the GetParameters modification. It reads the inline form parameters and
 * the movement-type-changed flag from the injection parameters, and obtains the info provider and
 * sync manager from the model facade.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories
{
  using System.Collections.Generic;

  using Actions;
  using Common.Injection;
  using Interfaces;
  using RoboTeam.Interfaces;
  using TechHandler2;
  using InjectionData = MovementBasics.InjectionData;

  public class GetParametersActionsFactory : IActionsFactory
  {
    private readonly IInjectionManager injectionManager;
    private readonly IModelFacade modelFacade;

    public GetParametersActionsFactory(IModelFacade modelFacade, IInjectionManager injectionManager)
    {
      this.modelFacade = modelFacade;
      this.injectionManager = injectionManager;
    }

    public IEnumerable<IIlfModifyAction> GetActions(InjectionParameters injectionParameters)
    {
      InlineFormParameters parameters = injectionParameters.Get<InlineFormParameters>(InjectionData.Parameters);
      bool movementTypeChanged = injectionParameters.Get<bool>(InjectionData.MovementTypeChanged);
      var ilfInformationFacade = this.modelFacade.GetIlfInfoProvider(injectionParameters);
      var syncManager = this.modelFacade.GetSyncManager(injectionParameters);

      // At most one action is yielded; forms that are not synchronizable, and PTP spline blocks,
      // get an empty sequence.
      if (ilfInformationFacade.IsSynchronizable && !ilfInformationFacade.IsPtpSplineBlock)
      {
        yield return new GetParametersAction(ilfInformationFacade, syncManager, parameters, movementTypeChanged);
      }
    }
  }
}
