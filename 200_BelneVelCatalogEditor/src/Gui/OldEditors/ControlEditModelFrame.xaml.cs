using System.Windows.Controls;
using BelneVel.CatalogEditor.ViewModel;

// ReSharper disable once CheckNamespace
namespace BelneVel.CatalogEditor.Gui.OldEditors
{
    /// <summary>
    /// Interaction logic for ControlEditModelFrame.xaml
    /// </summary>
    public partial class ControlEditModelFrame : UserControl
    {
        /// <summary>
        /// Hosts only the layout declared in its XAML and has no code-behind logic.
        /// </summary>
        public ControlEditModelFrame()
        {
            InitializeComponent();
        }
    }
}
