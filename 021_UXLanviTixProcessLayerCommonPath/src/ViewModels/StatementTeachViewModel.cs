/*
 * Base view model for statement teach panels. It resolves settings, the application and the event
 * aggregator from IoC, and subscribes to refresh messages. On activation it hooks simulation start
 * and viewport modifier changes. Modifier changes and refresh messages call RefreshAction, while a
 * simulation start asks whether to leave edit mode. Apply and Cancel finish or abort an unfinished
 * ActionItem and detach the simulation handler.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Input;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using Screen = Caliburn.Micro.Screen;

namespace UX.LanviTix.ProcessLayer.Common.Path.ViewModels
{
    public static class MessageBoxHelper
    {
        /// <summary>
        /// Resolves the message box service on every call and returns true only for a Yes answer.
        /// </summary>
        public static bool ShowYesNo(string messageBoxText, string caption)
        {
            var messageBoxService = IoC.Get<IMessageBoxService>();
            var buttons = MessageBoxButton.YesNo;
            return messageBoxService.Show(messageBoxText, caption, buttons) == MessageBoxResult.Yes;
        }
    }

    public class RefreshPipelineMessage
    {
    }

    public class TeachViewActivatedMessage
    {
    }

    public abstract partial class StatementTeachViewModel : Screen, IPathRayTeachViewModel, ICommandViewModel, IHandle<RefreshPipelineMessage>
    {
        private readonly IApplication _application;
        private readonly IApplicationSettingService _appSettings;
        private IEventAggregator _eventAggregator;

        public abstract string Title { get; }

        public abstract string AssociatedCommandId { get; }

        protected StatementTeachViewModel()
        {
            this._appSettings = IoC.Get<IApplicationSettingService>();
            this._application = IoC.Get<IApplication>();
            // Unsubscribing first keeps the instance registered only once, even if it was already
            // subscribed.
            this.EventAggregator.Unsubscribe(this);
            this.EventAggregator.Subscribe(this);
        }

        public void NotifyOptionsChanged()
        {
            // Refreshes all bindings only while the action is an IStatementTeachAction; other
            // actions and a null action are ignored.
            if (this.ActionItem is IStatementTeachAction)
            {
                this.NotifyOfPropertyChange(string.Empty);
            }
        }

        protected IEventAggregator EventAggregator
        {
            get
            {
                // Resolved on first use and cached; the constructor already triggers this.
                this._eventAggregator = this._eventAggregator ?? IoC.Get<IEventAggregator>();
                return this._eventAggregator;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            _ = this._appSettings.GetSection<IGeneralSection>().GeneralElement;

            // Removing before adding keeps exactly one subscription across repeated activations.
            // OnDeactivate detaches only the modifier handler; this one stays until Apply, Cancel
            // or a Yes answer.
            this._application.Simulation.SimulationStarted -= this.OnSimulationStarted;
            this._application.Simulation.SimulationStarted += this.OnSimulationStarted;

            HelperViewport.OnModifierChange -= OnModifierChange;
            HelperViewport.OnModifierChange += OnModifierChange;

            this.EventAggregator.Publish(new TeachViewActivatedMessage());

            this.NotifyOfPropertyChange(string.Empty);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            HelperViewport.OnModifierChange -= OnModifierChange;
        }

        protected void RefreshAction()
        {
            (this.ActionItem as IStatementTeachAction)?.RefreshAction();
        }

        #region Leave edit mode handling
        private void AskForLeavingEditForSimulation()
        {
            // Pauses first so the simulation waits while the user decides. On No, the simulation
            // stays paused and the handler stays attached.
            this._application.Simulation.Pause();
            var answer = MessageBoxHelper.ShowYesNo(Resources.MessageBoxTextSelectCurveModeActive,
                Resources.MessageBoxCaptionSelectCurveModeActive);
            if (answer)
            {
                // Detached before Run so that a start raised by that call does not prompt again.
                this._application.Simulation.SimulationStarted -= this.OnSimulationStarted;
                this._application.Simulation.Run(double.MaxValue); // this leaves the edit mode of this command.
                this.Cancel();
            }
        }
        #endregion

        #region Key Handling
        private void OnModifierChange(EventArgs e)
        {
            this.RefreshAction();
        }
        #endregion

        #region EventHandling
        private void OnSimulationStarted(object sender, EventArgs e)
        {
            // Marshals the prompt onto the UI thread.
            Execute.OnUIThreadAsync(async () => this.AskForLeavingEditForSimulation());
        }

        #endregion

        #region ICommandViewModel

        public ICommandPanelAction ActionItem { get; set; }

        public string Description => null;

        public bool Apply()
        {
            // Returns true when there is no action or the action has already finished; otherwise
            // returns the result of ApplyAction.
            var result = true;
            this._application.Simulation.SimulationStarted -= this.OnSimulationStarted;
            if (this.ActionItem != null && !this.ActionItem.ActionFinished)
            {
                result = this.ActionItem.ApplyAction();
            }

            return result;
        }

        public void Cancel()
        {
            this._application.Simulation.SimulationStarted -= this.OnSimulationStarted;
            // Aborts only an action that exists and has not finished yet.
            if (this.ActionItem != null && !this.ActionItem.ActionFinished)
            {
                this.ActionItem.CancelAction();
            }
        }
        #endregion

        public void Handle(RefreshPipelineMessage message)
        {
            this.RefreshAction();
        }
    }
}
