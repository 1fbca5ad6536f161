/*
 * The WPF view of the diff options page; its code-behind only loads the XAML.
 */
namespace BelneVel.Diff.OptionPages
{
    public partial class DiffOptionsPageView
    {
        public DiffOptionsPageView()
        {
            InitializeComponent();
        }
    }
}
