namespace BelneVel.Controls.TreeList.Sample
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TreeListSample.xaml.
    /// </summary>
    public partial class TreeListSample : UserControl
    {
        /// <summary>
        /// The markup sets no Model, so the tree shows no rows until one is assigned.
        /// </summary>
        public TreeListSample()
        {
            this.InitializeComponent();
        }
    }
}
