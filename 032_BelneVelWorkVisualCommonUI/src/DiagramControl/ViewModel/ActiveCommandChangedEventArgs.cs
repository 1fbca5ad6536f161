using System;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel
{
    /// <summary>
    /// Represents active command and support for click and dragging mechanism.
    /// </summary>
    public class ActiveCommandChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveCommandChangedEventArgs"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        public ActiveCommandChangedEventArgs(DiagramCommandsEnum command)
        {
            // Command is settable, so handlers can change it after construction.
            Command = command;
        }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public DiagramCommandsEnum Command { get; set; }
    }
}
