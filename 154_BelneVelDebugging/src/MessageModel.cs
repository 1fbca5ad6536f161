/*
 * Wraps one debugger message for display, choosing a severity icon and exposing acknowledge and
 * simulate-wait commands that call back into the shared messages service with the message Id. The
 * four icons are static, so every instance shares the same images. Each command can execute only
 * when a service is present, it supports acknowledgement, and the severity matches that command.
 */
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Debugging
{
    public class MessageModel
    {
        private static readonly BitmapImage Stop = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/MsgStop.png"));
        private static readonly BitmapImage Info = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/MsgInfo.png"));
        private static readonly BitmapImage State = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/MsgState.png"));
        private static readonly BitmapImage Wait = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/MsgWait.png"));

        /// <summary>
        /// May be null; both Can checks then return false.
        /// </summary>
        private readonly IDebuggerMessages messages;

        private readonly RelayCommand acknowledgeCommand;
        private readonly RelayCommand simulateWaitCommand;

        public MessageModel(IDebuggerMessages messages)
        {
            this.messages = messages;
            acknowledgeCommand = new RelayCommand(Acknowledge, CanAcknowledge);
            simulateWaitCommand = new RelayCommand(Simulate, CanSimulate);
        }

        public System.Windows.Media.ImageSource Image
        {
            get
            {
                // Severity values other than Quitt, State and Wait, including Info, fall through
                // to the Info icon.
                switch (Severity)
                {
                    case DebuggerMessageSeverity.Quitt:
                        return Stop;
                    case DebuggerMessageSeverity.State:
                        return State;
                    case DebuggerMessageSeverity.Wait:
                        return Wait;
                }
                return Info;
            }
        }

        public DebuggerMessageSeverity Severity { get; set; }

        public string Id { get; set; }
        public string Text { get; set; }
        public string Time { get; set; }

        public ICommand AcknowledgeCommand => acknowledgeCommand;

        public ICommand SimulateWaitCommand => simulateWaitCommand;

        private bool CanSimulate(object obj)
        {
            if (messages == null)
                return false;

            // A Wait message enables simulate only; Info and Quitt enable acknowledge only, and
            // State enables neither.
            return messages.SupportsAcknowledgement && Severity == DebuggerMessageSeverity.Wait;
        }

        private bool CanAcknowledge(object obj)
        {
            if (messages == null)
                return false;

            return messages.SupportsAcknowledgement && (Severity == DebuggerMessageSeverity.Info || Severity == DebuggerMessageSeverity.Quitt);
        }

        private void Simulate(object obj)
        {
            // Passes this message's Id so the service acts on the matching entry.
            messages.Simulate(Id);
        }

        private void Acknowledge(object obj)
        {
            messages.Acknowledge(Id);
        }
    }
}
