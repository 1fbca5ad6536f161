/*
 * Builds the actions run before an inline form is displayed. A user access action is yielded for
 * forms that support the sync button or are PTP spline blocks. Synchronizable forms other than PTP
 * spline blocks then get, in order, a broadcast of the current sync setting, actions depending on
 * why the form was opened, and a softkey bar update. Changed forms gather parameters with a reader
 * suited to the movement; new forms first increment the sync label.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories
{
  using System;
  using System.Collections.Generic;

  using AbstractionLayer.Interfaces;
  using Actions;
  using Syritia.Components;
  using Common.Injection;
  using Core;
  using CoreUtil;

  using Interfaces;

  using JetBrains.Annotations;

  using RoboTeam.Interfaces;

  using TechHandler2;

  using InjectionData = MovementBasics.InjectionData;

  /// <summary>
  /// The on display before actions factory.
  /// </summary>
  public class OnDisplayBeforeActionsFactory : IActionsFactory
  {
    private readonly IInjectionManager injectionManager;

    private readonly IModelFacade modelFacade;

    public OnDisplayBeforeActionsFactory([NotNull] IModelFacade modelFacade, [NotNull] IInjectionManager injectionManager)
    {
      this.modelFacade = modelFacade;
      this.injectionManager = injectionManager;
    }

    /// <summary>
    /// Both guards can hold at once, in which case the access action comes first; a PTP spline
    /// block gets only the access action.
    /// </summary>
    public IEnumerable<IIlfModifyAction> GetActions(InjectionParameters injectionParameters)
    {
      var ilfInformationFacade = this.modelFacade.GetIlfInfoProvider(injectionParameters);

      var teamConfiguration = this.modelFacade.GetSyncManager(injectionParameters);

      var serviceProvider = this.modelFacade.GetServiceProvider(injectionParameters);
      var authService = serviceProvider.GetEssentialService<IAuthorizationService>();

      if (ilfInformationFacade.IsSynchronizableForSyncButton || ilfInformationFacade.IsPtpSplineBlock)
      {
        // Dependencies are requested from the facade again here instead of reusing the locals
        // above.
        yield return new RegisterUserAccessAction(
                       this.modelFacade.GetServiceProvider(injectionParameters),
                       this.modelFacade.IlfElementRepository,
                       this.modelFacade.GetSoftkeyBarManager(injectionParameters),
                       this.modelFacade.GetIlfInfoProvider(injectionParameters),
                       this.modelFacade.GetSyncManager(injectionParameters),
                       this.modelFacade.GetCommandFactory(injectionParameters),
                       this.modelFacade.GetInlineFormGenerator(injectionParameters),
                       this.modelFacade.GetSyncUIUpdater(injectionParameters),
                       false);
      }

      if (ilfInformationFacade.IsSynchronizable && !ilfInformationFacade.IsPtpSplineBlock)
      {
        // The broadcast is yielded before the open-reason actions, so a caller running actions in
        // order sees the setting first.
        yield return new BroadcastSyncSettingAction(this.injectionManager, teamConfiguration.ActualSyncSetting);
        var openReason = injectionParameters.Get<InlineFormOpenReasons>(InjectionData.OpenReason);
        var inlineFormParameters = injectionParameters.Get<InlineFormParameters>(InjectionData.Parameters);

        foreach (var ilfAction in this.GetOpenReasonSpecificActions(injectionParameters, inlineFormParameters, teamConfiguration, openReason, ilfInformationFacade, authService))
        {
          yield return ilfAction;
        }

        // Added after the open-reason actions regardless of which, if any, were yielded.
        yield return new SoftkeyBarUpdateAction(ilfInformationFacade, this.modelFacade.GetSoftkeyBarManager(injectionParameters));
      }
    }

    /// <summary>
    /// Returns nothing for reasons other than Change and New, and throws on enumeration for an
    /// unlisted OpenActions value.
    /// </summary>
    private IEnumerable<IIlfModifyAction> GetOpenReasonSpecificActions(
      InjectionParameters injectionParameters,
      InlineFormParameters inlineFormParameters,
      ISyncSettingManager teamConfiguration,
      InlineFormOpenReasons openReason,
      IIlfInformationFacade ilfInformationFacade,
      IAuthorizationService authService)
    {
      switch (openReason.OpenAction)
      {
        case OpenActions.Change:
          {
            var splineMovementBase = ilfInformationFacade.MovementBase as MovementBasics.SplineBase;
            // Movements on a spline fold need the module, read from the injection parameters, to
            // gather parameters; other movements use the default reader, which gets only
            // parameters and messages.
            if (splineMovementBase != null && splineMovementBase.IsOnSplineFold)
            {
              var parametersGatherer = new ParametersReader.SplineMovementParametersGatherer(
                teamConfiguration,
                inlineFormParameters,
                injectionParameters.Get<TechHandler2.FileWork.Module>(InjectionData.Module),
                injectionParameters.Get<Messages>(InjectionData.Messages));
              yield return
                new ParametersGatherAction(
                  parametersGatherer,
                  teamConfiguration,
                  new InjectionFacade(this.injectionManager),
                  ilfInformationFacade.MovementBase);
              // Break ends the iterator, so the default reader below is skipped for spline-fold
              // movements.
              break;
            }

            yield return
              new ParametersGatherAction(
                new ParametersReader.DefaultParametersReader(teamConfiguration, inlineFormParameters, injectionParameters.Get<Messages>(InjectionData.Messages)),
                teamConfiguration,
                new InjectionFacade(this.injectionManager),
                ilfInformationFacade.MovementBase);
            break;
          }

        case OpenActions.New:
          {
            var splineMovementBase = ilfInformationFacade.MovementBase as MovementBasics.SplineBase;
            // Yielded for every new form before any gathering, for spline and non-spline movements
            // alike.
            yield return new IncrementSyncLabelAction(teamConfiguration, inlineFormParameters, ilfInformationFacade.MovementBase);
            if (splineMovementBase != null && splineMovementBase.IsOnSplineFold)
            {
              var parametersGatherer = new ParametersReader.SplineMovementParametersGatherer(
                teamConfiguration,
                inlineFormParameters,
                injectionParameters.Get<TechHandler2.FileWork.Module>(InjectionData.Module),
                injectionParameters.Get<Messages>(InjectionData.Messages));
              yield return
                new ParametersGatherAction(
                  parametersGatherer,
                  teamConfiguration,
                  new InjectionFacade(this.injectionManager),
                  ilfInformationFacade.MovementBase);
              break;
            }

            // New movements that are not on a spline fold get a deny-gather action instead of a
            // parameter reader.
            yield return
              new SyncDenyGatherAction(
                teamConfiguration,
                new InjectionFacade(this.injectionManager),
                ilfInformationFacade.MovementBase);
            break;
          }

        // These reasons add no open-reason actions; the broadcast and softkey update around them
        // are still yielded.
        case OpenActions.Cut:
        case OpenActions.Delete:
        case OpenActions.ExternalTouchUp:
        case OpenActions.None:
        case OpenActions.Migrate:
        case OpenActions.CheckExternalInlineFormCanInsertCode:
        case OpenActions.Paste:
        case OpenActions.Copy:
        case OpenActions.BlockChange:
        case OpenActions.ParentChanged:
        case OpenActions.Convert:
          yield break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }
  }
}
