using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    ///     Represent an option error containing an error message and additional information about the error. This is used in a RequirementCheckResult.
    /// </summary>
    public class OptionError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionError"/> class.
        /// </summary>
        /// <param name="messageFormatter">
        /// A message formatter containing the message of the error.
        /// </param>
        /// <param name="additionalInformationFormatter">
        /// A message formatter containing additional information about the error.
        /// </param>
        /// <param name="optionErrorType">
        /// Error type like ‘incompatible version’ or ‘incorrect platform’. In this context the type is used to localize the message and the additional information.
        /// Since a developer can explicitly set a message to an error it is possible to add also an unknown message what could result in a missing localization.
        /// </param>
        /// <param name="option">
        /// Option description of the option which has the error.
        /// </param>
        public OptionError([JetBrains.Annotations.NotNullAttribute] ErrorOptionMessageFormatter messageFormatter, [JetBrains.Annotations.NotNullAttribute] ErrorOptionMessageFormatter additionalInformationFormatter, OptionErrorType optionErrorType, IOptionDescription option)
        {
            // Explicit checks back the NotNull annotations so a missing formatter fails at
            // construction rather than when the message is read.
            if (messageFormatter == null)
            {
                throw new System.ArgumentNullException("messageFormatter");
            }

            if (additionalInformationFormatter == null)
            {
                throw new System.ArgumentNullException("additionalInformationFormatter");
            }

            this.MessageFormatter = messageFormatter;
            this.AdditionalInformationFormatter = additionalInformationFormatter;
            this.OptionErrorType = optionErrorType;
            // Option is not checked and may be null.
            this.Option = option;
        }

        /// <summary>
        /// Gets the message formatter containing the message of the error.
        /// </summary>
        public ErrorOptionMessageFormatter MessageFormatter { get; private set; }

        /// <summary>
        /// Gets the message formatter containing additional information about the error.
        /// </summary>
        public ErrorOptionMessageFormatter AdditionalInformationFormatter { get; private set; }

        /// <summary>
        /// Gets the option error type.
        /// </summary>
        public OptionErrorType OptionErrorType { get; private set; }

        /// <summary>
        /// Gets the option.
        /// </summary>
        public IOptionDescription Option { get; private set; }
    }
}
