using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BelneVel.UpdateManager.OptionPages
{
    /// <summary>
    /// Options page control with the bundle and package folders.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class LocalPathOptionsPage : UserControl
    {
        public LocalPathOptionsPage()
        {
            InitializeComponent();
        }
    }
}
