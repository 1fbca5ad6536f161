/*
 * Command that empties the IO page's channel list and marks the parent configuration as changed.
 */
using System.Linq;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.IoPage
{
    public class RemoveAllChannelsCommand : ParameterlessCommandBase
    {
        #region fields

        private readonly IOPageViewModel ioPageViewModel;

        #endregion fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveAllChannelsCommand"/> class.
        /// </summary>
        /// <param name="ioPageViewModel">The IO page view model.</param>
        public RemoveAllChannelsCommand(IOPageViewModel ioPageViewModel)
        {
            this.ioPageViewModel = ioPageViewModel;
        }

        #endregion Constructors

        #region Overrides

        /// <inheritdoc/>
        public override bool CanExecute()
        {
            // The command is disabled when the list is null or already empty.
            return this.ioPageViewModel.IOChannels != null && this.ioPageViewModel.IOChannels.Any();
        }

        /// <inheritdoc/>
        public override void Execute()
        {
            // Every channel is removed at once, and then the parent is flagged so the change is
            // recorded.
            this.ioPageViewModel.IOChannels.Clear();
            this.ioPageViewModel.Parent.ConfigChanged = true;
        }

        #endregion
    }
}
