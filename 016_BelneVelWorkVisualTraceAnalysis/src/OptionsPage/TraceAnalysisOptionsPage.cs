/*
 * Hosts the trace analysis options inside the common options page. When the page needs its
 * control, it reads the stored option section (or starts from a new configuration), copies the
 * legacy-names tooltip flag into the shared view model and wraps that view model in a WPF control.
 * On save it copies the flag back and writes the same configuration object under the same section
 * name. ProvideControl must run before SaveConfiguration, because only ProvideControl assigns the
 * configuration field.
 */
using System.ComponentModel;
using BelneVel.WorkVisual.Trace.Analysis.DataContracts;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel;
using BelneVel.WorkVisualCommonUI.OptionsPage;

namespace BelneVel.WorkVisual.Trace.Analysis.OptionsPage
{
    /// <summary>
    /// Defines the <see cref="TraceAnalysisOptionsPage" />
    /// </summary>
    public class TraceAnalysisOptionsPage : WorkVisualCommonUI.OptionsPage.OptionsPage
    {
        /// <summary>
        /// Defines the configuration of the analysis options
        /// </summary>
        private TraceAnalysisOptionConfiguration traceAnalysisOptionConfiguration;

        /// <summary>
        /// Defines the components
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceAnalysisOptionsPage"/> class.
        /// </summary>
        public TraceAnalysisOptionsPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Every page reads and writes the one shared view model instance, so the tooltip flag it
        /// shows is whatever was last loaded or edited there.
        /// </summary>
        protected TraceAnalysisOptionViewModel ViewModel
        {
            get { return TraceAnalysisOptionViewModel.Instance; }
        }

        protected override System.Windows.FrameworkElement ProvideControl()
        {
            // When ReadConfiguration returns null, a new configuration with its own initial values
            // is used; a stored section of another type makes the cast throw InvalidCastException.
            this.traceAnalysisOptionConfiguration = (TraceAnalysisOptionConfiguration)
                this.ConfigurationService.ReadConfiguration(TraceAnalysisOptionConfiguration.SectionName)
                ?? new TraceAnalysisOptionConfiguration();

            ViewModel.IsLegacyNamesTooltipActive = traceAnalysisOptionConfiguration.IsLegacyNamesTooltipActive;
            
            return new TraceAnalysisOptionsPageControl(ViewModel);
        }

        protected override void SaveConfiguration()
        {
            // Only the tooltip flag is copied back; all other values of the configuration object
            // read in ProvideControl are written out exactly as they were read.
            traceAnalysisOptionConfiguration.IsLegacyNamesTooltipActive = ViewModel.IsLegacyNamesTooltipActive;


            this.ConfigurationService.WriteConfiguration(
                TraceAnalysisOptionConfiguration.SectionName,
                this.traceAnalysisOptionConfiguration);
        }

        /// <summary>
        /// The Dispose
        /// </summary>
        /// <param name="disposing">The disposing<see cref="bool"/></param>
        protected override void Dispose(bool disposing)
        {
            // Only the container created in InitializeComponent is released here, and only on an
            // explicit dispose; the base class disposes the rest.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
