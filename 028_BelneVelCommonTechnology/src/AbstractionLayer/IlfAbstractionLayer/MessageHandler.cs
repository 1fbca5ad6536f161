/*
 * Adapts the TechHandler2 Messages service to IMessageHandler by passing a message key straight to
 * its ShowMessageBox.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class MessageHandler : IMessageHandler
    {
        private readonly Messages messages;

        public MessageHandler(Messages messages)
        {
            this.messages = messages;
        }

        public void ShowMessageBox(string contentKey)
        {
            messages.ShowMessageBox(contentKey);
        }
    }
}
