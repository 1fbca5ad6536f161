using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.ViewModel.ConnectionMode;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using System;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OnlineMode
{
    /// <summary>
    /// Provides a <see cref="ICommand"/> that serves as a handler for clicking the SaveTraceConfigurationOnline button.
    /// </summary>
    public class SaveTraceConfigurationOnlineCommand : ParameterlessFailSafeCommandBase
    {
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        private readonly ICommonPageViewModel commonPageViewModel;
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private ITraceConfigurationSaver traceConfigurationSaver;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveTraceConfigurationOnlineCommand"/> class.
        /// </summary>
        /// <param name="traceConfigurationViewModel">
        /// The <see cref="ITraceConfigurationViewModel"/> instance.
        /// </param>
        /// <param name="commonPageViewModel">
        /// The <see cref="ICommonPageViewModel"/> instance.
        /// </param>
        /// <param name="traceConfigurationServiceProvider">
        /// The <see cref="ITraceConfigurationServiceProvider"/> that provides needed services.
        /// </param>
        public SaveTraceConfigurationOnlineCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel, [NotNull] ICommonPageViewModel commonPageViewModel, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModel");
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException("commonPageViewModel");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.commonPageViewModel = commonPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }

        private ITraceConfigurationSaver TraceConfigurationSaver
        {
            get { return traceConfigurationSaver ?? (traceConfigurationSaver = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>()); }
        }

        /// <summary>
        /// Analog to <see cref="FailSafeCanExecute"/> and used to modify the "normal" behavior of CanExecute.
        /// </summary>
        /// <remarks>In case of an exception fail-safe CanExecute is used instead.</remarks>
        /// <seealso cref="FailSafeCanExecute"/>
        public override bool CanExecute()
        {
            // Saving needs a loaded configuration, online mode, a reachable source, a selected
            // entry with a non-empty file name and pending changes, and is allowed only in the
            // trace state that marks a finished recording.
            if (this.traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration == null)
            {
                return false;
            }

            var viewModel = commonPageViewModel.CurrentConnectionModeViewModel as OnlineModeViewModel;

            if (viewModel == null)
            {
                return false;
            }

            var selectedConfigurationContainer = commonPageViewModel.SelectedConfigurationContainer;
            
            return selectedConfigurationContainer.ConfigInfo != null &&
                   selectedConfigurationContainer.Source != null &&
                   selectedConfigurationContainer.Source.IsCurrentlyAvailable &&
                   !string.IsNullOrEmpty(selectedConfigurationContainer.ConfigInfo.FileName) &&
                   commonPageViewModel.Parent.LoadedConfigurationContainer.ConfigInfo != null &&
                   commonPageViewModel.Parent.ConfigChanged &&
                   viewModel.KrcTraceState == Constants.TraceStateEnd;
        }

        /// <summary>
        /// The execution in fail safe context.
        /// </summary>
        public override void FailSafeExecute()
        {
            // The data saved comes from the loaded container, not from the selected one; the two
            // can differ while a selection change is being handled.
            var configurationContainer = traceConfigurationViewModel.LoadedConfigurationContainer;
            var configuration = configurationContainer.TraceConfiguration;
            var configurationInfo = configurationContainer.ConfigInfo;

            // Called through the lazy property, so the saver is resolved only when the first save
            // happens.
            this.TraceConfigurationSaver.Save(traceConfigurationViewModel, configurationInfo.FileName, configuration, configurationContainer.Source, true, true, false);
        }

        /// <summary>
        /// A customized "catch {}" - handler.
        /// </summary>
        /// <param name="ex">
        /// The exception that caused the handler to "jump in".
        /// </param>
        public override void HandleError(Exception ex)
        {
            // A failed save is treated as a lost connection; the source is marked unavailable,
            // which disables the online commands that check it.
            commonPageViewModel.SelectedConfigurationContainer.Source.IsCurrentlyAvailable = false;
        }
    }
}
