/*
 * A message with no fields that signals a recording reset; only Send creates it, and it dispatches
 * it on the given messenger.
 */
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class ResetRecording
    {
        private ResetRecording()
        {
        }

        public static void Send(IMessenger messenger)
        {
            messenger.Send(new ResetRecording());
        }
    }
}
