namespace BelneVel.Diagnostics.LogViewer
{
    using System.Windows.Controls;
    using Syritia.UIFramework;

    /// <summary>
    /// The log view editor: one tab per controller with its message log and system log.
    /// </summary>
    public partial class LogViewEditorControl : UserControl
    {
        public LogViewEditorControl(IUIFramework2 uiFramework)
        {
            UiFramework = uiFramework;
            InitializeComponent();
        }

        public IUIFramework2 UiFramework { get; private set; }
    }
}
