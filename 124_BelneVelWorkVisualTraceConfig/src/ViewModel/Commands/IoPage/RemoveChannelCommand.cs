/*
 * Command that removes the currently selected IO channel from the IO page's list and marks the
 * parent configuration as changed.
 */
using System.Linq;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.IoPage
{
    public class RemoveChannelCommand : ParameterlessCommandBase
    {
        #region fields

        private readonly IOPageViewModel ioPageViewModel;

        #endregion fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveChannelCommand"/> class.
        /// </summary>
        /// <param name="ioPageViewModel">The IO page view model.</param>
        public RemoveChannelCommand(IOPageViewModel ioPageViewModel)
        {
            this.ioPageViewModel = ioPageViewModel;
        }

        #endregion Constructors

        #region Overrides

        public override bool CanExecute()
        {
            // Enabled only when the list is non-empty and a channel is selected.
            return this.ioPageViewModel.IOChannels != null && this.ioPageViewModel.IOChannels.Any() && this.ioPageViewModel.SelectedIOChannel != null;
        }

        public override void Execute()
        {
            // SelectedIOChannel is handed to the collection's Remove. ConfigChanged is set
            // afterwards whatever Remove does.
            this.ioPageViewModel.IOChannels.Remove(this.ioPageViewModel.SelectedIOChannel);
            this.ioPageViewModel.Parent.ConfigChanged = true;
        }

        #endregion
    }
}
