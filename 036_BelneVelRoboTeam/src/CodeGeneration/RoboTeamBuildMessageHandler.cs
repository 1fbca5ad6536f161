using System.Collections.Generic;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// Gathers the messages of a RoboTeam build (keys of the RoboTeam resources with their arguments) and
    /// writes them to the message log at once.
    /// </summary>
    public class RoboTeamBuildMessageHandler
    {
        private const string Category = "General";
        private const string MessageResource = "BelneVel.RoboTeam.Properties.Resources";
        private readonly List<KeyValuePair<MessageTypeEnum, object[]>> messages = new List<KeyValuePair<MessageTypeEnum, object[]>>();

        /// <summary>
        /// Gets the gathered messages not yet written: severity, then resource key followed by its arguments.
        /// </summary>
        public IList<KeyValuePair<MessageTypeEnum, object[]>> Messages
        {
            get { return messages; }
        }

        public void AddMessage(MessageTypeEnum messageType, string messageKey, params string[] args)
        {
            var entry = new object[args.Length + 1];
            entry[0] = messageKey;
            args.CopyTo(entry, 1);
            messages.Add(new KeyValuePair<MessageTypeEnum, object[]>(messageType, entry));
        }

        /// <summary>
        /// Writes the gathered messages in the order they came and forgets them.
        /// </summary>
        public void WriteMessages()
        {
            var logger = new MessageLogger(Category, MessageResource);
            foreach (var message in messages)
            {
                var key = (string)message.Value[0];
                var args = new object[message.Value.Length - 1];
                System.Array.Copy(message.Value, 1, args, 0, args.Length);
                switch (message.Key)
                {
                    case MessageTypeEnum.Error:
                        logger.AddError(key, args);
                        break;
                    case MessageTypeEnum.Warning:
                        logger.AddWarning(key, args);
                        break;
                    default:
                        logger.AddInfo(key, args);
                        break;
                }
            }

            messages.Clear();
        }
    }
}
