/*
 * Logs informational messages under the "General" category from the given message resource.
 */
using BelneVel.CoreUtil.Logging;
using BelneVel.Trace.Config.util;

namespace BelneVel.WorkVisual.Trace.Config.Util
{
    public class MessageHelper : IMessageHelper
    {
        private readonly MessageLogger logger;

        public MessageHelper(string messageResource)
        {
            logger = new MessageLogger("General", messageResource);
        }

        public int OpenWindows { get; set; }

        public Messages LastMessage { get; private set; }
        
        /// <summary>
        /// Each send raises OpenWindows by one and records the message before logging, so callers
        /// can read the count and the latest message.
        /// </summary>
        public void SendInfoMessage(Messages message, params string[] param)
        {
            OpenWindows++;
            LastMessage = message;
            logger.AddInfo(message.ToString(), param);
        }
    }
}
