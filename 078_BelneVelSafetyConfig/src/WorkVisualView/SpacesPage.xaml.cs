/*
 * Code-behind for the spaces page; the constructor just loads the XAML content, and there is no
 * other logic.
 */
using System.Windows.Controls;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    /// <summary>
    /// Interaktionslogik für SpacesPage.xaml
    /// </summary>
    [ExcludeFromAutomaticTest]
    public partial class SpacesPage : UserControl
    {
        public SpacesPage()
        {
            InitializeComponent();
        }
    }
}
