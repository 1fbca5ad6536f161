using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Windows;
using BelneVel.RuntimeTools.Common;
using ICommand = System.Windows.Input.ICommand;

namespace BelneVel.RuntimeTools.TelnetClient
{
    /// <summary>
    /// View model of the telnet client window of a controller: a telnet (TCP) connection to the
    /// controller's base address (port 23 unless the address names one, "host:port"), the text it
    /// sends back, and the history of the commands sent. Telnet option requests of the server are
    /// refused (WONT/DONT), so the session is plain text.
    /// </summary>
    public class TelnetClientViewModel : NotifyPropertyChanged, ICanSave, IDisposable
    {
        /// <summary>The telnet port.</summary>
        public const int DefaultPort = 23;

        private const byte Iac = 255;
        private const byte Dont = 254;
        private const byte Do = 253;
        private const byte Wont = 252;
        private const byte Will = 251;
        private const byte Sb = 250;
        private const byte Se = 240;

        private readonly TelnetClientComponent component;
        private readonly IDeviceController controller;
        private readonly StringBuilder output = new StringBuilder();
        private readonly SynchronizationContext context;
        private TcpClient client;
        private NetworkStream stream;
        private CancellationTokenSource cancellation;
        private string commandText = string.Empty;

        public TelnetClientViewModel(TelnetClientComponent component, IDeviceController controller)
        {
            this.component = component ?? throw new ArgumentNullException(nameof(component));
            this.controller = controller ?? throw new ArgumentNullException(nameof(controller));
            this.context = SynchronizationContext.Current;
            this.ExecuteCommand = new RelayCommand(o => this.Execute(o as string ?? this.CommandText), o => this.Connected);
            this.ConnectCommand = new RelayCommand(o => this.ConnectAsync(), o => !this.Connected);
            this.DisconnectCommand = new RelayCommand(o => this.Disconnect(), o => this.Connected);
        }

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public event EventHandler<DataReceivedEventArgs> DataReceived;

        public event EventHandler<ExceptionThrownEventArgs> ExceptionThrown;

        /// <summary>The telnet session keeps nothing to save.</summary>
        public event EventHandler IsDirtyChanged
        {
            add { }
            remove { }
        }

        public bool IsDirty => false;

        /// <summary>Sends the command given as parameter (else <see cref="CommandText"/>).</summary>
        public ICommand ExecuteCommand { get; }

        public ICommand ConnectCommand { get; }

        public ICommand DisconnectCommand { get; }

        /// <summary>The commands sent, latest last.</summary>
        public ObservableCollection<ExecutedCommand> History { get; } = new ObservableCollection<ExecutedCommand>();

        public bool Connected => this.client != null && this.client.Connected;

        /// <summary>The text the controller sent so far.</summary>
        public string Output
        {
            get
            {
                lock (this.output)
                {
                    return this.output.ToString();
                }
            }
        }

        public string CommandText
        {
            get { return this.commandText; }
            set
            {
                this.commandText = value ?? string.Empty;
                this.FirePropertyChanged(nameof(this.CommandText));
            }
        }

        /// <summary>Host and port from the controller's base address.</summary>
        public Tuple<string, int> Endpoint
        {
            get
            {
                string address = (this.controller.BaseAddress ?? string.Empty).Trim();
                int colon = address.LastIndexOf(':');
                int port;
                if (colon > 0 && address.IndexOf(':') == colon && int.TryParse(address.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out port))
                {
                    return Tuple.Create(address.Substring(0, colon), port);
                }

                return Tuple.Create(address, DefaultPort);
            }
        }

        /// <summary>Connects to the controller and starts reading what it sends.</summary>
        public async Task ConnectAsync()
        {
            if (this.Connected)
            {
                return;
            }

            Tuple<string, int> endpoint = this.Endpoint;
            try
            {
                this.client = new TcpClient();
                await this.client.ConnectAsync(endpoint.Item1, endpoint.Item2).ConfigureAwait(false);
                this.stream = this.client.GetStream();
                this.cancellation = new CancellationTokenSource();
                this.RaiseConnectionState(true);
                Task reading = this.ReadAsync(this.stream, this.cancellation.Token);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is ArgumentException || e is InvalidOperationException)
            {
                this.CloseConnection();
                this.Raise(() => this.ExceptionThrown?.Invoke(this, new ExceptionThrownEventArgs(e)));
            }
        }

