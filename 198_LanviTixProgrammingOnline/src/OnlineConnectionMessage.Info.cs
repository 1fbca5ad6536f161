namespace LanviTix.Programming.Online
{
    using LanviTix.ProgrammingCore.Online;

    internal partial class OnlineConnectionMessage
    {
        /// <summary>
        /// Initializes a new informational message.
        /// </summary>
        public OnlineConnectionMessage(string shortDescription, string longDescription)
            : this(shortDescription, longDescription, OnlineConnectionMessageType.Info)
        {
        }
    }
}
