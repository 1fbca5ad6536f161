/*
 * Signal message without data, created only through Send and passed to the given messenger.
 */
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class ContinueRecording
    {
        private ContinueRecording()
        {
        }

        public static void Send(IMessenger messenger)
        {
            messenger.Send(new ContinueRecording());
        }
    }
}
