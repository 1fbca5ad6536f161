/*
 * Exported through MEF as both a panel action and a stop-panel action, with a new instance for
 * each import. Starting publishes a show message for this instance to the event aggregator, and
 * cancelling publishes the matching hide message. ApplyAction reports success without doing any
 * other work, and StartAction does not use its completed callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.StoppingDistance.Action
{
  [Export(typeof(ICommandPanelAction))]
  [Export(typeof(ILandaliaStopPanelAction))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class LandaliaStopPanelAction : ILandaliaStopPanelAction, ICommandPanelAction
  {
    #region ICommandPanelAction Members

    public string AssociatedModelId => "LandaliaStopPanelViewModel";

    public string AssociatedSiteId => "LandaliaStopPanelAction";

    public string Title { get; set; }

    public string Description { get; set; }

    public string ApplyButtonText { get; set; }

    public string CancelButtonText { get; set; }

    public List<IProperty> ActionProperties { get; set; }

    public bool ActionFinished { get; set; }

    public string ErrorMessage { get; set; }

    public string CallingCommandName { get; set; }

    public bool ApplyAction()
    {
      return true;
    }

    public void CancelAction()
    {
      _eventAggregator?.Publish(new CommandPanelHideMessage(this));
    }

    public void StartAction(EventHandler<ResultCompletionEventArgs> completed = null)
    {
      _eventAggregator?.Publish(new CommandPanelShowMessage(this));
    }

    #endregion
    /// <summary>
    /// Resolved from the Caliburn IoC container when the instance is constructed. If it is null,
    /// the null-conditional publishes send nothing.
    /// </summary>
    private readonly IEventAggregator _eventAggregator = IoC.Get<IEventAggregator>();
  }
}
