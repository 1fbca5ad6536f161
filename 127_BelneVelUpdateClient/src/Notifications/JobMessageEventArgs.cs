/*
 * Pairs a job id with an IUpdateMessage; only the id is validated. ToString appends the message's
 * own text to the base text, giving for id 42 "JobId: 42, UpdateMessage: <message>".
 */
#region Using Directives

using BelneVel.Update.Core.Messages;

#endregion

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Notifications
{
    public class JobMessageEventArgs : JobEventArgs
    {
        public JobMessageEventArgs(string jobId, IUpdateMessage updateMessage) : base(jobId)
        {
            UpdateMessage = updateMessage;
        }

        public IUpdateMessage UpdateMessage
        {
            get;
        }


        /// <inheritdoc />
        public override string ToString()
        {
            return $"{base.ToString()}, {nameof(UpdateMessage)}: {UpdateMessage}";
        }
    }
}
