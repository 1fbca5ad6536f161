using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BelneVel.UpdateManager.OptionPages
{
    /// <summary>
    /// Options page control with the rollout manager's confirmations.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class RolloutSettingsOptionsPage : UserControl
    {
        public RolloutSettingsOptionsPage()
        {
            InitializeComponent();
        }
    }
}
