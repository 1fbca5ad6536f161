/*
 * Keeps an observable, newest-first list of debugger messages in step with the messages service,
 * and exposes the newest one through the collapsed header and two shortcut commands. The
 * constructor subscribes to the service's Added and Removed events and to debugger attach and
 * detach, then loads the current messages. Every list change runs through
 * dispatcher.InvokeIfRequired and is followed by the same notifications for Header, HasMessages
 * and LastMessage plus a re-query of both commands. Detaching the debugger stops live updates,
 * attaching resubscribes and reloads, and Dispose removes all handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Debugging.Properties;

namespace BelneVel.Debugging
{
    public class MessagesViewModel : DebugControlViewModel, IDisposable
    {
        private readonly IDebugger debugger;
        private readonly IDispatcher dispatcher;
        private readonly IDebuggerMessages messagesService;
        private readonly RelayCommand lastSimulateWaitCommand;
        private readonly RelayCommand lastAcknowledgeCommand;

        /// <summary>
        /// Set by Dispose(bool) so that a repeated disposal skips DetachEvents.
        /// </summary>
        private bool disposed;

        public MessagesViewModel([NotNull] IDebugger debugger, [NotNull] IDebuggerMessages messagesService, [NotNull] IDispatcher dispatcher)
        {
            AllMessages = new ObservableCollection<MessageModel>();

            this.debugger = debugger ?? throw new ArgumentNullException(nameof(debugger));
            this.messagesService = messagesService ?? throw new ArgumentNullException(nameof(messagesService));
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

            this.messagesService.Added += OnMessageAdded;
            this.messagesService.Removed += OnMessageRemoved;

            this.debugger.Attached += OnDebuggerAttached;
            this.debugger.Detached += OnDebuggerDetached;

            lastAcknowledgeCommand = new RelayCommand(AcknowledgeLast, CanAcknowledgeLast);
            lastSimulateWaitCommand = new RelayCommand(SimulateLast, CanSimulateLast);

            // Fills the list with messages that already exist before any event arrives.
            UpdateMessages();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public ObservableCollection<MessageModel> AllMessages { get; set; }

        public bool HasMessages => AllMessages.Count > 0;

        public override HeaderModel Header
        {
            get
            {
                // When expanded only the title is shown; when collapsed the newest message's icon
                // and text, or a no-messages text, is previewed.
                if (IsExpanded)
                    return new HeaderModel { ShortText = Properties.Resources.SmartHmiMessages };

                if (LastMessage == null)
                    return new HeaderModel { ShortText = Properties.Resources.SmartHmiMessages, Image = null, Text = Properties.Resources.NoMessageAvailable };

                return new HeaderModel { ShortText = Properties.Resources.SmartHmiMessages, Image = LastMessage.Image, Text = LastMessage.Text };
            }
        }

        /// <summary>
        /// Index 0 holds the newest message, because the reload sorts by TimeStamp descending and
        /// additions insert at the front. Null when the list is empty.
        /// </summary>
        public MessageModel LastMessage => AllMessages.FirstOrDefault();

        public System.Windows.Input.ICommand LastSimulateWaitCommand => lastSimulateWaitCommand;

        public System.Windows.Input.ICommand LastAcknowledgeCommand => lastAcknowledgeCommand;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    DetachEvents();
                }
            }

            disposed = true;
        }

        private MessageModel GetMessageModel(DebuggerMessage message)
        {
            // Each model gets the service so its own commands can act on it; the timestamp is
            // formatted with the general date/time pattern "G" of the current culture.
            return new MessageModel(messagesService)
            {
                Id = message.Id,
                Text = message.Text,
                Time = message.TimeStamp.ToString("G"),
                Severity = message.Severity
            };
        }

        private bool CanAcknowledgeLast(object obj)
        {
            // Both shortcut commands are off while expanded and when there are no messages, which
            // also keeps LastMessage from being null in the severity checks below.
            if (IsExpanded)
                return false;

            if (!HasMessages)
                return false;

            return messagesService.SupportsAcknowledgement && (LastMessage.Severity == DebuggerMessageSeverity.Info || LastMessage.Severity == DebuggerMessageSeverity.Quitt);
        }

        private void AcknowledgeLast(object obj)
        {
            // Reads LastMessage without a null check; CanAcknowledgeLast returns false when the
            // list is empty.
            messagesService.Acknowledge(LastMessage.Id);
        }

        private bool CanSimulateLast(object obj)
        {
            if (IsExpanded)
                return false;

            if (!HasMessages)
                return false;

            return messagesService.SupportsAcknowledgement && LastMessage.Severity == DebuggerMessageSeverity.Wait;
        }

        private void SimulateLast(object obj)
        {
            messagesService.Simulate(LastMessage.Id);
        }

        private void DetachEvents()
        {
            messagesService.Added -= OnMessageAdded;
            messagesService.Removed -= OnMessageRemoved;

            debugger.Attached -= OnDebuggerAttached;
            debugger.Detached -= OnDebuggerDetached;
        }

        /// <summary>
        /// Resubscribes to the service and reloads the whole list, picking up messages added or
        /// removed while detached.
        /// </summary>
        private void OnDebuggerAttached(object sender, EventArgs e)
        {
            messagesService.Added += OnMessageAdded;
            messagesService.Removed += OnMessageRemoved;
            UpdateMessages();
        }

        private void OnDebuggerDetached(object sender, EventArgs e)
        {
            // While detached the list is left as it is; only live updates stop.
            messagesService.Added -= OnMessageAdded;
            messagesService.Removed -= OnMessageRemoved;
        }

        private void OnMessageAdded(object sender, DebuggerMessageChangedEventArgs args)
        {
            dispatcher.InvokeIfRequired(() =>
            {
                var message = GetMessageModel(args.Message);
                // A message whose Id is already listed is ignored, so duplicate Added events leave
                // a single entry.
                if (AllMessages.Any(m => string.Equals(m.Id, message.Id)))
                    return;

                // Inserted at index 0 so the newest message stays first and becomes LastMessage.
                AllMessages.Insert(0, message);

                FirePropertyChanged(() => Header);
                FirePropertyChanged(() => HasMessages);
                FirePropertyChanged(() => LastMessage);

                // Both shortcut commands are re-queried because LastMessage may now have a
                // different severity.
                lastAcknowledgeCommand.RaiseCanExecuteChanged();
                lastSimulateWaitCommand.RaiseCanExecuteChanged();
            });
        }

        private void OnMessageRemoved(object sender, DebuggerMessageChangedEventArgs args)
        {
            dispatcher.InvokeIfRequired(() =>
            {
                // The lookup reads AllMessages on the dispatcher thread, together with the removal.
                var existingMessage = AllMessages.FirstOrDefault(m => string.Equals(m.Id, args.Id));
                // An unknown Id is ignored without raising any notifications.
                if (existingMessage == null)
                    return;

                AllMessages.Remove(existingMessage);

                // These notifications are raised after the removal has run on the UI thread.
                FirePropertyChanged(() => Header);
                FirePropertyChanged(() => HasMessages);
                FirePropertyChanged(() => LastMessage);

                lastAcknowledgeCommand.RaiseCanExecuteChanged();
                lastSimulateWaitCommand.RaiseCanExecuteChanged();
            });
        }

        private void UpdateMessages()
        {
            dispatcher.InvokeIfRequired(() =>
            {
                // Clears and rebuilds from GetMessages sorted by TimeStamp descending; stamps
                // 10:00, 10:05 and 09:55 end up in the order 10:05, 10:00, 09:55.
                AllMessages.Clear();
                foreach (var message in messagesService.GetMessages().OrderByDescending(m => m.TimeStamp))
                    AllMessages.Add(GetMessageModel(message));

                FirePropertyChanged(() => Header);
                FirePropertyChanged(() => HasMessages);
                FirePropertyChanged(() => LastMessage);

                lastAcknowledgeCommand.RaiseCanExecuteChanged();
                lastSimulateWaitCommand.RaiseCanExecuteChanged();
            });
        }
    }
}
