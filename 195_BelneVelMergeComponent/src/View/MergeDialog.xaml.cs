using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BelneVel.Merge;

namespace BelneVel.MergeComponent.View
{
    /// <summary>
    /// The merge wizard window: header, the current step's view, the progress overlay and the
    /// previous/next/close buttons of the <see cref="ViewModel.MergeViewModel"/>.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class MergeDialog : Window
    {
        public MergeDialog()
        {
            InitializeComponent();
            closeButton.Content = Properties.Resources.Close;
        }

        /// <summary>
        /// Gets or sets the handler asked whether the wizard may be closed now; closing cancels it.
        /// </summary>
        public ICancelationHandler CancelationHandler { get; set; }

        protected override void OnClosing(CancelEventArgs e)
        {
            // While a step is finishing, the dialog stays open.
            if (CancelationHandler != null)
            {
                if (!CancelationHandler.IsCancelAllowed())
                {
                    e.Cancel = true;
                    return;
                }
                CancelationHandler.Cancel();
            }
            base.OnClosing(e);
        }

        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