        /// <summary>Sends a command line (CR LF ended) and adds it to the history.</summary>
        public void Execute(string command)
        {
            if (!this.Connected || command == null)
            {
                return;
            }

            byte[] bytes = Encoding.ASCII.GetBytes(command + "\r\n");
            try
            {
                this.stream.Write(bytes, 0, bytes.Length);
                this.History.Add(new ExecutedCommand(command));
                this.CommandText = string.Empty;
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
            {
                this.CloseConnection();
                this.ExceptionThrown?.Invoke(this, new ExceptionThrownEventArgs(e));
                this.RaiseConnectionState(false);
            }
        }

        public void Disconnect()
        {
            if (this.client == null)
            {
                return;
            }

            this.CloseConnection();
            this.RaiseConnectionState(false);
        }

        public void Save()
        {
        }

        public void Dispose()
        {
            this.CloseConnection();
        }

        /// <summary>
        /// The text of received bytes with the telnet commands taken out; each option the server
        /// asks for is answered with a refusal written to <paramref name="answer"/>.
        /// </summary>
        public static string FilterTelnetCommands(byte[] buffer, int count, System.IO.Stream answer)
        {
            var text = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                byte b = buffer[i];
                if (b != Iac)
                {
                    text.Append((char)b);
                    continue;
                }

                if (i + 1 >= count)
                {
                    break;
                }

                byte command = buffer[++i];
                if (command == Iac)
                {
                    text.Append((char)Iac);
                }
                else if ((command == Do || command == Dont || command == Will || command == Wont) && i + 1 < count)
                {
                    byte option = buffer[++i];
                    if (command == Do || command == Will)
                    {
                        byte[] refusal = { Iac, command == Do ? Wont : Dont, option };
                        answer?.Write(refusal, 0, refusal.Length);
                    }
                }
                else if (command == Sb)
                {
                    while (i + 1 < count && !(buffer[i] == Iac && buffer[i + 1] == Se))
                    {
                        i++;
                    }

                    i++;
                }
            }

            return text.ToString();
        }

        private async Task ReadAsync(NetworkStream networkStream, CancellationToken token)
        {
            var buffer = new byte[4096];
            try
            {
                while (!token.IsCancellationRequested)
                {
                    int count = await networkStream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false);
                    if (count <= 0)
                    {
                        break;
                    }

                    string text = FilterTelnetCommands(buffer, count, networkStream);
                    if (text.Length == 0)
                    {
                        continue;
                    }

                    lock (this.output)
                    {
                        this.output.Append(text);
                    }

                    this.Raise(() =>
                    {
                        this.FirePropertyChanged(nameof(this.Output));
                        this.DataReceived?.Invoke(this, new DataReceivedEventArgs(text));
                    });
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is OperationCanceledException)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                this.Raise(() => this.ExceptionThrown?.Invoke(this, new ExceptionThrownEventArgs(e)));
            }

            if (!token.IsCancellationRequested)
            {
                this.CloseConnection();
                this.RaiseConnectionState(false);
            }
        }

        private void CloseConnection()
        {
            this.cancellation?.Cancel();
            this.stream?.Dispose();
            this.client?.Close();
            this.stream = null;
            this.client = null;
        }

        private void RaiseConnectionState(bool connected)
        {
            this.Raise(() =>
            {
                this.FirePropertyChanged(nameof(this.Connected));
                this.ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(connected));
            });
        }

        private void Raise(Action action)
        {
            if (this.context != null && SynchronizationContext.Current != this.context)
            {
                this.context.Post(state => action(), null);
            }
            else
            {
                action();
            }
        }
    }
}
