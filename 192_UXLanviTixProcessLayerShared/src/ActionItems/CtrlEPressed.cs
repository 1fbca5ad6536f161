/*
 * Binds the Ctrl+E shortcut to an action item that broadcasts an empty CtrlEPressedMessage over
 * the Caliburn.Micro event aggregator whenever it executes, so any subscriber can react. The class
 * is exported through MEF as an IActionItem.
 */
using Caliburn.Micro;
using System;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Shared.ActionItems;
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared.ActionItems
{
	/// <summary>
	/// Message Shortcut is pressed
	/// </summary>
	public class CtrlEPressedMessage
	{
	}
    /// <summary>
    /// CtrlEShortcutActionItem
    /// </summary>
    [Export(typeof(IActionItem))]
	public class CtrlEShortcutActionItem : ActionItem
	{
		private IEventAggregator _eventAggregator;
		/// <inheritdoc/>
		public CtrlEShortcutActionItem() : base("CtrlEShortCutActionItem")
		{
			canExecute = () => { return true; };
			SkipAbortWhenExecuted = true;
			AttachTo = "[Shortcut Control + E] = [Action Execute]";
		}

		private IEventAggregator EventAggregator
		{
			get
			{
				// The aggregator is fetched from the IoC container on first access and cached, so
				// later calls reuse the same instance.
				_eventAggregator = _eventAggregator ?? IoC.Get<IEventAggregator>();
				return _eventAggregator;
			}
		}

        /// <inheritdoc/>
		public override void Execute()
		{
			EventAggregator?.Publish(new CtrlEPressedMessage());
		}
	}
}
