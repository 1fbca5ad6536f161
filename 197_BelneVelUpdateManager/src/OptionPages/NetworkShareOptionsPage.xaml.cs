using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BelneVel.UpdateManager.OptionPages
{
    /// <summary>
    /// Options page control with the network share packages are offered from.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class NetworkShareOptionsPage : UserControl
    {
        public NetworkShareOptionsPage()
        {
            InitializeComponent();
        }
    }
}
