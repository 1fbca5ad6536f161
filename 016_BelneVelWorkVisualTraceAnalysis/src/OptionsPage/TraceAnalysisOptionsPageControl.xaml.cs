using System;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel;

namespace BelneVel.WorkVisual.Trace.Analysis.OptionsPage
{
    /// <summary>
    /// Interaktionslogik für TraceAnalysisOptionsPageControl.xaml
    /// </summary>
    public partial class TraceAnalysisOptionsPageControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TraceAnalysisOptionsPageControl"/> class.
        /// </summary>
        public TraceAnalysisOptionsPageControl([NotNull] TraceAnalysisOptionViewModel viewModel)
        {
            // Checked before InitializeComponent so a null view model fails before any XAML loads.
            // The check box binds two-way to it.
            if(viewModel == null)
                throw new ArgumentNullException("viewModel");

            this.InitializeComponent();
            
            this.DataContext = viewModel;
        }
    }
}
