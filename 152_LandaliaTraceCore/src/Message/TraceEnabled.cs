/*
 * A message with no fields that signals the trace was enabled; only Send creates it and dispatches
 * it on the messenger.
 */
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class TraceEnabled
    {
        private TraceEnabled()
        {
        }

        public static void Send(IMessenger messenger)
        {
            messenger.Send(new TraceEnabled());
        }
    }
}
