/*
 * Keeps two long-lived bidirectional gRPC streams open to the diagnose service, one for device
 * information and one for log messages, and raises events as messages arrive on them.
 * StartListener opens a channel to the port of a master instance and starts one listener loop per
 * stream. If a channel on the same port already exists, it keeps that channel and starts nothing
 * new. Start then writes a DiagnoseRequest and a UserIdentifier into the open streams, and the
 * server answers through the listener loops. The listeners, the writers and the error handling
 * share the client, the current master, the two call objects, the cancellation sources and the
 * isGrpcServiceRunning flag. A failure on the diagnose stream that is not a cancellation cancels
 * both streams, drops the client and resets the master to First. Whenever the log stream ends,
 * subscribers receive a null device info.
 */
using System;
using System.Collections.Generic;
using BelneVel.DiagnosisData.Interfaces;
using BelneVel.DiagnosisData;
using Diagnose;
using Grpc.Core;
using BelneVel.DiagnosisDataConverter;
using System.Threading.Tasks;
using System.Threading;

namespace BelneVel.DiagnosisClientGRPC
{
    public class DiagnosisReactiveClient : IDiagnosisClient
    {
        private readonly string ip;
        private readonly Dictionary<MasterInstanceId, string> ports;
        /// <summary>
        /// Set when the diagnose listener opens its stream; StartDiagnose sends nothing while it is
        /// still null.
        /// </summary>
        private AsyncDuplexStreamingCall<DiagnoseRequest, DiagnoseResult> callForDeviceInformation;
        private AsyncDuplexStreamingCall<UserIdentifier, ErrorMesage> callForLog;
        private DiagnoseSevice.DiagnoseSeviceClient client;

        /// <summary>
        /// Starts at First, so on a new object Start(First) skips StartListener and writes nothing,
        /// because no stream is open yet; StartListener has to be called first.
        /// </summary>
        private MasterInstanceId currentMasterId;
        /// <summary>
        /// Cleared by listener or write failures; while false, StartDiagnose and StartLog send
        /// nothing until a listener starts again and sets it.
        /// </summary>
        private bool isGrpcServiceRunning;

        /// <summary>
        /// Replaced each time a listener starts, so StopClient cancels only the streams currently
        /// being read.
        /// </summary>
        private CancellationTokenSource diagnoseCancellationTokenSource = new CancellationTokenSource();
        private CancellationTokenSource logCancellationTokenSource = new CancellationTokenSource();

        public DiagnosisReactiveClient(string ip, Dictionary<MasterInstanceId, string> ports)
        {
            this.ip = ip;
            this.ports = ports;

            this.currentMasterId = MasterInstanceId.First;
            isGrpcServiceRunning = true;
            ClientGuid = Guid.NewGuid().ToString();
        }

        #region IDiagnosisClient Members

        public event Action<IEcDeviceInfo, IProcessData> EDiagnosisInformation;
        public event Action<IMessage> ELog;
        public event Action<string> EServiceError;
        public event Func<string, string, string> EGetResourceText;
        
        public bool StartListener(MasterInstanceId instanceId, string messagesLanguageCode, IProcessData processData)
        {
            // False means the existing channel is kept, so the listeners already running are not
            // started a second time.
            if (StartGrpc(instanceId))
            {
                StartDiagnoseListener(processData);
                StartLogListener(processData);

                // Each listener sets the flag before its first await, so false here means one of
                // them failed synchronously, and subscribers are told with an empty message.
                if (!isGrpcServiceRunning && EServiceError != null)
                {
                    EServiceError(string.Empty);
                }
               
                return true;
            }

            return false;
        }

        public void Stop()
        {
        }

        public void Start(MasterInstanceId instanceId, string instanceName, string userName, string messagesLanguageCode, IProcessData processData)
        {
            // Only a change of master goes through StartListener; repeated calls for the same
            // master just write new requests into the streams already open.
            if (currentMasterId != instanceId)
            {
                StartListener(instanceId, messagesLanguageCode, processData);
            }

            // Both writes run in the background, so Start returns before they finish.
            StartDiagnose(instanceId, instanceName, userName, messagesLanguageCode);
            StartLog(userName);
        }

        public string ClientGuid { get; }
        public string RemoteIp { get { return ip; } }

        #endregion

        /// <summary>
        /// Reports a change when either port is missing. For example, with First and Second both on
        /// "5001", switching from First to Second returns false and the channel is kept.
        /// </summary>
        private bool GrpcPortsChangedForInstance(MasterInstanceId instanceId)
        {
            if (!ports.TryGetValue(currentMasterId, out string oldPort))
            {
                return true;
            }

            if (!ports.TryGetValue(instanceId, out string newPort))
            {
                return true;
            }

            return !string.Equals(oldPort, newPort);
        }

        /// <summary>
        /// Returns true only when a new client was created, which is the signal for StartListener
        /// to start the listeners.
        /// </summary>
        private bool StartGrpc(MasterInstanceId instanceId)
        {
            if (client != null)
            {
                if (currentMasterId == instanceId)
                {
                    return false;
                }

                if (!GrpcPortsChangedForInstance(instanceId))
                {
                    // Same port: only the master id changes, and the open streams keep serving it.
                    currentMasterId = instanceId;
                    return false;
                }

                // Cancelling makes the diagnose listener end with Cancelled, which skips its error
                // handling, while the log listener still sends a null device info.
                StopClient();
                client = null;
            }

            currentMasterId = instanceId;

            var channel = new Channel(string.Format("{0}:{1}", ip, ports[instanceId]), ChannelCredentials.Insecure);
            client = new DiagnoseSevice.DiagnoseSeviceClient(channel);
            return true;
        }

