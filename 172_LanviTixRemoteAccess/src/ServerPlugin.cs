/*
 * Starts and stops the remote access server as an application plugin. Initialize reads the
 * settings and, only when "RemoteAccess" is true, binds the programming service and a reflection
 * service to a gRPC server on the configured host and port. Exit shuts the server down if it was
 * started.
 */
using System.ComponentModel.Composition;
using Grpc.Core;
using Grpc.Reflection;
using Grpc.Reflection.V1Alpha;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.RemoteAccess
{
    [Export(typeof(IPlugin))]
    internal class ServerPlugin : IPlugin
    {
        private readonly ProgrammingServiceImplementation programmingService;
        private readonly IAppConfigSettings appSettings;
        private readonly IMessageService messageService;

        private Server server;

        [ImportingConstructor]
        internal ServerPlugin(ProgrammingServiceImplementation programmingService, IAppConfigSettings appSettings, IMessageService messageService)
        {
            this.programmingService = programmingService;
            this.appSettings = appSettings;
            this.messageService = messageService;
        }

        public void Initialize()
        {
            // Remote access is off unless the setting is true, and then the server stays null.
            if (!this.appSettings.GetValue("RemoteAccess", false))
                return;
            var port = this.appSettings.GetValue("RemoteAccessPort", 51917);
            // Both message size limits are raised to int.MaxValue so that large replies, such as
            // whole statement trees or file contents, are not rejected.
            this.server = new Server(new[]
            {
                new ChannelOption("grpc.max_receive_message_length", int.MaxValue),
                new ChannelOption("grpc.max_send_message_length", int.MaxValue),
            });
            this.server.Ports.Add(this.appSettings.GetValue("RemoteAccessHost", "0.0.0.0"), port, ServerCredentials.Insecure);
            this.server.Services.Add(ProgrammingService.BindService(this.programmingService));
            // Server reflection lets generic gRPC tools discover the ProgrammingService calls from
            // the descriptor.
            this.server.Services.Add(ServerReflection.BindService(new ReflectionServiceImpl(ProgrammingService.Descriptor)));
            this.server.Start();
            this.messageService.AppendMessage($"Remote access is up and running on port {port}.", MessageLevel.Error);
        }

        public void Exit()
        {
            // Blocks until shutdown completes. The null-conditional call covers the case where
            // Initialize returned early.
            this.server?.ShutdownAsync().GetAwaiter().GetResult();
        }
    }
}
