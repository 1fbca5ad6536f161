namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    using System;
    using System.Linq;

    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    /// <summary>
    /// Implementation of <see cref="IPlausibilityResult"/>.
    /// </summary>
    public class PlausibilityResult : IPlausibilityResult
    {
        /// <summary>
        /// Message provided by the problem definition.
        /// </summary>
        private readonly ILocalizedMessage originalMessage;

        /// <summary>
        /// A result of the normal plausibility type.
        /// </summary>
        public PlausibilityResult(ILocalizedMessage plausibilityErrorInfo)
            : this(plausibilityErrorInfo, PlausibilityType.Normal)
        {
        }

        /// <summary>
        /// Only the first of the given solutions is kept. With none, Solution stays null.
        /// </summary>
        public PlausibilityResult(ILocalizedMessage plausibilityErrorInfo, PlausibilityType plausibilityType, params PlausibilitySolution[] solutions)
        {
            if (plausibilityErrorInfo == null)
            {
                throw new ArgumentNullException(nameof(plausibilityErrorInfo));
            }

            this.originalMessage = plausibilityErrorInfo;
            // The key and the parameters are joined without a separator between them. Key "K" with
            // parameters "A","B" gives "KA_B". Equal key and parameters give equal Ids.
            this.Id = this.originalMessage.MessageResourceKey + string.Join("_", this.originalMessage.MessageParams);
            this.Type = plausibilityType;
            if (solutions.Any())
            {
                this.Solution = solutions[0];
            }

            // Every result starts as New. Resolving code moves it on through the public setter.
            this.State = PlausibilityState.New;
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the actual message regarding the state of the plausibility result.
        /// </summary>
        public ILocalizedMessage Message => this.CreateMessages();

        /// <summary>
        /// Gets the Type.
        /// </summary>
        public PlausibilityType Type { get; }

        /// <summary>
        /// Gets the Solution. Can be empty,if PlausibilityType is not AutomaticCorrection.
        /// </summary>
        public PlausibilitySolution Solution { get; }

        /// <summary>
        /// Gets or sets the State.
        /// It is not readonly, because of resolve. Try finds out if a error is resolvable and changes state to resolved.
        /// </summary>
        public PlausibilityState State { get; set; }

        /// <summary>
        /// Creates the message matching the current state.
        /// </summary>
        private ILocalizedMessage CreateMessages()
        {
            // The state suffix is appended to the original resource key, so a resource must exist
            // for each suffixed key. The parameters are reused unchanged.
            switch (this.State)
            {
                case PlausibilityState.ResolveCircular:
                    {
                        return new PlausibilityErrorInfo(this.originalMessage.MessageResourceKey + "_WasResolvedAgain", this.originalMessage.MessageParams);
                    }

                case PlausibilityState.ResolveFailed:
                    {
                        return new PlausibilityErrorInfo(this.originalMessage.MessageResourceKey + "_ResolveFailed", this.originalMessage.MessageParams);
                    }

                case PlausibilityState.Resolved:
                    {
                        return new PlausibilityErrorInfo(this.originalMessage.MessageResourceKey + "_WasResolved", this.originalMessage.MessageParams);
                    }

                // Reading Message has a side effect here: a New result becomes Acknowledged. The
                // getter then returns the original message, so merely displaying it changes State.
                default:
                    this.State = PlausibilityState.Acknowledged;
                    return this.originalMessage;
            }
        }
    }
}
