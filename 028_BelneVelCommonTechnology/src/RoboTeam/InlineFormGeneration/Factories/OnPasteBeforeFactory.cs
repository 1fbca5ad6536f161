/*
 * Yields the actions run before an inline form is pasted: one parameter gathering action, followed
 * by a display position action on the sync manager. The reader follows the same rule used for
 * changed forms on display. Spline movements on a spline fold use the spline gatherer with module
 * and messages; all others use the default reader.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories
{
  using System.Collections.Generic;

  using Actions;
  using Common.Injection;

  using InlineFormGeneration.ParametersReader;

  using Interfaces;

  using JetBrains.Annotations;

  using RoboTeam.Interfaces;

  using TechHandler2;

  using InjectionData = MovementBasics.InjectionData;

  /// <summary>
  /// The on paste before factory.
  /// </summary>
  public class OnPasteBeforeFactory : IActionsFactory
  {
    private readonly IModelFacade modelFacade;

    private readonly IInjectionManager injectionManager;

    public OnPasteBeforeFactory([NotNull] IModelFacade modelFacade, [NotNull] IInjectionManager injectionManager)
    {
      this.modelFacade = modelFacade;
      this.injectionManager = injectionManager;
    }

    public IEnumerable<IIlfModifyAction> GetActions(InjectionParameters injectionParameters)
    {
      var inlineFormParameters = injectionParameters.Get<InlineFormParameters>(InjectionData.Parameters);
      var ilfInformationFacade = this.modelFacade.GetIlfInfoProvider(injectionParameters);

      var teamConfiguration = this.modelFacade.GetSyncManager(injectionParameters);

      var splineMovementBase = ilfInformationFacade.MovementBase as MovementBasics.SplineBase;
      // Unlike the display factories, no synchronizable check guards this, so every enumeration
      // yields two actions.
      if (splineMovementBase != null && splineMovementBase.IsOnSplineFold)
      {
        var parametersGatherer = new SplineMovementParametersGatherer(
          teamConfiguration,
          inlineFormParameters,
          injectionParameters.Get<TechHandler2.FileWork.Module>(InjectionData.Module),
          injectionParameters.Get<Messages>(InjectionData.Messages));
        yield return new ParametersGatherAction(parametersGatherer, teamConfiguration, new InjectionFacade(this.injectionManager), ilfInformationFacade.MovementBase);
      }
      else
      {
        yield return new ParametersGatherAction(new DefaultParametersReader(teamConfiguration, inlineFormParameters, injectionParameters.Get<Messages>(InjectionData.Messages)), teamConfiguration, new InjectionFacade(this.injectionManager), ilfInformationFacade.MovementBase);
      } 

      // Always yielded after the gathering action, whichever reader was used.
      yield return new SetDisplayPosAction(teamConfiguration);
    }
  }
}
