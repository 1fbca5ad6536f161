using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Merge.Workflow;

namespace BelneVel.MergeComponent.View
{
    /// <summary>
    /// Options view of the online source provider: the projects on the controller; a double-click
    /// on the selected one moves the workflow on.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class OnlineProjectSelectionView : UserControl
    {
        private readonly IMergeWorkflow workflow;

        public OnlineProjectSelectionView([CanBeNull] IMergeWorkflow workflow)
        {
            this.workflow = workflow;
            InitializeComponent();
        }

        private async void OnProjectDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            if (workflow != null && workflow.CanMoveNext())
            {
                await workflow.MoveNextAsync();
            }
        }
    }
}
