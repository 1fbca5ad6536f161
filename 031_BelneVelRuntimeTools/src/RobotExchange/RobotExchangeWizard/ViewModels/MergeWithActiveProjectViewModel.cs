/*
 * Wizard page that merges the current robot exchange project into the active project and shows its
 * progress. On activation it subscribes to the service's merge-state changes and to the progress
 * sink, then starts the merge after a 200 ms delay. Progress events update Message and Percentage.
 * A merge state containing "done" unsubscribes from progress, re-enables Previous, Cancel and
 * Finish, and shows 100 %. Next is never available from this page.
 */
using System;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.RuntimeTools.Resources;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.ViewModels
{
    [ViewType(typeof(MergeWithActiveProjectView))]
    public class MergeWithActiveProjectViewModel : NotifyPropertyChanged, IWizardPageViewModel
    {
        private readonly IRobotExchangeTemplateService robotExchangeTemplateService;
        private readonly ProgressSink progresssink;
        private bool isCurrentPage;
        private string message;
        private int percentage;

        public MergeWithActiveProjectViewModel(RobotExchangeWizard robotExchangeWizard, IContainer container)
        {
            robotExchangeTemplateService = container.Resolve<IRobotExchangeTemplateService>();
            // The progress source is cast with `as`, so the handlers assume the container returns
            // a ProgressSink.
            progresssink = container.Resolve<IProgress>() as ProgressSink;
            // Navigation is locked when the page is created and stays locked until the merge
            // reports "done".
            CanDoCancel = CanDoPrevious = CanFinish = false;
            Wizard = robotExchangeWizard;
        }

        public bool CanDoNext
        {
            get
            {
                return false;
            }
        }

        /// @copydoc BelneVel::RuntimeTools::RobotExchange::RobotExchangeWizard::ViewModels::RobotExchangeDisplayPageViewModel::CanDoPrevious
        public bool CanDoPrevious { get; private set; }

        /// @copydoc BelneVel::RuntimeTools::RobotExchange::RobotExchangeWizard::ViewModels::RobotExchangeDisplayPageViewModel::CanFinish
        public bool CanFinish { get; private set; }

        /// @copydoc BelneVel::RuntimeTools::RobotExchange::RobotExchangeWizard::ViewModels::RobotExchangeDisplayPageViewModel::CanDoCancel
        public bool CanDoCancel { get; private set; }

        /// @copydoc BelneVel::RuntimeTools::RobotExchange::RobotExchangeWizard::ViewModels::RobotExchangeDisplayPageViewModel::IsCurrentPage
        public bool IsCurrentPage
        {
            get
            {
                return isCurrentPage;
            }
            set
            {
                if (isCurrentPage == value)
                {
                    return;
                }
                isCurrentPage = value;
                FirePropertyChanged(() => IsCurrentPage);
            }
        }
         
        public string DisplayName
        {
            get
            {
                return RuntimeToolsResources.RobotExchange_MergeWithActiveProjectTitle;
            }
        }

        public IWizard Wizard { get; private set; }

        /// @copydoc BelneVel::RuntimeTools::RobotExchange::RobotExchangeWizard::ViewModels::RobotExchangeDisplayPageViewModel::Next
        public bool Next()
        {
            return false;
        }

        /// @copydoc BelneVel::RuntimeTools::RobotExchange::RobotExchangeWizard::ViewModels::RobotExchangeDisplayPageViewModel::OnActivate
        public void OnActivate()
        {
            IsCurrentPage = true;
            robotExchangeTemplateService.MergeStateContext.ValueChanged += MergeStateContext_ValueChanged;
            // The progress handler is added here and added again on each "start" transition; each
            // "done" removes one subscription.
            progresssink.Progress += Progress;

            // The merge is not called directly. DelayInvoker runs MergeCurrentWithActiveProject
            // after 200 ms.
            DelayInvoker delayInvoker = new DelayInvoker(robotExchangeTemplateService.MergeCurrentWithActiveProject, TimeSpan.FromMilliseconds(200));
            delayInvoker.CallActionDelayed();
        }

        /// @copydoc BelneVel::RuntimeTools::RobotExchange::RobotExchangeWizard::ViewModels::RobotExchangeDisplayPageViewModel::OnCancel()
        public void OnCancel()
        {
        }

        /// @copydoc BelneVel::RuntimeTools::RobotExchange::RobotExchangeWizard::ViewModels::RobotExchangeDisplayPageViewModel::OnLeave
        public void OnLeave()
        {
            IsCurrentPage = false;
        }

        /// @copydoc BelneVel::RuntimeTools::RobotExchange::RobotExchangeWizard::ViewModels::RobotExchangeDisplayPageViewModel::Previous
        public bool Previous()
        {
            return true;
        }

        /// @copydoc BelneVel::RuntimeTools::RobotExchange::RobotExchangeWizard::ViewModels::RobotExchangeDisplayPageViewModel::Finish
        public bool Finish()
        {
            return true;
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                if (message == value)
                {
                    return;
                }
                message = value;
                FirePropertyChanged(() => Message);
            }
        }

        public int Percentage
        {
            get
            {
                return percentage;
            }
            set
            {
                if (percentage == value)
                {
                    return;
                }
                percentage = value;
                FirePropertyChanged(() => Percentage);
            }
        }

        private void MergeStateContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            // The state is matched by substring of its lowercased text, so any state whose name
            // contains "start" or "done" triggers the branches below.
            var transitionState = e.NewValue.ToString().ToLower();
            if (transitionState.Contains("start"))
            {
                progresssink.Progress += Progress;
                CanDoPrevious = CanDoCancel = CanFinish = false;
            }
            if (transitionState.Contains("done"))
            {
                progresssink.Progress -= Progress;
                CanDoPrevious = CanDoCancel = true;
                CanFinish = true;
                Message = RuntimeToolsResources.RobotExchange_MergeWithActiveProjectDone;
                Percentage = 100;
                // The wizard commands read CanDoPrevious and similar plain properties, which raise
                // no notification, so a command requery is forced here.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }
        }

        private void Progress(object sender, EventArgs e)
        {
            // The sink's percentage is converted with an int cast before display.
            Percentage = (int)progresssink.Percentage;
            if (sender is ProgressSink)
            {
                var progressSink = sender as ProgressSink;

                foreach (var task in progressSink.Tasks)
                {
                    // Only string tasks are shown, and each one overwrites Message, so the last
                    // string task wins. Example: tasks "Copy" and "Merge" with sink message "x"
                    // yield "Merge: x".
                    if (task is string)
                    {
                        Message = (string.IsNullOrEmpty(progressSink.Message)) ? task.ToString() : task + ": " + progressSink.Message;
                    }
                }
            }

            // DoEvents processes the pending Windows message queue, letting bindings repaint while
            // progress events keep arriving.
            System.Windows.Forms.Application.DoEvents();
        }
    }
}
