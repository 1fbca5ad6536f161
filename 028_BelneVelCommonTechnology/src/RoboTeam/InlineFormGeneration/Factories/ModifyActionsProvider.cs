/*
 * Maps each inline form modification type to a factory of IIlfModifyAction objects. GetInstance
 * builds one shared provider on its first call, creating all seven factories from the given model
 * facade and injection manager. GetModifyActions then streams the actions of the factory chosen by
 * the modification type. The factories are only assigned in GetInstance, so a provider must come
 * from there before GetModifyActions is used.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories
{
  using System;
  using System.Collections.Generic;

  using Actions;
  using JetBrains.Annotations;
  using Common.Injection;
  using Core;
  using Interfaces;
  using RoboTeam.Interfaces;

  /// <summary>
  ///   This class offers a method to modify an inline form.
  ///   The actual modification is happening via several
  ///   <seealso cref="IIlfModifyAction" /> objects.
  /// </summary>
  public class ModifyActionsProvider : IModifyActionsProvider
  {
    /// <summary>
    /// Shared by all callers once set; nothing here resets it.
    /// </summary>
    private static ModifyActionsProvider instance;

    internal ModifyActionsProvider()
    {
    }

    private IActionsFactory AddAfterFactory { get; set; }

    private IActionsFactory CodeGenFactory { get; set; }

    private IActionsFactory DisplayBeforeFactory { get; set; }

    private IActionsFactory FirstUsageFactory { get; set; }

    private IActionsFactory OnCloseFactory { get; set; }

    private IActionsFactory GetParametersFactory { get; set; }

    private IActionsFactory OnPasteBeforeFactory { get; set; }

    public static ModifyActionsProvider GetInstance([NotNull] IModelFacade modelFacade, IInjectionManager injectionManager)
    {
      // Later calls return the cached provider and ignore their arguments, so the factories keep
      // the facade and manager from the first call.
      if (instance != null)
      {
        return instance;
      }

      // Every factory gets the model facade; four of them also receive the injection manager.
      instance = new ModifyActionsProvider
                   {
                     FirstUsageFactory = new FirstUsageActionsFactory(modelFacade),
                     DisplayBeforeFactory = new OnDisplayBeforeActionsFactory(modelFacade, injectionManager),
                     AddAfterFactory = new OnAddAfterActionsFactory(modelFacade),
                     OnCloseFactory = new OnCloseActionsFactory(modelFacade),
                     CodeGenFactory = new CodeGenActionsFactory(modelFacade, injectionManager),
                     GetParametersFactory = new GetParametersActionsFactory(modelFacade, injectionManager),
                     OnPasteBeforeFactory = new OnPasteBeforeFactory(modelFacade, injectionManager)
                   };
      return instance;
    }

    /// <summary>
    /// As an iterator, this runs only when the result is enumerated, so an unknown modificationType
    /// throws then rather than at the call. For example, GetParameters yields whatever
    /// GetParametersActionsFactory produces, possibly nothing.
    /// </summary>
    public IEnumerable<IIlfModifyAction> GetModifyActions(ModificationType modificationType, InjectionParameters injectionParameters)
    {
      switch (modificationType)
      {
        case ModificationType.After:
          foreach (var ilfAction in this.AddAfterFactory.GetActions(injectionParameters))
          {
            yield return ilfAction;
          }

          break;

        case ModificationType.FirstUsage:
          foreach (var ilfAction in this.FirstUsageFactory.GetActions(injectionParameters))
          {
            yield return ilfAction;
          }

          break;

        case ModificationType.OnDisplayBefore:
          foreach (var ilfAction in this.DisplayBeforeFactory.GetActions(injectionParameters))
          {
            yield return ilfAction;
          }

          break;
        case ModificationType.OnCodeGen:
          foreach (var ilfAction in this.CodeGenFactory.GetActions(injectionParameters))
          {
            yield return ilfAction;
          }

          break;
        case ModificationType.OnClose:
          foreach (var ilfAction in this.OnCloseFactory.GetActions(injectionParameters))
          {
            yield return ilfAction;
          }

          break;
        case ModificationType.GetParameters:
          foreach (var ilfAction in this.GetParametersFactory.GetActions(injectionParameters))
          {
            yield return ilfAction;
          }
            
          break;
        case ModificationType.OnPasteBefore:
          foreach (var ilfAction in this.OnPasteBeforeFactory.GetActions(injectionParameters))
          {
            yield return ilfAction;
          }

          break;
        // Before has no factory and yields an empty sequence.
        case ModificationType.Before:
          break;
        default:
          throw new ArgumentOutOfRangeException("modificationType");
      }
    }
  }
}
