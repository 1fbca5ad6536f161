/*
 * Closes the profile manager's view through IClosableView. CanExecute blocks it while IsBusy is
 * set.
 */
using Syritia.ObjectStore;
using BelneVel.Common.WorkVisual;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    /// <summary>
    /// Closes the profile manager view; while an operation runs it stays open.
    /// </summary>
    public class CloseCommand : ParameterlessCommandBase
    {
        private readonly IObjectStore objectStore;
        private readonly IProfileManagerViewModel profileManagerViewModel;

        public CloseCommand(IProfileManagerViewModel profileManagerViewModel, IObjectStore objectStore)
        {
            this.profileManagerViewModel = profileManagerViewModel;
            this.objectStore = objectStore;
        }

        public override bool CanExecute() => !this.profileManagerViewModel.IsBusy;

        /// <summary>
        /// The as-cast turns a view without IClosableView, or a null view, into a silent no-op.
        /// </summary>
        public override void Execute()
        {
            (this.profileManagerViewModel.View as IClosableView)?.Close();
        }
    }
}
