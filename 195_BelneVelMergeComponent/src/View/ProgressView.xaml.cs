using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;

namespace BelneVel.MergeComponent.View
{
    /// <summary>
    /// Progress overlay of the merge dialog; steps report their current work through
    /// <see cref="IMergeProgress.Update"/>.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ProgressView : UserControl, IMergeProgress
    {
        private readonly IDispatcher dispatcher;

        public ProgressView(IDispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
            InitializeComponent();
        }

        /// <inheritdoc />
        public void Update(string progressText)
        {
            if (dispatcher != null)
                dispatcher.InvokeIfRequired(() => this.progressText.Text = progressText);
            else
                this.progressText.Text = progressText;
        }
    }
}
