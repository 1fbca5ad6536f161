using System;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.Views.ProgressBar;

namespace BelneVel.Diff.Components
    {
    /// <summary>
    ///     Progress reporter which uses the application framework's status bar as
    ///     user interface component.
    /// </summary>
    public class ApplicationProgressReporter : IProgressReporter, IDisposable
        {
        #region Constructors

        /// <summary>
        ///     Creates an instance of <see cref="ApplicationProgressReporter" />.
        /// </summary>
        /// <param name="progress">The progress bar of the status bar.</param>
        /// <param name="uiFramework2">Required to set the status bar text.</param>
        /// <param name="startText">The start text to display at the begin of progress reporter.</param>
        /// <param name="endText">The end text to display at the end of progress reporter.</param>
        public ApplicationProgressReporter([NotNull] IProgress progress, [NotNull] IUIFramework2 uiFramework2, string startText,
                                           string endText)
            {
            // Both are checked here because Dispose uses them without any null check.
            if (progress == null)
                {
                throw new ArgumentNullException(nameof(progress));
                }
            if (uiFramework2 == null)
                {
                throw new ArgumentNullException(nameof(uiFramework2));
                }

            this.progress = progress;
            // May be null; it is written to the status bar as it is on Dispose.
            this.endText = endText;
            this.uiFramework2 = uiFramework2;

            //Visual indication of starting and ending of operation via statusbar
            //having the 2nd element set to 0 starts a 'unknown extent' animation
            this.progress.Begin(startText, 0);
            }
        #endregion

        #region implementation of the interface

        /// <summary>
        /// Only Dispose calls End on the progress and sets the end text, so the reporter must be
        /// disposed, for example with using.
        /// </summary>
        public void Dispose()
            {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
            }

        public void ReportProgress(double progressPercentage, object userState)
            {
            // The percentage is rounded to an int and then divided by 10, e.g. 57.6 -> 58 -> 5.8.
            // userState is passed only when it is a string, otherwise null.
            this.progress.Progress(Convert.ToInt32(progressPercentage) / 10.0f, userState as string);
            //to update UI of MAinWIndow beside IProgress.Progress()
            System.Windows.Forms.Application.DoEvents();
            }

        /// <summary>
        /// A null operation throws at once. An exception thrown by the operation is stored in Error
        /// and not rethrown, and Result then keeps its default.
        /// </summary>
        public ProgressResult<T> Execute<T>(Func<T> operation)
            {
            T result;
            var progressResult = new ProgressResult<T>();
            if (operation == null)
                {
                throw new ArgumentNullException(nameof(operation));
                }

            try
                {
                result = operation.Invoke();
                progressResult.Result = result;
                }
            catch (Exception error)
                {
                progressResult.Error = error;
                }
            return progressResult;
            }
        #endregion

        #region private methods

        /// <summary>
        ///     Disposes unmanaged resources.
        /// </summary>
        /// <param name="disposing">True is user is responsible for the resources.</param>
        protected virtual void Dispose(bool disposing)
            {
            // With disposing false nothing is done, and this class declares no finalizer.
            if (disposing)
                {
                //Visual indication of starting and ending of operation via statusbar
                //hence explicit setting of Statusbar content necessary

                this.progress.End();
                this.uiFramework2.StatusText = this.endText;
                }
            }
        #endregion

        #region private attribute

        private readonly string endText;

        private readonly IProgress progress;
        private readonly IUIFramework2 uiFramework2;
        #endregion
        }
    }
