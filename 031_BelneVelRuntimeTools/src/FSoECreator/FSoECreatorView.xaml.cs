/*
 * Opens the FSoE creator window modelessly with a new view model as its data context; enabling
 * modeless keyboard interop lets the window get keyboard input when shown from a Windows Forms
 * message loop.
 */
namespace BelneVel.RuntimeTools.FSoECreator
{
    using System.Windows;
    using System.Windows.Forms.Integration;

    /// <summary>
    /// Interaction logic for FSoECreatorView.xaml
    /// </summary>
    public partial class FSoECreatorView : Window
    {
        public FSoECreatorView()
        {
            this.InitializeComponent();
        }

        public static void ShowWpf()
        {
            FSoECreatorView view = new FSoECreatorView { DataContext = new FSoECreatorViewModel() };
            ElementHost.EnableModelessKeyboardInterop(view);
            view.Show();
        }
    }
}
