namespace BelneVel.Diagnostics.ImportExport
{
    using System.Windows.Controls;

    /// <summary>
    /// The error page of the network capture wizard: shows the message held by its DataContext.
    /// </summary>
    public partial class ErrorPage : UserControl
    {
        public ErrorPage(string message)
        {
            InitializeComponent();
            DataContext = message;
        }
    }
}
