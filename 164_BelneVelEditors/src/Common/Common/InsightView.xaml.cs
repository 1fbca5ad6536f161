/*
 * User control that shows one insight message, with Error as the default severity, by setting a
 * new view model as the data context of its XAML.
 */
using System.Windows.Controls;

namespace BelneVel.Editors.Common.Common
{
    /// <summary>
    /// Zeigt eine Insight-Nachricht eines bestimmten Typs an.
    /// </summary>
    public partial class InsightView
        : UserControl
    {
        public InsightView(string errorMessage) : this(errorMessage, InsightMessageType.Error)
        {
        }

        public InsightView(string errorMessage, InsightMessageType type)
        {
            this.InitializeComponent();
            // The view model is built once here, so changing the message later needs a new view.
            this.DataContext = new InsightMessageWindowViewModel(errorMessage, type);
        }
    }
}
