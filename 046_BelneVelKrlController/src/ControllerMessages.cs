/*
 * Adapts the interpreter's message calls to the owning controller's message list. Adding maps the
 * KRL message type to a controller severity and tags the controller message with the original
 * KrlMessage. Reading back returns only messages that carry such a tag.
 */
using System;
using System.Collections.Generic;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlInterpreter;

namespace BelneVel.KrlController
{
    internal class ControllerMessages : IInterpreterMessages
    {
        private readonly KrlControllerBase krlController;

        public ControllerMessages(KrlControllerBase krlController)
        {
            if (krlController == null)
            {
                throw new ArgumentNullException("krlController");
            }

            this.krlController = krlController;
        }

        /// <summary>
        /// A None-type message is still added to the controller, but the caller gets handle 0
        /// instead of its id.
        /// </summary>
        public int AddMessage(KrlMessage krlMessage)
        {
            var message = krlController.AddMessage(ToSeverity(krlMessage.Type), krlMessage.FormattedText);
            message.Tag = krlMessage;
            if (krlMessage.Type == MessageType.None)
            {
                return 0;
            }

            return message.Id;
        }

        public bool RemoveMessage(int handle)
        {
            // Handle -1 clears every controller message, not only those from the interpreter, and
            // reports success.
            if (handle == -1)
            {
                krlController.ClearMessages();
                return true;
            }

            return krlController.RemoveMessage(handle);
        }

        public IEnumerable<KrlMessage> GetMessages()
        {
            foreach (var message in krlController.Messages)
            {
                // Messages added by other means carry no KrlMessage tag and are skipped, so this
                // can yield fewer items than Count.
                var krlMessage = message.Tag as KrlMessage;
                if (krlMessage != null)
                {
                    yield return krlMessage;
                }
            }
        }

        public bool ContainsMessage(int handle)
        {
            return krlController.ContainsMessage(handle);
        }

        /// <summary>
        /// Counts every controller message, tagged or not.
        /// </summary>
        public int Count => krlController.Messages.Count;

        private static MessageSeverity ToSeverity(MessageType messageInfoType)
        {
            switch (messageInfoType)
            {
                case MessageType.None:
                    return MessageSeverity.None;

                case MessageType.Info:
                    return MessageSeverity.Information;

                case MessageType.Warning:
                    return MessageSeverity.Warning;

                case MessageType.Error:
                    return MessageSeverity.Error;

                // The interpreter's own KRL message types (#NOTIFY, #STATE, #QUIT, #WAITING).
                case MessageType.Notify:
                    return MessageSeverity.Info;

                case MessageType.State:
                    return MessageSeverity.State;

                case MessageType.Quit:
                    return MessageSeverity.Acknowledgment;

                case MessageType.Waiting:
                    return MessageSeverity.Wait;
            }

            // Any type value not listed above throws instead of defaulting to a severity.
            throw new ArgumentOutOfRangeException("messageInfoType", messageInfoType, null);
        }
    }
}
