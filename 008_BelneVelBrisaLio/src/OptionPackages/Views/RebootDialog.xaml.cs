using BelneVel.Common.WorkVisual;
using BelneVel.Controls.DialogBase;

namespace BelneVel.BrisaLio.OptionPackages.Views
{
    /// <summary>
    /// Counts down to the reboot the installed options need; its data context is a
    /// <see cref="ViewModels.RebootDialogViewModel"/>, which closes it on cancel.
    /// </summary>
    public partial class RebootDialog : DialogBase, IClosableView
    {
        public RebootDialog()
        {
            this.InitializeComponent();
        }
    }
}
