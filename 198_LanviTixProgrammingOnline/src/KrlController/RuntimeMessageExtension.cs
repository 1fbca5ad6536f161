/*
 * Extension methods that filter controller runtime display messages and convert them to
 * OnlineMessage values with a mapped severity.
 */
using System;
using LanviTix.Programming.Online.KrlController;
using BelneVel.Contracts.Monitoring;
using BelneVel.KrlController.Core.Messaging;
using MessageSeverity = BelneVel.KrlController.Core.Messaging.MessageSeverity;

namespace LanviTix.Programming.Online.KrlController
{
    internal static class RuntimeMessageExtension
    {
        public static bool Ignore(this RuntimeDisplayMessage runtimeMessage)
        {
            return runtimeMessage.Type switch
            {
                // skip "ImplicitStart"-Messages
                RuntimeDisplayMessageType.ImplicitStart => true,
                // skip state change messages
                RuntimeDisplayMessageType.RuntimeState => true,
                _ => false
            };
        }

        /// <summary>
        /// Only Status, Warning, Error and StopError map to a severity; any other type, including
        /// the two that Ignore skips, throws ArgumentOutOfRangeException.
        /// </summary>
        public static MessageSeverity ToMessageSeverity(
            this RuntimeDisplayMessageType messageType)
        {
            return messageType switch
            {
                RuntimeDisplayMessageType.Status => MessageSeverity.Info,
                RuntimeDisplayMessageType.Warning => MessageSeverity.Warning,
                RuntimeDisplayMessageType.Error => MessageSeverity.Error,
                RuntimeDisplayMessageType.StopError => MessageSeverity.StopError,
                _ => throw new ArgumentOutOfRangeException(nameof(messageType), messageType, null)
            };
        }

        /// <summary>
        /// Severity comes from ToMessageSeverity, so converting an ImplicitStart or RuntimeState
        /// message throws; filter with Ignore beforehand. Id, text and timestamp are assigned as
        /// they are.
        /// </summary>
        public static OnlineMessage ToOnlineMessage(this RuntimeDisplayMessage runtimeMessage)
        {
            return new OnlineMessage
            {
                Id = runtimeMessage.Id,
                Text = runtimeMessage.Text,
                TimeStamp = runtimeMessage.TimeStamp,
                Severity = runtimeMessage.Type.ToMessageSeverity(),
            };
        }
    }
}
