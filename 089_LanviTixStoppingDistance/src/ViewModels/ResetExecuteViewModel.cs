/*
 * Provides the panel's Close, Execute and Reset buttons as commands created on first access,
 * together with their resource labels. Close goes through the parent panel's Close so the user
 * confirmation applies, Execute runs the service only while the shared lock condition reports
 * unlocked, and Reset calls the service whatever the lock state.
 */
using LanviTix.Utils.LockConditions;
using LanviTix.StoppingDistance.Service;
using System.Windows.Input;
using TelveVo.UX.Shared;

namespace LanviTix.StoppingDistance.ViewModels
{
    public class ResetExecuteViewModel
    {
        private readonly LandaliaStopPanelViewModel _landaliaStopPanelViewModel;
        private readonly IStoppingDistanceService _service;
        private ICommand _close;
        private ICommand _execute;
        private ICommand _reset;

        public ResetExecuteViewModel(IStoppingDistanceService service, LandaliaStopPanelViewModel stopPanelViewModel)
        {
            _service = service;
            _landaliaStopPanelViewModel = stopPanelViewModel;
        }

        public ICommand Close => _close ?? (_close = new OpenHelpDocumentCommand.CommandHandler(o =>
        {
            _landaliaStopPanelViewModel.Close();
        }, true));

        public string CloseBtn => Properties.Resources.CloseBtn;

        public ICommand Execute => _execute ?? (_execute = new OpenHelpDocumentCommand.CommandHandler(o =>
        {
            // The lock is checked at click time, so Execute does nothing and gives no message
            // while any lock reason is set.
            if (!LandaliaStopPanelLockCondition.Instance.IsLocked)
            {
                _service.Execute();
            }
        }, true));

        public string ExecuteBtn => Properties.Resources.ExecuteBtn;

        public ICommand Reset => _reset ?? (_reset = new OpenHelpDocumentCommand.CommandHandler(o =>
        {
            _service.Reset();
        }, true));

        public string ResetBtn => Properties.Resources.ResetBtn;
    }
}
