using System.Windows.Controls;

namespace BelneVel.BrisaLio.Optionpage
{
    /// <summary>
    /// Options page of the option profile settings: best-profile inspection, dynamic profile
    /// creation and the on-demand package repositories. Its data context is an
    /// <see cref="IOptionProfileOptionsViewModel"/>.
    /// </summary>
    public partial class OptionProfileOptionsPage : UserControl
    {
        public OptionProfileOptionsPage()
        {
            this.InitializeComponent();
        }
    }
}