        private void StopClient()
        {
            diagnoseCancellationTokenSource.Cancel();
            logCancellationTokenSource.Cancel();
        }

        /// <summary>
        /// async void: it runs until the stream ends, and StartListener continues as soon as it
        /// reaches its first await.
        /// </summary>
        private async void StartDiagnoseListener(IProcessData processData)
        {
            try
            {
                isGrpcServiceRunning = true;
                // A new source is used so that a cancel issued before this point does not end this
                // stream.
                diagnoseCancellationTokenSource = new CancellationTokenSource();

                using (callForDeviceInformation = client.GetInformation())
                {
                    // MoveNext returns false when the server completes the stream, which ends the
                    // loop without an error event.
                    while (await callForDeviceInformation.ResponseStream.MoveNext(diagnoseCancellationTokenSource.Token))
                    {
                        var result = callForDeviceInformation.ResponseStream.Current;
                        if (EDiagnosisInformation != null)
                        {
                            EDiagnosisInformation(GrpcToDiagnose.ConvertFromGrpc(result), processData);
                        }
                    }
                }
            }
            catch (RpcException e)
            {
                if (e.StatusCode == StatusCode.Unavailable)
                {
                    // Unavailable is also logged as an error message before the general handling
                    // below.
                    ELog(new EcDeviceError(ErrorLevel.Error, ErrorLevel.Error, "Diagnose service unavailable"));
                }

                // Cancelled comes from StopClient and is not a service failure. Any other status
                // stops the streams, drops the client and resets the master to First, so the next
                // StartListener builds a new channel.
                if (e.StatusCode != StatusCode.Cancelled)
                {
                    isGrpcServiceRunning = false;
                    StopClient();
                    client = null;
                    currentMasterId = MasterInstanceId.First;

                    if (EServiceError != null)
                    {
                        EServiceError(e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                // Non-RPC failures only clear the flag; the client and master are kept, so a later
                // StartListener for the same master does not build a new channel.
                isGrpcServiceRunning = false;
                if (EServiceError != null)
                {
                    EServiceError(e.Message);
                }
            }
        }

        /// <summary>
        /// Reads log messages until the stream ends or fails, then clears the device information.
        /// </summary>
        private async Task StartLogListener(IProcessData processData)
        {
            try
            {
                isGrpcServiceRunning = true;
                logCancellationTokenSource = new CancellationTokenSource();
                using (callForLog = client.RegisterToLogging())
                {
                    while (await callForLog.ResponseStream.MoveNext(logCancellationTokenSource.Token))
                    {
                        var message = callForLog.ResponseStream.Current;
                        ELog(new EcDeviceError(GrpcToDiagnose.ConvertEnum(message.ErrorLevel),
                            GrpcToDiagnose.ConvertEnum(message.ResultLevel), message.Text));
                    }
                }
            }
            catch (RpcException e)
            {
                // Cancelled comes from StopClient, so the flag stays set.
                if (e.StatusCode != StatusCode.Cancelled)
                {
                    isGrpcServiceRunning = false;
                }
            }
            catch (Exception)
            {
                isGrpcServiceRunning = false;
            }
            
            // Runs however the loop ended, including cancellation, so subscribers receive a null
            // device info.
            CleanDiagnoseInformation(processData);
        }

        private void CleanDiagnoseInformation(IProcessData processData)
        {
            EDiagnosisInformation(null, processData);
        }

        private async void StartDiagnose(MasterInstanceId instanceId, string instanceName, string userName, string messagesLanguageCode)
        {
            try
            {
                // Nothing is sent once a failure has been recorded or before the diagnose stream
                // was opened.
                if (!isGrpcServiceRunning || callForDeviceInformation == null)
                {
                    return;
                }

                // The server's answer arrives in the StartDiagnoseListener loop, not here.
                await callForDeviceInformation.RequestStream.WriteAsync(new DiagnoseRequest
                {
                    ClientGUID = ClientGuid,
                    Bustype = DiagnoseToGrpc.ConvertEnum(instanceId),
                    Name = instanceName,
                    Username = userName,
                    LanguageCode = messagesLanguageCode,
                });
            }
            catch (Exception)
            {
                // A failed write marks the service as down, which blocks later writes until a
                // listener starts again.
                isGrpcServiceRunning = false;
            }
        }

        private async Task StartLog(string userName)
        {
            try
            {
                if (!isGrpcServiceRunning || callForLog == null)
                {
                    return;
                }

                // Registers this client and user on the log stream, after which log messages
                // arrive in StartLogListener.
                await callForLog.RequestStream.WriteAsync(new UserIdentifier
                {
                    ClientGUID = ClientGuid,
                    Username = userName
                });
            }
            catch (Exception)
            {
                isGrpcServiceRunning = false;
            }
        }
    }
}
