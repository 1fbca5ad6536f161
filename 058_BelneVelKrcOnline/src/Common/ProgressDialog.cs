namespace BelneVel.KrcOnline.Common
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using BelneVel.Contracts;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Online;
    using BelneVel.TransformationService;

    /// <summary>
    /// The dialog of the code generation command: generates the code of the project's controllers
    /// when it is shown, shows the progress and closes at the end.
    /// </summary>
    public class ProgressDialog : Window
    {
        private readonly KrcOnlineComponent component;
        private readonly ProgressBar progressBar;
        private readonly MessageLogger userLogger = new MessageLogger("Online", "BelneVel.KrcOnline.Common");

        public ProgressDialog(KrcOnlineComponent component, ProjectInfo projectInfo)
        {
            this.component = component;
            this.Title = projectInfo?.ToString();
            this.Width = 400;
            this.SizeToContent = SizeToContent.Height;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.progressBar = new ProgressBar { Height = 16, Minimum = 0, Maximum = 100, Margin = new Thickness(8) };
            this.Content = this.progressBar;
            this.Loaded += (sender, e) => this.Generate();
        }

        /// <summary>Gets a value indicating whether the code generation failed.</summary>
        public bool ErrorOccured { get; private set; }

        private void Generate()
        {
            var transformation = (this.component as IServiceProvider).GetService(typeof(ITransformationService)) as ITransformationService;
            var devices = (this.component as IServiceProvider).GetService(typeof(IOnlineDevices)) as IOnlineDevices;
            if (transformation == null || devices == null)
            {
                this.ErrorOccured = true;
                this.userLogger.AddWarning("KrcOnline.WarningComponentNotReady");
                this.Close();
                return;
            }

            ProgressChangedEventHandler progress = (sender, e) => this.Dispatcher.BeginInvoke(new Action(() => this.progressBar.Value = e.ProgressPercentage));
            transformation.ProgressChanged += progress;
            var controllers = devices.CurrentProject.DeviceControllers.ToList();
            Task.Run(() => transformation.TransformProject(controllers, false)).ContinueWith(task =>
            {
                transformation.ProgressChanged -= progress;
                if (task.Exception != null)
                {
                    this.ErrorOccured = true;
                    DebugLogger.WriteError(task.Exception.GetBaseException());
                    this.userLogger.AddError(ErrorHelper.GetResourceKey(ErrorCode.Codegeneration), devices.CurrentProject.Info?.ToString(), task.Exception.GetBaseException().Message);
                }

                this.Dispatcher.BeginInvoke(new Action(this.Close));
            });
        }
    }
}
