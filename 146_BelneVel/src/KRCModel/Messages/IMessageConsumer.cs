/*
 * Declares the subscription side of messages: handlers are registered per type filter and removed
 * by handler, and ConfirmAll confirms everything at once.
 */
namespace BelneVel.KRCModel.Messages
{
    public interface IMessageConsumer
    {
        void Advise(MessageData.MessageTypes typeFilter,
                    MessageEventHandler messageHandler);

        void Advise(MessageData.MessageTypes typeFilter,
                    MessageEventHandler messageHandler,
                    bool getBuffer);

        void ConfirmAll();

        void Unadvise(MessageEventHandler messageHandler);
    }
}
