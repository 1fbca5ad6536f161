#pragma warning disable 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Diagnose {
#region Services
public static class DiagnoseSevice {
    /// <summary>Base class for server-side implementations of DiagnoseSevice</summary>
    public abstract class DiagnoseSeviceBase {
        /// <summary>
        /// Duplex stream: the client writes DiagnoseRequest messages and the server writes
        /// DiagnoseResult messages on the same call, and neither side has to wait for the other to
        /// finish.
        /// </summary>
        public virtual global::System.Threading.Tasks.Task GetInformation(
            grpc::IAsyncStreamReader<global::Diagnose.DiagnoseRequest> requestStream,
            grpc::IServerStreamWriter<global::Diagnose.DiagnoseResult> responseStream,
            grpc::ServerCallContext context) {
            // A server that does not override this method answers every call with status
            // Unimplemented and an empty detail.
            throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
        }

        /// <summary>
        /// Same duplex shape for the error log: the client sends UserIdentifier messages and the
        /// server pushes ErrorMesage entries while the call stays open.
        /// </summary>
        public virtual global::System.Threading.Tasks.Task RegisterToLogging(
            grpc::IAsyncStreamReader<global::Diagnose.UserIdentifier> requestStream,
            grpc::IServerStreamWriter<global::Diagnose.ErrorMesage> responseStream, grpc::ServerCallContext context) {
            throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
        }

        /// <summary>
        /// Unary: exactly one DiagnoseRequest in and one DiagnoseCombineResult out.
        /// </summary>
        public virtual global::System.Threading.Tasks.Task<global::Diagnose.DiagnoseCombineResult> GetDiagnosis(
            global::Diagnose.DiagnoseRequest request, grpc::ServerCallContext context) {
            throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
        }
    }

    /// <summary>Client for DiagnoseSevice</summary>
    public class DiagnoseSeviceClient : grpc::ClientBase<DiagnoseSeviceClient> {
        /// <summary>Creates a new client for DiagnoseSevice</summary>
        /// <param name="channel">The channel to use to make remote calls.</param>
        public DiagnoseSeviceClient(grpc::Channel channel) : base(channel) {
        }

        /// <summary>Creates a new client for DiagnoseSevice that uses a custom <c>CallInvoker</c>.</summary>
        /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
        public DiagnoseSeviceClient(grpc::CallInvoker callInvoker) : base(callInvoker) {
        }

        /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
        protected DiagnoseSeviceClient() : base() {
        }

        /// <summary>Protected constructor to allow creation of configured clients.</summary>
        /// <param name="configuration">The client configuration.</param>
        protected DiagnoseSeviceClient(ClientBaseConfiguration configuration) : base(configuration) {
        }

        /// <summary>
        /// A null deadline means no time limit, as suits a long-lived stream. Headers are optional
        /// initial metadata.
        /// </summary>
        public virtual grpc::AsyncDuplexStreamingCall<global::Diagnose.DiagnoseRequest, global::Diagnose.DiagnoseResult>
            GetInformation(grpc::Metadata headers = null,
                    global::System.DateTime? deadline = null,
                    global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading
                        .CancellationToken)) {
            return GetInformation(new grpc::CallOptions(headers, deadline, cancellationToken));
        }

        public virtual grpc::AsyncDuplexStreamingCall<global::Diagnose.DiagnoseRequest, global::Diagnose.DiagnoseResult>
            GetInformation(grpc::CallOptions options) {
            // The host argument is null, so the channel's own target is used. The call is open
            // when this returns, and the client completes RequestStream to signal that no more
            // requests follow.
            return CallInvoker.AsyncDuplexStreamingCall(__Method_GetInformation, null, options);
        }

