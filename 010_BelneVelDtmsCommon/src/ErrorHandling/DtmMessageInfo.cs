namespace BelneVel.Dtms.Common.ErrorHandling
{
    using System.Collections.Generic;

    /// <summary>
    /// A localizable DTM message: the resource holding the text, its key and the format arguments.
    /// </summary>
    public class DtmMessageInfo
    {
        public string MessageResource { get; set; }

        public string MessageKey { get; set; }

        /// <summary>
        /// The text already formatted, where the message is not looked up by its key.
        /// </summary>
        public string Message { get; set; }

        public List<string> MessageArguments { get; set; }
    }
}
