/*
 * Code-behind for a single find-usages result, with a FindUsageResultViewModel as its DataContext.
 * Double-click hands navigation to the view model's JumpTo. JumpTo uses the view model's own
 * Environment, not the one stored on this view.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Krl.FindUsage
{
    /// <summary>
    /// Interaction logic for SingleUsageView.xaml
    /// </summary>
    public partial class SingleUsageView : UserControl
    {
        public SingleUsageView(FindUsageResultViewModel viewModel, IEditorEnvironment environment)
            : this(viewModel)
        {
            Environment = environment;
        }

        public SingleUsageView(FindUsageResultViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// Leaves the DataContext unset. Double-click does nothing until a FindUsageResultViewModel
        /// is assigned.
        /// </summary>
        public SingleUsageView()
        {
            InitializeComponent();
        }

        public IEditorEnvironment Environment
        {
            get;
            private set;
        }

        public void OnMouseDoubleClick(object sender, EventArgs e)
        {
            var model = DataContext as FindUsageResultViewModel;
            if (model == null)
            {
                return;
            }

            // Nothing is opened while no usage is selected.
            var usage = model.SelectedUsage;
            if (usage == null)
            {
                return;
            }

            model.JumpTo(usage);
        }
    }
}