        public virtual grpc::AsyncDuplexStreamingCall<global::Diagnose.UserIdentifier, global::Diagnose.ErrorMesage>
            RegisterToLogging(grpc::Metadata headers = null,
                    global::System.DateTime? deadline = null,
                    global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading
                        .CancellationToken)) {
            return RegisterToLogging(new grpc::CallOptions(headers, deadline, cancellationToken));
        }

        public virtual grpc::AsyncDuplexStreamingCall<global::Diagnose.UserIdentifier, global::Diagnose.ErrorMesage>
            RegisterToLogging(grpc::CallOptions options) {
            return CallInvoker.AsyncDuplexStreamingCall(__Method_RegisterToLogging, null, options);
        }

        /// <param name="request">The request to send to the server.</param>
        /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
        /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
        /// <param name="cancellationToken">An optional token for canceling the call.</param>
        /// <returns>The response received from the server.</returns>
        public virtual global::Diagnose.DiagnoseCombineResult GetDiagnosis(global::Diagnose.DiagnoseRequest request,
                    grpc::Metadata headers = null,
                    global::System.DateTime? deadline = null,
                    global::System.Threading.CancellationToken
                        cancellationToken = default(global::System.Threading.CancellationToken)) {
            return GetDiagnosis(request, new grpc::CallOptions(headers, deadline, cancellationToken));
        }

        /// <param name="request">The request to send to the server.</param>
        /// <param name="options">The options for the call.</param>
        /// <returns>The response received from the server.</returns>
        public virtual global::Diagnose.DiagnoseCombineResult GetDiagnosis(global::Diagnose.DiagnoseRequest request,
                    grpc::CallOptions options) {
            // Blocks the calling thread until the response arrives, the deadline passes or the
            // token is cancelled. Failures are thrown as RpcException.
            return CallInvoker.BlockingUnaryCall(__Method_GetDiagnosis, null, options, request);
        }

        /// <param name="request">The request to send to the server.</param>
        /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
        /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
        /// <param name="cancellationToken">An optional token for canceling the call.</param>
        /// <returns>The call object.</returns>
        public virtual grpc::AsyncUnaryCall<global::Diagnose.DiagnoseCombineResult> GetDiagnosisAsync(
                    global::Diagnose.DiagnoseRequest request,
                    grpc::Metadata headers = null,
                    global::System.DateTime? deadline = null,
                    global::System.Threading.CancellationToken
                        cancellationToken = default(global::System.Threading.CancellationToken)) {
            return GetDiagnosisAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
        }

        /// <param name="request">The request to send to the server.</param>
        /// <param name="options">The options for the call.</param>
        /// <returns>The call object.</returns>
        public virtual grpc::AsyncUnaryCall<global::Diagnose.DiagnoseCombineResult> GetDiagnosisAsync(
                    global::Diagnose.DiagnoseRequest request, grpc::CallOptions options) {
            // Returns at once without blocking. The response is obtained by awaiting the returned
            // call.
            return CallInvoker.AsyncUnaryCall(__Method_GetDiagnosis, null, options, request);
        }

        /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
        protected override DiagnoseSeviceClient NewInstance(ClientBaseConfiguration configuration) {
            // ClientBase calls this when deriving a client with other settings, such as WithHost.
            // It must return this type so the derived client keeps these methods.
            return new DiagnoseSeviceClient(configuration);
        }
    }

    /// <summary>
    /// Together with a method name this forms the call path, for example
    /// "/diagnose.DiagnoseSevice/GetDiagnosis". It must match the server exactly, or calls fail
    /// with status Unimplemented.
    /// </summary>
    private static readonly string __ServiceName = "diagnose.DiagnoseSevice";

    /// <summary>
    /// Serializes with ToByteArray and parses with the message's Parser. Bytes that are not a valid
    /// message make ParseFrom throw.
    /// </summary>
    private static readonly grpc::Marshaller<global::Diagnose.DiagnoseRequest> __Marshaller_diagnose_DiagnoseRequest =
        grpc::Marshallers.Create(arg => global::Google.Protobuf.MessageExtensions.ToByteArray(arg),
            global::Diagnose.DiagnoseRequest.Parser.ParseFrom);

    private static readonly grpc::Marshaller<global::Diagnose.DiagnoseResult> __Marshaller_diagnose_DiagnoseResult =
        grpc::Marshallers.Create(arg => global::Google.Protobuf.MessageExtensions.ToByteArray(arg),
            global::Diagnose.DiagnoseResult.Parser.ParseFrom);

    private static readonly grpc::Marshaller<global::Diagnose.UserIdentifier> __Marshaller_diagnose_UserIdentifier =
        grpc::Marshallers.Create(arg => global::Google.Protobuf.MessageExtensions.ToByteArray(arg),
            global::Diagnose.UserIdentifier.Parser.ParseFrom);

    private static readonly grpc::Marshaller<global::Diagnose.ErrorMesage> __Marshaller_diagnose_ErrorMesage =
        grpc::Marshallers.Create(arg => global::Google.Protobuf.MessageExtensions.ToByteArray(arg),
            global::Diagnose.ErrorMesage.Parser.ParseFrom);

    private static readonly grpc::Marshaller<global::Diagnose.DiagnoseCombineResult>
        __Marshaller_diagnose_DiagnoseCombineResult =
            grpc::Marshallers.Create(arg => global::Google.Protobuf.MessageExtensions.ToByteArray(arg),
                global::Diagnose.DiagnoseCombineResult.Parser.ParseFrom);

    /// <summary>
    /// GetInformation and GetDiagnosis both take DiagnoseRequest, so they share one request
    /// marshaller. The MethodType must agree with the server's definition of the call.
    /// </summary>
    private static readonly grpc::Method<global::Diagnose.DiagnoseRequest, global::Diagnose.DiagnoseResult>
        __Method_GetInformation = new grpc::Method<global::Diagnose.DiagnoseRequest, global::Diagnose.DiagnoseResult>(
            grpc::MethodType.DuplexStreaming,
            __ServiceName,
            "GetInformation",
            __Marshaller_diagnose_DiagnoseRequest,
            __Marshaller_diagnose_DiagnoseResult);

    private static readonly grpc::Method<global::Diagnose.UserIdentifier, global::Diagnose.ErrorMesage>
        __Method_RegisterToLogging = new grpc::Method<global::Diagnose.UserIdentifier, global::Diagnose.ErrorMesage>(
            grpc::MethodType.DuplexStreaming,
            __ServiceName,
            "RegisterToLogging",
            __Marshaller_diagnose_UserIdentifier,
            __Marshaller_diagnose_ErrorMesage);

    private static readonly grpc::Method<global::Diagnose.DiagnoseRequest, global::Diagnose.DiagnoseCombineResult>
        __Method_GetDiagnosis =
            new grpc::Method<global::Diagnose.DiagnoseRequest, global::Diagnose.DiagnoseCombineResult>(
                grpc::MethodType.Unary,
                __ServiceName,
                "GetDiagnosis",
                __Marshaller_diagnose_DiagnoseRequest,
                __Marshaller_diagnose_DiagnoseCombineResult);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor {
        // Index 0 is the first service declared in the .proto file.
        get { return global::Diagnose.DiagnoseReflection.Descriptor.Services[0]; }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(DiagnoseSevice.DiagnoseSeviceBase serviceImpl) {
        // Only methods added here are reachable. A method left out answers Unimplemented even if
        // serviceImpl overrides it. The result is what gets added to a server's Services.
        return grpc::ServerServiceDefinition.CreateBuilder()
            .AddMethod(__Method_GetInformation, serviceImpl.GetInformation)
            .AddMethod(__Method_RegisterToLogging, serviceImpl.RegisterToLogging)
            .AddMethod(__Method_GetDiagnosis, serviceImpl.GetDiagnosis).Build();
    }
}

#endregion
}
#endregion Designer generated code
