/*
 * Defines the remote ProgrammingService contract with five unary calls: GetPrograms, GetMethods,
 * GetStatements, GetKrlFileContent and GetIcon. One static set of marshallers and method
 * descriptors is shared by both sides. The server side is an abstract base whose overrides
 * BindService registers under those descriptors. The client side sends requests through a
 * CallInvoker in blocking or async form. Request and response types are turned into bytes with the
 * protobuf ToByteArray extension and read back with each message's static Parser. The client and
 * the server therefore agree on method names and formats only through these shared fields.
 */
#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace LanviTix.RemoteAccess {
  /// <summary>Interface exported by the server.</summary>
  public static class ProgrammingService
  {
    /// <summary>
    /// Each call's full wire name is "/" + this service name + "/" + method name, for example
    /// "/landalia.sim.remoteaccess.ProgrammingService/GetPrograms". Changing it breaks every client
    /// built against the old name.
    /// </summary>
    static readonly string __ServiceName = "landalia.sim.remoteaccess.ProgrammingService";

    /// <summary>
    /// One serializer serves every message type, because each marshaller below needs a
    /// message-to-bytes function and ToByteArray works on any IMessage.
    /// </summary>
    static byte[] __Helper_SerializeMessage(global::Google.Protobuf.IMessage message)
    {
      return global::Google.Protobuf.MessageExtensions.ToByteArray(message);
    }

    /// <summary>
    /// Each marshaller pairs the shared serializer with the matching type's Parser.ParseFrom, so
    /// bytes are always read back as the exact request or response type of that call.
    /// </summary>
    static readonly grpc::Marshaller<global::LanviTix.RemoteAccess.GetProgramsRequest> __Marshaller_lanvitix_remoteaccess_GetProgramsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::LanviTix.RemoteAccess.GetProgramsRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::LanviTix.RemoteAccess.GetProgramsResponse> __Marshaller_lanvitix_remoteaccess_GetProgramsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, global::LanviTix.RemoteAccess.GetProgramsResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::LanviTix.RemoteAccess.GetMethodsRequest> __Marshaller_lanvitix_remoteaccess_GetMethodsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::LanviTix.RemoteAccess.GetMethodsRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::LanviTix.RemoteAccess.GetMethodsResponse> __Marshaller_lanvitix_remoteaccess_GetMethodsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, global::LanviTix.RemoteAccess.GetMethodsResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::LanviTix.RemoteAccess.GetStatementsRequest> __Marshaller_lanvitix_remoteaccess_GetStatementsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::LanviTix.RemoteAccess.GetStatementsRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::LanviTix.RemoteAccess.GetStatementsResponse> __Marshaller_lanvitix_remoteaccess_GetStatementsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, global::LanviTix.RemoteAccess.GetStatementsResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::LanviTix.RemoteAccess.GetKrlFileContentRequest> __Marshaller_lanvitix_remoteaccess_GetKrlFileContentRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::LanviTix.RemoteAccess.GetKrlFileContentRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::LanviTix.RemoteAccess.GetKrlFileContentResponse> __Marshaller_lanvitix_remoteaccess_GetKrlFileContentResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, global::LanviTix.RemoteAccess.GetKrlFileContentResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::LanviTix.RemoteAccess.GetIconRequest> __Marshaller_lanvitix_remoteaccess_GetIconRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::LanviTix.RemoteAccess.GetIconRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::LanviTix.RemoteAccess.GetIconResponse> __Marshaller_lanvitix_remoteaccess_GetIconResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, global::LanviTix.RemoteAccess.GetIconResponse.Parser.ParseFrom);

    /// <summary>
    /// The descriptor ties the unary call type, the service name, the method name "GetPrograms" and
    /// its two marshallers together. Both the client calls and BindService use this same instance.
    /// </summary>
    static readonly grpc::Method<global::LanviTix.RemoteAccess.GetProgramsRequest, global::LanviTix.RemoteAccess.GetProgramsResponse> __Method_GetPrograms = new grpc::Method<global::LanviTix.RemoteAccess.GetProgramsRequest, global::LanviTix.RemoteAccess.GetProgramsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetPrograms",
        __Marshaller_lanvitix_remoteaccess_GetProgramsRequest,
        __Marshaller_lanvitix_remoteaccess_GetProgramsResponse);

    /// <summary>
    /// Same pattern for "GetMethods", which carries a program path in and a list of method entries
    /// out.
    /// </summary>
    static readonly grpc::Method<global::LanviTix.RemoteAccess.GetMethodsRequest, global::LanviTix.RemoteAccess.GetMethodsResponse> __Method_GetMethods = new grpc::Method<global::LanviTix.RemoteAccess.GetMethodsRequest, global::LanviTix.RemoteAccess.GetMethodsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetMethods",
        __Marshaller_lanvitix_remoteaccess_GetMethodsRequest,
        __Marshaller_lanvitix_remoteaccess_GetMethodsResponse);

    /// <summary>
    /// Same pattern for "GetStatements", keyed by a method id in the request.
    /// </summary>
    static readonly grpc::Method<global::LanviTix.RemoteAccess.GetStatementsRequest, global::LanviTix.RemoteAccess.GetStatementsResponse> __Method_GetStatements = new grpc::Method<global::LanviTix.RemoteAccess.GetStatementsRequest, global::LanviTix.RemoteAccess.GetStatementsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetStatements",
        __Marshaller_lanvitix_remoteaccess_GetStatementsRequest,
        __Marshaller_lanvitix_remoteaccess_GetStatementsResponse);

    /// <summary>
    /// Same pattern for "GetKrlFileContent", which returns raw file content.
    /// </summary>
    static readonly grpc::Method<global::LanviTix.RemoteAccess.GetKrlFileContentRequest, global::LanviTix.RemoteAccess.GetKrlFileContentResponse> __Method_GetKrlFileContent = new grpc::Method<global::LanviTix.RemoteAccess.GetKrlFileContentRequest, global::LanviTix.RemoteAccess.GetKrlFileContentResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetKrlFileContent",
        __Marshaller_lanvitix_remoteaccess_GetKrlFileContentRequest,
        __Marshaller_lanvitix_remoteaccess_GetKrlFileContentResponse);

    /// <summary>
    /// Same pattern for "GetIcon", whose response also carries raw bytes.
    /// </summary>
    static readonly grpc::Method<global::LanviTix.RemoteAccess.GetIconRequest, global::LanviTix.RemoteAccess.GetIconResponse> __Method_GetIcon = new grpc::Method<global::LanviTix.RemoteAccess.GetIconRequest, global::LanviTix.RemoteAccess.GetIconResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetIcon",
        __Marshaller_lanvitix_remoteaccess_GetIconRequest,
        __Marshaller_lanvitix_remoteaccess_GetIconResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // Services[0] is the first service declared in the reflected file descriptor. ServerPlugin
      // passes this descriptor to the reflection service so tools can list the calls.
      get { return global::LanviTix.RemoteAccess.ProgrammingServiceReflection.Descriptor.Services[0]; }
    }

    /// <summary>Base class for server-side implementations of ProgrammingService</summary>
    [grpc::BindServiceMethod(typeof(ProgrammingService), "BindService")]
    public abstract class ProgrammingServiceBase
    {
      public virtual global::System.Threading.Tasks.Task<global::LanviTix.RemoteAccess.GetProgramsResponse> GetPrograms(global::LanviTix.RemoteAccess.GetProgramsRequest request, grpc::ServerCallContext context)
      {
        // An override that is missing answers with status Unimplemented and an empty detail
        // message instead of failing the server, so a subclass may override only some calls.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::LanviTix.RemoteAccess.GetMethodsResponse> GetMethods(global::LanviTix.RemoteAccess.GetMethodsRequest request, grpc::ServerCallContext context)
      {
        // Reached only when a subclass leaves GetMethods unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::LanviTix.RemoteAccess.GetStatementsResponse> GetStatements(global::LanviTix.RemoteAccess.GetStatementsRequest request, grpc::ServerCallContext context)
      {
        // Reached only when a subclass leaves GetStatements unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::LanviTix.RemoteAccess.GetKrlFileContentResponse> GetKrlFileContent(global::LanviTix.RemoteAccess.GetKrlFileContentRequest request, grpc::ServerCallContext context)
      {
        // Reached only when a subclass leaves GetKrlFileContent unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::LanviTix.RemoteAccess.GetIconResponse> GetIcon(global::LanviTix.RemoteAccess.GetIconRequest request, grpc::ServerCallContext context)
      {
        // Reached only when a subclass leaves GetIcon unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for ProgrammingService</summary>
    public class ProgrammingServiceClient : grpc::ClientBase<ProgrammingServiceClient>
    {
      /// <summary>Creates a new client for ProgrammingService</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public ProgrammingServiceClient(grpc::ChannelBase channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for ProgrammingService that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public ProgrammingServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected ProgrammingServiceClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected ProgrammingServiceClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      public virtual global::LanviTix.RemoteAccess.GetProgramsResponse GetPrograms(global::LanviTix.RemoteAccess.GetProgramsRequest request, grpc::CallOptions options)
      {
        // Blocks the calling thread until the response arrives or the call fails. The null host
        // means the channel's own target is used. A non-OK status surfaces as an RpcException.
        return CallInvoker.BlockingUnaryCall(__Method_GetPrograms, null, options, request);
      }
      public virtual global::LanviTix.RemoteAccess.GetProgramsResponse GetPrograms(global::LanviTix.RemoteAccess.GetProgramsRequest request)
      {
        // Default CallOptions carry no deadline, headers or cancellation token, so without a
        // deadline this waits as long as the server takes.
        return GetPrograms(request, new grpc::CallOptions());
      }
      public virtual grpc::AsyncUnaryCall<global::LanviTix.RemoteAccess.GetProgramsResponse> GetProgramsAsync(global::LanviTix.RemoteAccess.GetProgramsRequest request, grpc::CallOptions options)
      {
        // Returns at once. The AsyncUnaryCall can be awaited for the response and also exposes
        // response headers, status and trailers.
        return CallInvoker.AsyncUnaryCall(__Method_GetPrograms, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::LanviTix.RemoteAccess.GetProgramsResponse> GetProgramsAsync(global::LanviTix.RemoteAccess.GetProgramsRequest request)
      {
        // Async form with default options, which set no deadline.
        return GetProgramsAsync(request, new grpc::CallOptions());
      }
      public virtual global::LanviTix.RemoteAccess.GetMethodsResponse GetMethods(global::LanviTix.RemoteAccess.GetMethodsRequest request, grpc::CallOptions options)
      {
        // Blocking GetMethods through the shared descriptor. Errors arrive as RpcException.
        return CallInvoker.BlockingUnaryCall(__Method_GetMethods, null, options, request);
      }
      public virtual global::LanviTix.RemoteAccess.GetMethodsResponse GetMethods(global::LanviTix.RemoteAccess.GetMethodsRequest request)
      {
        // Uses default options, so there is no deadline.
        return GetMethods(request, new grpc::CallOptions());
      }
      public virtual grpc::AsyncUnaryCall<global::LanviTix.RemoteAccess.GetMethodsResponse> GetMethodsAsync(global::LanviTix.RemoteAccess.GetMethodsRequest request, grpc::CallOptions options)
      {
        // Non-blocking GetMethods. Await the returned call for the response.
        return CallInvoker.AsyncUnaryCall(__Method_GetMethods, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::LanviTix.RemoteAccess.GetMethodsResponse> GetMethodsAsync(global::LanviTix.RemoteAccess.GetMethodsRequest request)
      {
        // Async GetMethods with default options.
        return GetMethodsAsync(request, new grpc::CallOptions());
      }
      public virtual global::LanviTix.RemoteAccess.GetStatementsResponse GetStatements(global::LanviTix.RemoteAccess.GetStatementsRequest request, grpc::CallOptions options)
      {
        // Blocking GetStatements. The server's NotFound for an unknown method id surfaces here as
        // an RpcException.
        return CallInvoker.BlockingUnaryCall(__Method_GetStatements, null, options, request);
      }
      public virtual global::LanviTix.RemoteAccess.GetStatementsResponse GetStatements(global::LanviTix.RemoteAccess.GetStatementsRequest request)
      {
        // Uses default options, so there is no deadline.
        return GetStatements(request, new grpc::CallOptions());
      }
      public virtual grpc::AsyncUnaryCall<global::LanviTix.RemoteAccess.GetStatementsResponse> GetStatementsAsync(global::LanviTix.RemoteAccess.GetStatementsRequest request, grpc::CallOptions options)
      {
        // Non-blocking GetStatements.
        return CallInvoker.AsyncUnaryCall(__Method_GetStatements, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::LanviTix.RemoteAccess.GetStatementsResponse> GetStatementsAsync(global::LanviTix.RemoteAccess.GetStatementsRequest request)
      {
        // Async GetStatements with default options.
        return GetStatementsAsync(request, new grpc::CallOptions());
      }
      public virtual global::LanviTix.RemoteAccess.GetKrlFileContentResponse GetKrlFileContent(global::LanviTix.RemoteAccess.GetKrlFileContentRequest request, grpc::CallOptions options)
      {
        // Blocking GetKrlFileContent. Raises RpcException with NotFound when the server cannot
        // find the path.
        return CallInvoker.BlockingUnaryCall(__Method_GetKrlFileContent, null, options, request);
      }
      public virtual global::LanviTix.RemoteAccess.GetKrlFileContentResponse GetKrlFileContent(global::LanviTix.RemoteAccess.GetKrlFileContentRequest request)
      {
        // Uses default options, so there is no deadline.
        return GetKrlFileContent(request, new grpc::CallOptions());
      }
      public virtual grpc::AsyncUnaryCall<global::LanviTix.RemoteAccess.GetKrlFileContentResponse> GetKrlFileContentAsync(global::LanviTix.RemoteAccess.GetKrlFileContentRequest request, grpc::CallOptions options)
      {
        // Non-blocking GetKrlFileContent.
        return CallInvoker.AsyncUnaryCall(__Method_GetKrlFileContent, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::LanviTix.RemoteAccess.GetKrlFileContentResponse> GetKrlFileContentAsync(global::LanviTix.RemoteAccess.GetKrlFileContentRequest request)
      {
        // Async GetKrlFileContent with default options.
        return GetKrlFileContentAsync(request, new grpc::CallOptions());
      }
      public virtual global::LanviTix.RemoteAccess.GetIconResponse GetIcon(global::LanviTix.RemoteAccess.GetIconRequest request, grpc::CallOptions options)
      {
        // Blocking GetIcon.
        return CallInvoker.BlockingUnaryCall(__Method_GetIcon, null, options, request);
      }
      public virtual global::LanviTix.RemoteAccess.GetIconResponse GetIcon(global::LanviTix.RemoteAccess.GetIconRequest request)
      {
        // Uses default options, so there is no deadline.
        return GetIcon(request, new grpc::CallOptions());
      }
      public virtual grpc::AsyncUnaryCall<global::LanviTix.RemoteAccess.GetIconResponse> GetIconAsync(global::LanviTix.RemoteAccess.GetIconRequest request, grpc::CallOptions options)
      {
        // Non-blocking GetIcon.
        return CallInvoker.AsyncUnaryCall(__Method_GetIcon, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::LanviTix.RemoteAccess.GetIconResponse> GetIconAsync(global::LanviTix.RemoteAccess.GetIconRequest request)
      {
        // Async GetIcon with default options.
        return GetIconAsync(request, new grpc::CallOptions());
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override ProgrammingServiceClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase calls this when a derived client is requested, for example through WithHost,
        // so the copy keeps this concrete client type.
        return new ProgrammingServiceClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(ProgrammingServiceBase serviceImpl)
    {
      // Method group conversion binds each virtual method of the given instance. Overrides in the
      // implementation therefore run, and any call not overridden falls back to the Unimplemented
      // response above.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_GetPrograms, serviceImpl.GetPrograms)
          .AddMethod(__Method_GetMethods, serviceImpl.GetMethods)
          .AddMethod(__Method_GetStatements, serviceImpl.GetStatements)
          .AddMethod(__Method_GetKrlFileContent, serviceImpl.GetKrlFileContent)
          .AddMethod(__Method_GetIcon, serviceImpl.GetIcon).Build();
    }

  }
}
#endregion
