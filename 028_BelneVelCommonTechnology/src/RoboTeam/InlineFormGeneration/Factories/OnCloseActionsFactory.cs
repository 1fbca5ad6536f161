/*
 * Always yields exactly one OnCloseAction for closing the inline form, built from the element
 * repository, the sync manager and the movement.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories
{
  using System.Collections.Generic;

  using Actions;
  using Common.Injection;
  using Interfaces;
  using JetBrains.Annotations;
  using RoboTeam.Interfaces;

  using InjectionData = MovementBasics.InjectionData;

  /// <summary>
  /// The on close actions factory.
  /// </summary>
  public class OnCloseActionsFactory : IActionsFactory
  {
    private readonly IModelFacade modelFacade;

    public OnCloseActionsFactory([NotNull] IModelFacade modelFacade)
    {
      this.modelFacade = modelFacade;
    }

    public IEnumerable<IIlfModifyAction> GetActions(InjectionParameters injectionParameters)
    {
      // The boolean stored under OnCloseAction is handed on as the cancel argument; nothing here
      // branches on it.
      bool cancel = injectionParameters.Get<bool>(InjectionData.OnCloseAction);

      yield return new OnCloseAction(this.modelFacade.IlfElementRepository, this.modelFacade.GetSyncManager(injectionParameters), this.modelFacade.GetIlfInfoProvider(injectionParameters).MovementBase, cancel);
    }
  }
}
