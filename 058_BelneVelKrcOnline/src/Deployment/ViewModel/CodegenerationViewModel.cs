namespace BelneVel.KrcOnline.Deployment.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Input;
    using Syritia.ObjectStore;
    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Interfaces.CodeGeneration;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.Atoms.Device;
    using BelneVel.Controls.Wizard.Contracts;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.CoreUtil.Misc;
    using Properties;
    using BelneVel.TransformationService;

    using ITransformationService = BelneVel.TransformationService.ITransformationService;

    /// <summary>
    ///     the view model of the <see cref="View.CodegenerationView" />
    /// </summary>
    [ViewType(typeof(View.CodegenerationView))]
    public class CodegenerationViewModel : DeploymentPageViewModel
    {
        /// <summary>
        /// Saved before each run so the transformation works on the persisted project state.
        /// </summary>
        private readonly IObjectStore objectStore;
        private readonly ITransformationService transformationService;
        /// <summary>
        /// User-facing log for the deployment; errors written here are what the user sees, separate
        /// from DebugLogger.
        /// </summary>
        private readonly MessageLogger userLogger = new MessageLogger("Online", "BelneVel.KrcOnline.Common");
        private bool canDoNext;
        private string currentHeader;
        private string currentStep;
        private bool hasErrors;
        /// <summary>
        /// Kept in a field so the delegate used for BeginInvoke stays referenced until
        /// OnCodeGenerationFinished runs.
        /// </summary>
        private Action invoker;
        private int progressPercentage;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CodegenerationViewModel" /> class.
        /// </summary>
        /// <param name="atomsServices">The atoms services.</param>
        /// <param name="wizard">The wizard.</param>
        public CodegenerationViewModel(IAtomsServices atomsServices, IWizard wizard) : base(wizard)
        {
            // May yield null when no transformation service is registered; GenerateCode and
            // OnCancel then skip the transformation.
            this.transformationService = (ITransformationService) atomsServices.GetService(typeof(ITransformationService));
            this.objectStore = atomsServices.ObjectStore;
            this.CurrentStep = Resources.StartingCodeGeneration;
            this.ProgressPercentage = 0;
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="DeploymentPageViewModel" /> can do next.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can do next; otherwise, <c>false</c>.
        /// </value>
        public override bool CanDoNext
        {
            get { return this.canDoNext; }
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="DeploymentPageViewModel" /> can do previous.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can do previous; otherwise, <c>false</c>.
        /// </value>
        public override bool CanDoPrevious
        {
            get { return false; }
        }

        /// <summary>
        ///     Gets a value indicating whether the code was generated
        /// </summary>
        /// <value>
        ///     <c>true</c> if [code generated]; otherwise, <c>false</c>.
        /// </value>
        public bool CodeGenerated { get; private set; }

        /// <summary>
        ///     Gets or sets the current header.
        /// </summary>
        /// <value>
        ///     The current header.
        /// </value>
        public string CurrentHeader
        {
            get { return this.currentHeader; }

            set
            {
                if (this.currentHeader == value)
                {
                    return;
                }

                this.currentHeader = value;
                this.FirePropertyChanged();
            }
        }

        /// <summary>
        ///     Gets or sets the current step.
        /// </summary>
        /// <value>
        ///     The current step.
        /// </value>
        public string CurrentStep
        {
            get { return this.currentStep; }

            set
            {
                if (this.currentStep == value)
                {
                    return;
                }

                this.currentStep = value;
                this.FirePropertyChanged();
            }
        }

        /// <summary>
        ///     Gets / sets whether there were code generation errors
        /// </summary>
        public bool HasErrors
        {
            get { return this.hasErrors; }

            set
            {
                if (this.hasErrors == value)
                {
                    return;
                }

                // Clearing the error state also clears the wizard message, so a rerun does not
                // keep showing the previous failure.
                if (!value)
                {
                    this.ShowError(null);
                }

                this.hasErrors = value;
                this.FirePropertyChanged(() => this.HasErrors);
            }
        }

        /// <summary>
        ///     Gets or sets the progress percentage.
        /// </summary>
        /// <value>
        ///     The progress percentage.
        /// </value>
        public int ProgressPercentage
        {
            get { return this.progressPercentage; }

            set
            {
                if (this.progressPercentage == value)
                {
                    return;
                }

                this.progressPercentage = value;
                this.FirePropertyChanged();
            }
        }

        /// <summary>
        ///     This method gets called from the Wizard base every time this page gets loaded
        /// </summary>
        public override void OnActivate()
        {
            // Reset on every activation so Next stays blocked until this run finishes
            // successfully.
            this.canDoNext = false;
            this.CodeGenerated = false;

            // Generation is started after a 300 ms delay rather than inline, so activation returns
            // first and the page can be shown before work begins.
            new DelayInvoker(this.StartCodeGeneration, TimeSpan.FromMilliseconds(300)).CallActionDelayed();
            base.OnActivate();
        }

        /// <summary>
        ///     Call this to cancel this page
        /// </summary>
        public override void OnCancel()
        {
            // Cancels the running transformation and detaches the handler so a late progress event
            // cannot update a page that was left.
            if (this.transformationService != null)
            {
                this.transformationService.CancelTransformProject();
                this.transformationService.ProgressChanged -= this.OnProgressChanged;
            }

            this.CodeGenerated = false;
        }

        /// <summary>
        ///     Navigate away from this page
        /// </summary>
        public override void OnLeave()
        {
            // Removes any error message this page showed so it does not carry over to the next
            // page.
            this.ShowError(null);
            base.OnLeave();
        }

        /// <summary>
        ///     The generate code.
        /// </summary>
        /// <exception cref="LocalizableException">Thrown when the code generation has errors</exception>
        private void GenerateCode()
        {
            // Runs on the worker thread; SaveProject marshals itself to the UI thread.
            this.SaveProject();

            if (this.transformationService != null)
            {
                // Subscribed per run and removed on success or cancel; on failure it stays
                // attached, so a repeated run may add a second subscription.
                this.transformationService.ProgressChanged += this.OnProgressChanged;
                // Only device controller targets are transformed; other ITargetViewModel kinds in
                // TargetsToDeploy are ignored.
                var deviceController = this.DeploymentWizard.TargetsToDeploy.OfType<DeviceControllerTargetViewModel>().Select(x => x.Controller).ToList();

                // Synchronous call; exceptions it throws surface in OnCodeGenerationFinished
                // through EndInvoke.
                this.transformationService.TransformProject(deviceController, false);
            }
        }

        /// <summary>
        ///     Handles the exceptions that occur during code generation
        /// </summary>
        /// <param name="exception">The exception.</param>
        private void HandleException(Exception exception)
        {
            this.HasErrors = true;

            // Localizable errors are shown in the wizard as translated text; other kinds only go
            // to the logs.
            if (exception is LocalizableException localizableException)
            {
                DebugLogger.WriteError(localizableException);

                this.userLogger.AddError(localizableException);
                var errorMessage = ErrorMessages.GetTranslatedErrorMessage(localizableException);
                this.ShowError(errorMessage);
            }
            else
            {
                if (exception is PlugInException pie)
                {
                    DebugLogger.WriteError(pie);
                    // Plug-in failures are reported with the plug-in name rather than the
                    // exception message.
                    this.userLogger.AddError(ErrorMessages.GetResourceKey(ErrorCode.CodegenerationPlugIn), pie.Name);
                }
                else
                {
                    DebugLogger.WriteError(exception);
                    // Reports the project file name without extension together with the exception
                    // message.
                    this.userLogger.AddError(ErrorMessages.GetResourceKey(ErrorCode.Codegeneration),
                                             Path.GetFileNameWithoutExtension(TheApplication.CurrentProjectPath), exception.Message);
                }
            }
        }

        /// <summary>
        ///     This method gets called when the code generation finished
        /// </summary>
        /// <param name="ar">The <see cref="T:System.IAsyncResult" />.</param>
        private void OnCodeGenerationFinished(IAsyncResult ar)
        {
            // Runs on a thread-pool thread, not the UI thread.
            try
            {
                var method = ar.AsyncState as Action;
                // EndInvoke rethrows any exception raised inside GenerateCode, which is what
                // routes failures into the catch.
                method?.EndInvoke(ar);
                this.canDoNext = true;
                if (this.transformationService != null)
                {
                    this.transformationService.ProgressChanged -= this.OnProgressChanged;
                }

                this.CodeGenerated = true;
            }
            catch (Exception e)
            {
                this.HandleException(e);
                this.canDoNext = false;
                this.CodeGenerated = false;
            }

            // CanDoNext is a plain field without change notification, so command states are
            // requeried on the UI thread to enable Next.
            TheApplication.Synchronize(new Action(CommandManager.InvalidateRequerySuggested));

            if (!this.HasErrors && this.DeploymentWizard.AutoNextEnabled)
            {
                // Short pause so the finished state stays visible before auto-advancing; it blocks
                // only the worker thread.
                Thread.Sleep(500);
                this.DeploymentWizard.NavigateToNextPage();
            }
        }

        /// <summary>
        ///     Called when the generating progress has event change
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ProgressChangedEventArgs" /> instance containing the event data.</param>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Assumes every progress event from the service carries a CodeGenerationProgressInfo;
            // another UserState type would throw here.
            var info = (CodeGenerationProgressInfo) e.UserState;
            this.UpdateProgress(e.ProgressPercentage, info.Header, info.Message);
        }

        /// <summary>
        ///     Saves the project.
        /// </summary>
        private void SaveProject()
        {
            if (TheApplication.SynchronizeInvoke.InvokeRequired)
            {
                // Saving the solution must happen on the UI thread; the call blocks the worker
                // until the save is done.
                TheApplication.SynchronizeInvoke.Invoke(new Action(this.SaveProject), new object[0]);
                return;
            }

            if (this.objectStore.Solution.IsDirty)
            {
                this.objectStore.Solution.Save();
            }
        }

        /// <summary>
        ///     Shows the error.
        /// </summary>
        /// <param name="text">The error text.</param>
        private void ShowError(string text)
        {
            // A null text clears the current message; ShowMessage may be unset, in which case
            // nothing happens.
            this.DeploymentWizard.ShowMessage?.Invoke(text == null ? null : new Message(text, Severity.Error));
        }

        /// <summary>
        ///     Starts the controller generation.
        /// </summary>
        private void StartCodeGeneration()
        {
            // Resetting here also clears a previous error message before the new run starts.
            this.HasErrors = false;
            this.invoker = this.GenerateCode;
            // The delegate is passed as AsyncState so the callback can call EndInvoke on the same
            // delegate.
            this.invoker.BeginInvoke(this.OnCodeGenerationFinished, this.invoker);
        }

        /// <summary>
        ///     Updates the progress bar
        /// </summary>
        /// <param name="percentage">The new percentage.</param>
        /// <param name="header">
        ///     The new Heder text
        /// </param>
        /// <param name="message">
        ///     The new message text.
        /// </param>
        private void UpdateProgress(int percentage, string header, string message)
        {
            // Progress events arrive on the worker thread; bound properties are updated on the UI
            // thread.
            if (TheApplication.SynchronizeInvoke.InvokeRequired)
            {
                TheApplication.SynchronizeInvoke.Invoke(new Action<int, string, string>(this.UpdateProgress), new object[] { percentage, header, message });
                return;
            }

            // Empty header or message keeps the previous text, so events can update only the
            // percentage.
            if (!string.IsNullOrEmpty(header))
            {
                this.CurrentHeader = header;
            }

            if (!string.IsNullOrEmpty(message))
            {
                this.CurrentStep = message;
            }

            this.ProgressPercentage = percentage;
        }
    }
}
