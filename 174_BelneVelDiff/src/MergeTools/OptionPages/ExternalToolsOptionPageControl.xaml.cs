/*
 * WPF view of the external tool options page; it binds through its DataContext to the given view
 * model and rejects a null one with ArgumentNullException.
 */
using System;
using System.Windows.Controls;

using JetBrains.Annotations;

using BelneVel.Diff.MergeTools.ViewModels;

namespace BelneVel.Diff.MergeTools.OptionPages
{
    public partial class ExternalToolsOptionPageControl : UserControl
    {
        public ExternalToolsOptionPageControl([NotNull] ExternalToolsOptionViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
