/*
 * Parse information page whose content comes entirely from its XAML, which the constructor loads.
 */
namespace BelneVel.SafetyConfig.WorkVisualView {
    using BelneVel.CoreUtil.Attributes;
    using System.Windows.Controls;

    public partial class ParseInfoPage : UserControl {

        /// <summary> ctor() </summary>
        public ParseInfoPage() {
            InitializeComponent();
        }
    }
}
