/*
 * A message with no fields that signals the trace was disabled; only Send creates it and
 * dispatches it on the given messenger.
 */
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class TraceDisabled
    {
        private TraceDisabled()
        {
        }

        public static void Send(IMessenger messenger)
        {
            messenger.Send(new TraceDisabled());
        }
    }
}
