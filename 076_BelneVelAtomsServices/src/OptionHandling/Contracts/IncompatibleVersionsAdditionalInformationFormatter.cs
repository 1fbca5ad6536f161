/*
 * Extends the error message formatter so that reading Message joins the base formatted text with
 * the optional supported-version and not-supported-version texts, one per line. Callers set the
 * two version properties after construction; every read rebuilds the joined text.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System.Text;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public class IncompatibleVersionsAdditionalInformationFormatter : ErrorOptionMessageFormatter
    {
        /// <summary>
        /// Leaves the base message empty and Arguments unset; being internal, only code with
        /// internal access can create instances.
        /// </summary>
        internal IncompatibleVersionsAdditionalInformationFormatter()
        {
        }

        internal IncompatibleVersionsAdditionalInformationFormatter(string format, params string[] args)
            : base(format, args)
        {
        }

        public string SupportedVersionMessage { get; set; }

        public string NotSupportedVersionMessage { get; set; }

        /// <summary>
        /// Only the getter is overridden, so a set still stores the base part; e.g. base "A",
        /// supported "B", not-supported null reads back as A, a line break, then B.
        /// </summary>
        public override string Message
        {
            get { return BuildMessage(base.Message, SupportedVersionMessage, NotSupportedVersionMessage); }
        }

        /// <summary>
        /// Adds a line break before the text only when the builder already holds something, so an
        /// empty base message never causes a leading blank line.
        /// </summary>
        private static void AppendMessage(StringBuilder allMessages, string message)
        {
            if (allMessages.Length > 0)
            {
                allMessages.AppendLine();
            }

            if (string.IsNullOrEmpty(message) == false)
            {
                allMessages.Append(message);
            }
        }

        private string BuildMessage(string oldMessage, string supportedVersionMessage, string notSupportedVersionMessage)
        {
            StringBuilder allMessages = new StringBuilder();

            AppendMessage(allMessages, oldMessage);

            if (string.IsNullOrEmpty(supportedVersionMessage) == false)
            {
                AppendMessage(allMessages, supportedVersionMessage);
            }

            if (string.IsNullOrEmpty(notSupportedVersionMessage) == false)
            {
                AppendMessage(allMessages, notSupportedVersionMessage);
            }

            return allMessages.ToInvariantString();
        }
    }
}
