// Stand-in for the controller's diagnosis service (a device, not here): only the calls the diagnosis clients make.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Diagnose;
using Grpc.Core;

namespace DiagnosisServiceStandIn
{
    /// <summary>Answers every call from the result it is given, on 127.0.0.1 at the port it is started with.</summary>
    public class DiagnosisServiceStandIn : DiagnoseSevice.DiagnoseSeviceBase, IDisposable
    {
        private readonly DiagnoseCombineResult diagnosis;
        private Server server;

        public DiagnosisServiceStandIn(DiagnoseCombineResult diagnosis)
        {
            this.diagnosis = diagnosis;
        }

        /// <summary>Requests received, with the "bifrost.path" header of their call (null when absent).</summary>
        public ConcurrentQueue<Tuple<DiagnoseRequest, string>> Requests { get; } = new ConcurrentQueue<Tuple<DiagnoseRequest, string>>();

        public void Start(int port)
        {
            server = new Server
            {
                Services = { DiagnoseSevice.BindService(this) },
                Ports = { new ServerPort("127.0.0.1", port, ServerCredentials.Insecure) }
            };
            server.Start();
        }

        public override Task<DiagnoseCombineResult> GetDiagnosis(DiagnoseRequest request, ServerCallContext context)
        {
            Record(request, context);
            return Task.FromResult(diagnosis);
        }

        public override async Task GetInformation(IAsyncStreamReader<DiagnoseRequest> requestStream,
            IServerStreamWriter<DiagnoseResult> responseStream, ServerCallContext context)
        {
            while (await requestStream.MoveNext())
            {
                Record(requestStream.Current, context);
                await responseStream.WriteAsync(diagnosis.Diagnose);
            }
        }

        public override async Task RegisterToLogging(IAsyncStreamReader<UserIdentifier> requestStream,
            IServerStreamWriter<ErrorMesage> responseStream, ServerCallContext context)
        {
            while (await requestStream.MoveNext())
            {
                foreach (var error in diagnosis.Errors)
                {
                    await responseStream.WriteAsync(error);
                }
            }
        }

        public void Dispose()
        {
            server?.KillAsync().Wait();
        }

        private void Record(DiagnoseRequest request, ServerCallContext context)
        {
            Requests.Enqueue(Tuple.Create(request, context.RequestHeaders.GetValue("bifrost.path")));
        }
    }
}
