namespace BelneVel.Diagnostics.LogViewer
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A link of a log message to the diagnosis of the module the message names; following it runs the jump command
    /// with the link's address.
    /// </summary>
    public class DiagJumpLinkViewModel
    {
        public DiagJumpLinkViewModel(Uri jumpUri, bool isEnabled, ICommand jumpCommand, string displayText, string toolTip)
        {
            JumpUri = jumpUri;
            IsEnabled = isEnabled;
            JumpCommand = jumpCommand;
            DisplayText = displayText;
            ToolTip = toolTip;
        }

        public Uri JumpUri { get; private set; }

        public bool IsEnabled { get; private set; }

        /// <summary>The command that jumps; its parameter is <see cref="JumpUri"/>.</summary>
        public ICommand JumpCommand { get; private set; }

        public string DisplayText { get; private set; }

        public string ToolTip { get; private set; }
    }
}
