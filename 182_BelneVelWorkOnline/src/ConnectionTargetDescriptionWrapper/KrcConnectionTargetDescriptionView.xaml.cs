/*
 * WPF view for a KRC connection target; the constructor builds the XAML layout and makes the
 * supplied view model the binding source.
 */
using System.Windows.Controls;
using JetBrains.Annotations;

namespace BelneVel.WorkOnline.ConnectionTargetDescriptionWrapper
{
    /// <summary>
    /// Interaction logic for KrcConnectionTarget.xaml
    /// </summary>
    public partial class KrcConnectionTargetDescriptionView : UserControl
    {
        public KrcConnectionTargetDescriptionView([NotNull] KrcConnectionTargetDescriptionViewModel dataContext)
        {
            InitializeComponent();
            this.DataContext = dataContext;
        }
    }
}
