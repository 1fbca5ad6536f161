using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Class to generate an error message which can be translated at a later stage.
    /// </summary>
    public class ErrorOptionMessageFormatter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorOptionMessageFormatter"/> class.
        /// </summary>
        public ErrorOptionMessageFormatter()
        {
            // Default keeps Message non-null; Arguments stays null in this case.
            this.Message = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorOptionMessageFormatter"/> class.
        /// </summary>
        /// <param name="format">
        /// The format.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        public ErrorOptionMessageFormatter(string format, params string[] args)
        {
            this.Arguments = args;
            // Formats once at construction; later changes to Arguments do not update Message. A
            // null format throws here.
            this.Message = format.FormatInvariant(args);
        }

        /// <summary>
        /// Gets the arguments.
        /// </summary>
        public string[] Arguments { get; set; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public virtual string Message { get; set; }
    }
}
