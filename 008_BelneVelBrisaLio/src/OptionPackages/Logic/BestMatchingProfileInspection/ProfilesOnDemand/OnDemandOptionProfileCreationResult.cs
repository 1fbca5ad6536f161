namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    using System;
    using CoreUtil.Misc;
    using JetBrains.Annotations;

    /// <summary>
    ///   The on demand option profile creation result.
    /// </summary>
    public class OnDemandOptionProfileCreationResult
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="OnDemandOptionProfileCreationResult" /> class.
        /// </summary>
        /// <param name="result"> The result. </param>
        /// <param name="isRestartRequired"> True if this on demand creation result IsRestartRequired, false if not. </param>
        /// <param name="exception"> The exception. </param>
        /// <param name="resultMessage"> A message describing the result. </param>
        public OnDemandOptionProfileCreationResult(GeneralCancelableOperationResult result, bool isRestartRequired, Exception exception, [NotNull] string resultMessage)
        {
            // Result, flag and exception are assigned before the message check; if the check
            // throws, the object is never returned to the caller.
            this.Result = result;
            this.IsRestartRequired = isRestartRequired;
            this.Exception = exception;

            // An empty message is rejected as well as null, so every instance carries readable
            // text for display.
            if (string.IsNullOrEmpty(resultMessage))
            {
                throw new ArgumentException(@"Value cannot be null or empty.", nameof(resultMessage));
            }

            this.ResultMessage = resultMessage;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="OnDemandOptionProfileCreationResult" /> class.
        /// </summary>
        /// <param name="result"> The result. </param>
        /// <param name="isRestartRequired"> True if is restart required, false if not. </param>
        /// <param name="finishInstallationAfterRestart"> True if finish installation after restart, false if not. </param>
        /// <param name="resultMessage"> A message describing the result. </param>
        public OnDemandOptionProfileCreationResult(GeneralCancelableOperationResult result, bool isRestartRequired, bool finishInstallationAfterRestart, string resultMessage)
            : this(result, isRestartRequired, null, resultMessage)
        {
            // Set after the chained constructor runs; the other constructors leave this false.
            this.FinishInstallationAfterRestart = finishInstallationAfterRestart;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="OnDemandOptionProfileCreationResult" /> class.
        /// </summary>
        /// <param name="result"> The result. </param>
        /// <param name="isRestartRequired"> True if is restart required, false if not. </param>
        /// <param name="resultMessage"> A message describing the result. </param>
        public OnDemandOptionProfileCreationResult(GeneralCancelableOperationResult result, bool isRestartRequired, string resultMessage)
            : this(result, isRestartRequired, null, resultMessage)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="OnDemandOptionProfileCreationResult" /> class.
        /// </summary>
        /// <param name="result"> The result. </param>
        /// <param name="resultMessage"> A message describing the result. </param>
        public OnDemandOptionProfileCreationResult(GeneralCancelableOperationResult result, string resultMessage)
            : this(result, false, null, resultMessage)
        {
        }

        /// <summary>
        ///   Gets the Exception.
        /// </summary>
        /// <summary>
        ///   The <see cref="Result" /> of a creation that succeeded.
        /// </summary>
        public const GeneralCancelableOperationResult Success = GeneralCancelableOperationResult.Success;

        public Exception Exception { get; }

        /// <summary>
        ///   Gets a value indicating whether this
        ///   OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand.OnDemandOptionProfileCreationResult
        ///   finishes installation after restart.
        /// </summary>
        public bool FinishInstallationAfterRestart { get; }

        /// <summary>
        ///   Gets a value indicating whether this
        ///   OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand.OnDemandOptionProfileCreationResult IsRestartRequired.
        /// </summary>
        public bool IsRestartRequired { get; }

        /// <summary>
        ///   Gets the result.
        /// </summary>
        public GeneralCancelableOperationResult Result { get; }

        /// <summary>
        ///   Gets the result message.
        /// </summary>
        public string ResultMessage { get; }
    }
}
