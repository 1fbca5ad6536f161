using System;
using System.ComponentModel;
using System.Windows.Input;

namespace BelneVel.Controls.OkCancelDialogBase
{
    /// <summary>
    /// Interface which describes the needed elements by an OkCancelControl.
    /// </summary>
    public interface IOkCancelViewModel
    {
        /// <summary>
        /// Occurs when user wants to close the control without any action.
        /// </summary>
        event EventHandler<CancelEventArgs> RequestClose;

        /// <summary>
        /// Visible header of the dialog.
        /// </summary>
        string Header { get; }

        /// <summary>
        /// Command for performing the Ok action.
        /// </summary>
        ICommand OkCommand { get; }
    }
}
