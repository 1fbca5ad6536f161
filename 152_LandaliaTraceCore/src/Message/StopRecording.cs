/*
 * A message with no fields that signals recording stops; only Send creates it, and it dispatches
 * it on the given messenger.
 */
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class StopRecording
    {
        private StopRecording()
        {
        }

        public static void Send(IMessenger messenger)
        {
            messenger.Send(new StopRecording());
        }
    }
}
