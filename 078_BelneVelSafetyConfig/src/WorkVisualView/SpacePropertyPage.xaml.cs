/*
 * Code-behind for the space property page, which does nothing beyond loading the content defined
 * in its XAML.
 */
using System.Windows.Controls;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    /// <summary>
    /// Interaktionslogik für SpacePropertyPage.xaml
    /// </summary>
    [ExcludeFromAutomaticTest]
    public partial class SpacePropertyPage : UserControl
    {
        public SpacePropertyPage()
        {
            InitializeComponent();
        }
    }
}
