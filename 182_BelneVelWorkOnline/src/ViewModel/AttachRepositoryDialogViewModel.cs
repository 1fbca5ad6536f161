namespace BelneVel.WorkOnline.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Input;
    using System.Windows.Media;

    using BelneVel.Controls;
    using BelneVel.CoreUtil.Windows.Input;

    /// <summary>
    /// View model for the dialog showing that there are online changes in the repository and that the user has the possibility
    /// to either upload them or revoke all changes.
    /// </summary>
    public class AttachRepositoryDialogViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttachRepositoryDialogViewModel"/> class.
        /// </summary>
        public AttachRepositoryDialogViewModel()
        {
            // Both commands record the choice in UploadChanges before asking the view to close, so
            // the caller can read it after the dialog ends.
            this.UploadCommand = new RelayCommand(o =>
            {
                this.UploadChanges = true;
                // Passes false so the close is not cancelled.
                this.RaiseCloseRequest(false);
            });

            this.DiscardCommand = new RelayCommand(o =>
            {
                this.UploadChanges = false;
                this.RaiseCloseRequest(false);
            });
        }

        /// <summary>
        /// Notifies subscribers that the user wants to revoke all changes for elements in the project repository so that
        /// these elements have the same version as the ones in the controller.
        /// </summary>
        public event EventHandler RestoreRepository;

        /// <summary>
        /// Event raised when the dialog is requested to be closed.
        /// </summary>
        public event EventHandler<CancelEventArgs> CloseRequest;

        /// <summary>
        /// Gets the image shown in the upper left corner of the dialog window.
        /// </summary>
        public ImageSource DialogImage
        {
            get
            {
                // A new image is built from the system warning icon on every read.
                return SystemIcons.Warning.ToImageSource();
            }
        }

        /// <summary>
        /// Gets the command for canceling the synchronization.
        /// </summary>
        public ICommand DiscardCommand { get; private set; }

        /// <summary>
        /// Gets a value indicating whether changes in repository should be uploaded.
        /// </summary>
        public bool UploadChanges { get; private set; }
        
        /// <summary>
        /// Gets the command for starting the synchronization.
        /// </summary>
        public ICommand UploadCommand { get; private set; }

        /// <summary>
        /// Raises the <see cref="CloseRequest"/> event requesting the view to be closed.
        /// </summary>
        /// <param name="cancel">A value indicating if the window close was canceled.</param>
        protected virtual void RaiseCloseRequest(bool cancel)
        {
            // The handler is copied to a local so a subscriber leaving between the check and the
            // call can't cause a null call.
            var handler = this.CloseRequest;
            if (handler != null)
            {
                handler(this, new CancelEventArgs(cancel));
            }
        }

        /// <summary>
        /// Raises the <see cref="RestoreRepository"/> event.
        /// </summary>
        protected virtual void RaiseRestoreRepositoryCommand()
        {
            var handler = this.RestoreRepository;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
