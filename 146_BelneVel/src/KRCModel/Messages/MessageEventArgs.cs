/*
 * Immutable payload for message events, pairing the affected message with the kind of change, such
 * as Add, Removed or Confirmed.
 */
using BelneVel.KRCModel;
using BelneVel.KRCModel.Messages;

namespace BelneVel.KRCModel.Messages
{
    public class MessageEventArgs
    {
        public readonly MessageEventTypes EventType;

        public readonly MessageData MsgData;

        public MessageEventArgs(MessageData msgData, MessageEventTypes eventType)
        {
            this.EventType = eventType;
            this.MsgData = msgData;
        }
    }

}
