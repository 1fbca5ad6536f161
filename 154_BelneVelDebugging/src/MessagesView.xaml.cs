using System.Windows.Controls;

namespace BelneVel.Debugging
{
    public partial class MessagesView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessagesView"/> class.
        /// </summary>
        public MessagesView()
        {
            // Loads the XAML layout of the messages panel.
            InitializeComponent();
        }
    }
}
