/*
 * Supplies the actions run after an inline form is added, for synchronizable movements that are
 * neither PTP spline blocks nor PTP or SPTP movements. It first sets the element repository's
 * state provider from the inline form. It then yields a sync label action, followed by either
 * dummy elements (inside a spline block) or a RoboTeam group, and finally a UI fill from the
 * current sync setting.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories
{
  using System.Collections.Generic;
  using Actions;
  using Syritia.Components;
  using Common.Injection;
  using Core;
  using AbstractionLayer.IlfAbstractionLayer.Interfaces;
  using Interfaces;
  using JetBrains.Annotations;
  using MovementBasics;
  using MovementBasics.Behaviours;
  using RoboTeam.Interfaces;
  using TechHandler2;
  using InjectionData = MovementBasics.InjectionData;

  /// <summary>
  /// The on add after actions factory.
  /// </summary>
  public class OnAddAfterActionsFactory : IActionsFactory
  {
    private readonly IModelFacade modelFacade;

    public OnAddAfterActionsFactory([NotNull] IModelFacade modelFacade)
    {
      this.modelFacade = modelFacade;
    }

    public IEnumerable<IIlfModifyAction> GetActions(InjectionParameters injectionParameters)
    {
      IInlineForm inlineForm = this.modelFacade.GetInlineFormGenerator(injectionParameters);
      // This side effect on the shared repository happens on enumeration even when no action is
      // yielded.
      this.modelFacade.IlfElementRepository.StateProvider = this.modelFacade.GetElementStateProvider(inlineForm);

      var ilfInformationFacade = this.modelFacade.GetIlfInfoProvider(injectionParameters);

      var syncManager = this.modelFacade.GetSyncManager(injectionParameters);

      var serviceProvider = this.modelFacade.GetServiceProvider(injectionParameters);
      var authService = serviceProvider.GetEssentialService<IAuthorizationService>();
      var openReason = injectionParameters.Get<InlineFormOpenReasons>(InjectionData.OpenReason);

      var isLSplineOrPtp = ilfInformationFacade.MovementBase.MovementBehaviour is MovementBehaviourPtp || ilfInformationFacade.MovementBase.MovementBehaviour is MovementBehaviourSptp;

      // Only a newly created form opened by a user without the RoboTeamILF right counts; in that
      // case sync is switched off before any action is yielded.
      var isNewAction = openReason.OpenAction == OpenActions.New && !authService.HasRight("RoboTeamILF");
      var isInsideSplineBlock = ilfInformationFacade.MovementBase is SplineBase && ((SplineBase) ilfInformationFacade.MovementBase).IsOnSplineFold;

      if(ilfInformationFacade.IsSynchronizable && !ilfInformationFacade.IsPtpSplineBlock && !isLSplineOrPtp)
      {
        if (isNewAction)
        {
          syncManager.ActualSyncSetting.IsSyncActive = false;
        }

        var syncUIUpdater = this.modelFacade.GetSyncUIUpdater(injectionParameters);

        yield return new SyncLabelAddAction(syncManager, inlineForm, this.modelFacade.IlfElementRepository, syncUIUpdater, serviceProvider, ilfInformationFacade);

      // Spline movements on a spline fold get placeholder elements instead of the RoboTeam group.
      if (isInsideSplineBlock)
      {
          yield return new AddDummyElementsAction(syncManager, this.modelFacade.IlfElementRepository);
      }
        else
      {
          yield return new AddRoboTeamGroupAction(inlineForm, syncManager, ilfInformationFacade, this.modelFacade.IlfElementRepository, syncUIUpdater, serviceProvider);
      }

        // Yielded last, so it reads the sync setting after the earlier actions, provided the
        // caller runs them in order.
        yield return new FillSyncUiAction(syncManager.ActualSyncSetting, syncUIUpdater);
    }
  }
}
}
