/*
 * WPF view for a folder connection target; the constructor builds the XAML layout and makes the
 * supplied view model its binding source.
 */
using System.Windows.Controls;
using JetBrains.Annotations;

namespace BelneVel.WorkOnline.ConnectionTargetDescriptionWrapper
{
    /// <summary>
    /// Interaction logic for FolderConnectionTargetDescriptionView.xaml
    /// </summary>
    public partial class FolderConnectionTargetDescriptionView : UserControl
    {
        public FolderConnectionTargetDescriptionView([NotNull] FolderConnectionTargetDescriptionViewModel dataContext)
        {
            InitializeComponent();
            // Every binding declared in the XAML resolves against this view model.
            this.DataContext = dataContext;
        }
    }
}
