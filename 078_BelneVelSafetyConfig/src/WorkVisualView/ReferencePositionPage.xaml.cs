/*
 * Code-behind for the reference position page; it only loads the content defined in XAML and has
 * no logic of its own.
 */
using System.Windows.Controls;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    /// <summary>
    /// Interaktionslogik für ReferencePositionPage.xaml
    /// </summary>
    [ExcludeFromAutomaticTest]
    public partial class ReferencePositionPage : UserControl
    {
        public ReferencePositionPage()
        {
            InitializeComponent();
        }
    }
}
