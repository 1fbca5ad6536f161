/*
 * Reads log messages of a controller through a MonitoringFacade on background tasks. The message
 * log loop asks for the messages after the highest counter read so far. It reads again at once
 * while the service reports more left, and otherwise waits a second. The system log read walks the
 * whole log the same way and stops at its end. Every read goes through Read, which turns
 * connection failures into ConnectionChanged events, and every batch goes to the delegate on the
 * dispatcher.
 */
namespace BelneVel.Diagnostics.LogViewer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.Contracts.Monitoring;
    using BelneVel.OnlineServicesFacade;

    /// <summary>
    /// Reads the message log of a controller through its monitoring service, once a second the messages newer
    /// than the last one read, and on request its whole system log; each batch read is handed to the UI thread.
    /// </summary>
    public class MessageCollector : IDisposable
    {
        private const int BufferSize = 200;
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(1);

        private readonly MonitoringFacade facade;
        private readonly MessagesAvailableDelegate messagesAvailable;
        private readonly DefaultDispatcherAccess dispatcher;
        private readonly ICredentialProvider credentialProvider;
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        /// <summary>
        /// Taken from the thread that creates the collector, so the reads on pool threads still ask
        /// for that language.
        /// </summary>
        private readonly string languageId = CultureInfo.CurrentUICulture.Name;

        /// <summary>
        /// The last reported connection state; SetState compares against it so only changes raise
        /// ConnectionChanged.
        /// </summary>
        private ConnectionChangedEventHandlerArgs state;
        private int lastMessageCounter;

        public MessageCollector(MonitoringFacade facade, MessagesAvailableDelegate messagesAvailable, DefaultDispatcherAccess dispatcher, ICredentialProvider credentialProvider)
        {
            this.facade = facade;
            this.messagesAvailable = messagesAvailable;
            this.dispatcher = dispatcher;
            this.credentialProvider = credentialProvider;
        }

        /// <summary>Raised on the UI thread when the connection to the service is made or lost.</summary>
        public event Action<ConnectionChangedEventHandlerArgs> ConnectionChanged;

        /// <summary>How many messages the system log of the controller holds (read on first use).</summary>
        public int NumberOfSysLogMessages
        {
            get
            {
                // Every read of the property makes a service call for one message; one message
                // back and 4999 left gives 5000, and a failed read gives 0.
                var first = Read(LogViewControllerViewModel.SystemLogIdentifier, 0, 1);
                return first == null ? 0 : first.Messages.Count + first.ItemsLeft;
            }
        }

        /// <summary>Starts reading the message log, now and then once a second, until disposed.</summary>
        public void ConnectAndCollectMessageLog()
        {
            Task.Run(async () =>
            {
                while (!cancellation.IsCancellationRequested)
                {
                    var result = Read(LogViewControllerViewModel.MessageLogIdentifier, lastMessageCounter, BufferSize);
                    if (result != null && result.Messages.Count > 0)
                    {
                        // The next read asks for messages after this counter, so a message is not
                        // delivered twice.
                        lastMessageCounter = result.Messages.Max(m => m.Counter);
                        Deliver(result);
                    }

                    try
                    {
                        // While items are left, the next read starts at once to drain the backlog;
                        // cancelling the token ends the wait with TaskCanceledException, which
                        // ends the loop.
                        await Task.Delay(result != null && result.ItemsLeft > 0 ? TimeSpan.Zero : PollInterval, cancellation.Token);
                    }
                    catch (TaskCanceledException)
                    {
                        return;
                    }
                }
            });
        }

        /// <summary>Reads the whole system log in batches, each handed over as it arrives.</summary>
        public void StartCollectingSystemLog()
        {
            Task.Run(() =>
            {
                // Starts at 0 on every call, so each call reads the system log from its beginning.
                var counter = 0;
                while (!cancellation.IsCancellationRequested)
                {
                    var result = Read(LogViewControllerViewModel.SystemLogIdentifier, counter, BufferSize);
                    // Unlike the message log loop, a failed or empty read ends this one without
                    // retry.
                    if (result == null || result.Messages.Count == 0) return;

                    counter = result.Messages.Max(m => m.Counter);
                    Deliver(result);
                    if (result.ItemsLeft <= 0) return;
                }
            });
        }

        public void Dispose()
        {
            // Cancelling first stops the loops and holds back later deliveries and state events.
            cancellation.Cancel();
            facade.Dispose();
        }

        /// <summary>
        /// Returns the service's first result, or null after one of the three handled exceptions;
        /// any other exception leaves the method and ends the calling loop.
        /// </summary>
        private LogMessageResult Read(string source, int lastCounter, int bufferSize)
        {
            try
            {
                var parameter = new LogMessagesReadParameter
                {
                    SourceName = source,
                    LastCounter = lastCounter,
                    MaxBufferSize = bufferSize,
                    TypeFilter = MessageType.All,
                    SeverityFilter = MessageSeverity.All,
                    Since = DateTime.MinValue
                };
                var result = facade.ReadLogMessages(languageId, new List<LogMessagesReadParameter> { parameter }).FirstOrDefault();
                // A successful call counts as connected even when it returned no result.
                SetState(true, ErrorClassification.Empty);
                return result;
            }
            catch (EndpointNotFoundException)
            {
                SetState(false, ErrorClassification.ServiceNotAvailable);
            }
            catch (CommunicationException)
            {
                SetState(false, ErrorClassification.ConnectionLost);
            }
            catch (TimeoutException)
            {
                SetState(false, ErrorClassification.DeviceNotAvailable);
            }

            return null;
        }

        private void Deliver(LogMessageResult result)
        {
            if (!cancellation.IsCancellationRequested)
                dispatcher.Invoke(() => messagesAvailable(result));
        }

        private void SetState(bool connected, ErrorClassification errorClass)
        {
            if (state != null && state.Connected == connected && state.ErrorClass == errorClass) return;

            // The new state is stored even after cancellation; only the event is held back.
            var args = state = new ConnectionChangedEventHandlerArgs(connected, errorClass);
            if (!cancellation.IsCancellationRequested)
                dispatcher.BeginInvoke(() => ConnectionChanged?.Invoke(args));
        }
    }
}
