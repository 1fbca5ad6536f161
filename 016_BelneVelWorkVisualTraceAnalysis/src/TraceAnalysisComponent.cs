using Syritia.Components;
using BelneVel.Common.ResourceAccess;
using BelneVel.WorkVisual.Trace.Analysis.DataContracts;
using BelneVel.WorkVisual.Trace.Analysis.util;
using BelneVel.WorkVisualCommonUI;

using BelneVel.WorkVisual.Trace.Analysis.View;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel;
using System;
using Kr = BelneVel.CoreUtil;

namespace BelneVel.WorkVisual.Trace.Analysis
{
    /// <summary>
    /// The <see cref="TraceAnalysisComponent"/> class represents the entry point in the application containing the TraceAnalysisView.
    /// It serves for loading and displaying the <see cref="TraceAnalysisView"/>.
    /// </summary>
    public class TraceAnalysisComponent : WpfEditorComponentBase<TraceAnalysisView>
    {
        /// <summary>
        /// Starts true so the legacy-names info message is logged only on the first Open of this
        /// component instance, not on every reopen.
        /// </summary>
        private bool _firstTimeLoaded = true;

        /// <summary>
        /// Specifies if the <see cref="TraceAnalysisView"/> is loaded or not.
        /// </summary>
        public bool EditorIsOpen { get { return IsInstanceOpen; } }

        /// <summary>
        /// Gets this <see cref="TraceAnalysisComponent"/>'s <see cref="IIndexedResourceAccessor"/>.
        /// </summary>
        public IIndexedResourceAccessor Resources { get { return ViewModel.Resources; } }

        /// <summary>
        /// Gets this instance's <see cref="TraceAnalysisViewModel"/>.
        /// </summary>
        public TraceAnalysisViewModel ViewModel
        {
            // Throws NotSupportedException rather than returning null when the base view model is
            // of another type, so callers never see a null view model from this getter.
            get
            {
                if (base.ViewModel is TraceAnalysisViewModel)
                {
                    return base.ViewModel as TraceAnalysisViewModel;
                }
                else
                {
                    throw new NotSupportedException("This kind of ViewModel is not supported!");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceAnalysisComponent"/> class.
        /// </summary>
        public TraceAnalysisComponent() : base(false, "BelneVel.WorkVisual.Trace.Analysis.ViewModel.TraceAnalysisViewModel", new[] { "WorkspaceAdministration" }, "WindowTraceAnalysis")
        {
        }

        /// <summary>
        /// Triggers standard component initialization procedures.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Called when the <see cref="EditorComponent"/> is to be opened.
        /// </summary>
        protected override void Open()
        {
            // Colors are reset before anything else so every opening of the editor starts from the
            // initial channel color assignment.
            ColorManager.ResetColors();
            this.ViewModel.ComponentFrameworkService = ComponentFramework;
            // Must run before the next line, which reads TraceAnalysisOptionConfiguration and
            // would fail if it were still null.
            InitializeTraceAnalysisOptionConfiguration(ViewModel);
            // Copies the stored tooltip option into the shared option view model so the tooltip
            // setting matches the configuration each time the editor opens.
            TraceAnalysisOptionViewModel.Instance.IsLegacyNamesTooltipActive = this.ViewModel.TraceAnalysisOptionConfiguration.IsLegacyNamesTooltipActive;
            if (_firstTimeLoaded)
            {
                Kr.Logging.MessageLogger.WriteInfo("General", Properties.Resources.LegacyNamesMessage);
                _firstTimeLoaded = false;
            }
            // Base Open runs last, after the view model has its framework service and option
            // configuration.
            base.Open();
        }

        /// <summary>
        /// Called whenever this <see cref="TraceAnalysisComponent"/>'s <see cref="View"/> can be closed.
        /// </summary>
        /// <param name="view">The <see cref="IView"/> about to close.</param>
        /// <returns>True if the view may be closed, false if not.</returns>
        protected override bool CanCloseView(Common.ViewModel.IView view)
        {
            // The view model is disposed whenever closing is queried, before the base decides
            // whether the view may close.
            ViewModel.Dispose();
            return base.CanCloseView(view);
        }

        private void InitializeTraceAnalysisOptionConfiguration(TraceAnalysisViewModel traceAnalysisViewModel)
        {
            // Without a configuration service, the configuration is left as it is and only the
            // default below can fill it.
            if (traceAnalysisViewModel.ConfigurationService != null)
            {
                traceAnalysisViewModel.TraceAnalysisOptionConfiguration = (TraceAnalysisOptionConfiguration)traceAnalysisViewModel.ConfigurationService.ReadConfiguration(TraceAnalysisOptionConfiguration.SectionName);
            }
            // Covers both a missing service and a read that returned null, so the option
            // configuration is never null after this method.
            if (traceAnalysisViewModel.TraceAnalysisOptionConfiguration == null)
            {
                traceAnalysisViewModel.TraceAnalysisOptionConfiguration = new TraceAnalysisOptionConfiguration() { IsLegacyNamesTooltipActive = Constants.DefaultIsLegacyNamesTooltipActive };
            }
        }

    }
}
