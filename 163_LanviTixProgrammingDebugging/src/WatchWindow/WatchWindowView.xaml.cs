using System.Windows.Controls;

namespace LanviTix.Programming.Debugging.WatchWindow
{
    /// <summary>
    /// Watch window view.
    /// </summary>
    public partial class WatchWindowView
    {
        /// <summary>
        /// Creates a new instance of the <see cref="WatchWindowView"/> class.
        /// </summary>
        public WatchWindowView()
        {
            // Creates the named variablesGrid field that the view model reaches through the
            // ContentPane in Handle.
            InitializeComponent();
        }
    }
}
