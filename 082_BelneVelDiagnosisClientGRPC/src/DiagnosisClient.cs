/*
 * Fetches one diagnosis snapshot over gRPC for a bus master instance and hands the result to
 * subscribers through events. StartListener builds a channel to ip:port for the chosen instance
 * and wraps it so that a "bifrost.path" header holding the node id is added to the headers of each
 * call whenever that id is set. Start then sends one unary request carrying the client GUID, bus
 * type, name, user and language. It logs each returned error that is not Running through ELog and
 * raises EDiagnosisInformation with the converted diagnosis. StartListener must run before Start,
 * and after Stop, Start returns without calling the server.
 */
using BelneVel.DiagnosisData;
using BelneVel.DiagnosisData.Interfaces;
using BelneVel.DiagnosisDataConverter;
using Diagnose;
using System;
using System.Collections.Generic;
using Grpc.Core;
using Grpc.Core.Interceptors;
using System.Linq;

namespace BelneVel.DiagnosisClientGRPC
{
    public class DiagnosisClient : IDiagnosisClient, System.ComponentModel.IComponent, IDisposable
    {
        private readonly string ip;
        private string messagesLanguageCode;

        /// <summary>
        /// Port per master instance; StartListener indexes it directly, so an instance missing here
        /// throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<MasterInstanceId, string> ports;
        private readonly string biFrostNodeId;
        /// <summary>
        /// Null before StartListener and after Stop; Start checks it to skip the call.
        /// </summary>
        private DiagnoseSevice.DiagnoseSeviceClient client;

        public DiagnosisClient(string ip, Dictionary<MasterInstanceId, string> ports, string biFrostNodeId)
        {
            this.ip = ip;
            this.ports = ports;
            this.biFrostNodeId = biFrostNodeId;
            // A new GUID per object identifies this client in every request it sends.
            this.ClientGuid = Guid.NewGuid().ToString();
        }

        public event Action<IEcDeviceInfo, IProcessData> EDiagnosisInformation;
        public event Action<IMessage> ELog;
        public event Action<string> EServiceError;
        public event Func<string, string, string> EGetResourceText;

        public bool StartListener(MasterInstanceId instanceId, string messagesLanguageCode, IProcessData processData)
        {
            this.messagesLanguageCode = messagesLanguageCode;

            // With ip "localhost" and port "5001" the target is "localhost:5001"; insecure
            // credentials mean the connection is not encrypted.
            var channel = new Grpc.Core.Channel(string.Format("{0}:{1}", ip, ports[instanceId]), Grpc.Core.ChannelCredentials.Insecure);

            // The interceptor adds the header only when a node id was given, so without one
            // requests carry no routing header.
            var interceptorChannel = channel.Intercept(metadata =>
            {
                if(!string.IsNullOrEmpty(biFrostNodeId))
                {
                    metadata.Add("bifrost.path", biFrostNodeId);
                }
            
                return metadata;
            });
            
            client = new DiagnoseSevice.DiagnoseSeviceClient(interceptorChannel);
            // The channel connects lazily, so an unreachable server only shows up when Start makes
            // its call.
            return true;
        }

        public void Stop()
        {
            client = null;
        }

        /// <summary>
        /// async void: callers cannot await it, and results come back only through ELog and
        /// EDiagnosisInformation.
        /// </summary>
        public async void Start(MasterInstanceId instanceId, string instanceName, string userName, string messagesLanguageCode, IProcessData processData)
        {
            // Stored even when no call is made, so GetResourceText uses the latest language.
            this.messagesLanguageCode = messagesLanguageCode;

            if (client == null)
            {
                return;
            }

            try
            {
                var task = client.GetDiagnosisAsync(new DiagnoseRequest
                {
                    ClientGUID = this.ClientGuid,
                    Bustype = DiagnoseToGrpc.ConvertEnum(instanceId),
                    Name = instanceName,
                    Username = userName,
                    LanguageCode = messagesLanguageCode
                });

                // Awaiting the call waits for the response, so ResponseAsync.Result below is
                // already complete and does not block.
                await task;

                foreach (var error in task.ResponseAsync.Result.Errors.Where(x => x.ErrorLevel != ErrorMesage.Types.ErrorLevel.Running))
                {
                    ELog(GrpcToDiagnose.ConvertFromGrpc(error));
                }

                EDiagnosisInformation(GrpcToDiagnose.ConvertFromGrpc(task.ResponseAsync.Result.Diagnose), processData);
            }
            catch (RpcException ex)
            {
                var status = ex.StatusCode;
                // Unavailable means the server could not be reached, so a fixed message is logged
                // instead of the RPC text.
                if (status == StatusCode.Unavailable)
                {
                    ELog(new GrpcServiceError("GRPC Server not found"));
                }
                else
                {
                    ELog(new GrpcServiceError(ex.Message));
                }
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// Asks the EGetResourceText subscriber for the text of key in the language stored by the
        /// last Start or StartListener.
        /// </summary>
        private string GetResourceText(string key)
        {
            return EGetResourceText(key, messagesLanguageCode);
        }

        #region IDiagnosisClient Members

        public string ClientGuid { get; }

        public string RemoteIp
        {
            get { return this.ip; }
        }

        #endregion

        #region IComponent Members

        public event EventHandler Disposed;

        public void Dispose()
        {}

        public System.ComponentModel.ISite Site { get; set; }

        #endregion
    }
}
