/*
 * Runs the remote-access add-on end to end over real gRPC. An in-memory KRL file system with one
 * JOB module is wrapped in a HostRobot. Settings, messaging and the program-manager export are
 * supplied through member tables and added to a MEF container that holds the add-on's assembly.
 * The single composed IPlugin is initialized, which starts the server on the chosen loopback port.
 * A client then lists programs, reads KRL, checks the NotFound answers and asks reflection for the
 * service list. The channel is shut down before the plugin exits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BelneVel.Krl2.Io;
using Grpc.Core;
using Grpc.Reflection.V1Alpha;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.RemoteAccess;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Xunit;
using Members = System.Collections.Generic.Dictionary<string, System.Func<object[], object>>;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 172's remote-access job: the host composes the add-on (MEF) and initializes its ServerPlugin, which serves
    /// ProgrammingServiceImplementation and gRPC reflection on 127.0.0.1 at a port the test picks (the
    /// RemoteAccessHost/RemoteAccessPort settings). The robot's programs come from 080's ProgramManagerProvider over
    /// a KRL file system holding one module; a gRPC client lists them and reads the module's KRL.
    /// </summary>
    public class RemoteAccessTests
    {
        /// <summary>
        /// The $OUT[3]=TRUE line is what the file-content check later looks for.
        /// </summary>
        private const string Src = "DEF JOB( )\r\n  PTP HOME\r\n  $OUT[3]=TRUE\r\nEND\r\n";

        private const string Dat = "DEFDAT JOB\r\nDECL INT COUNT=0\r\nENDDAT\r\n";

        /// <summary>
        /// Binding to port 0 lets the OS choose a free port, which is read and released so the
        /// server can bind it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void ServerListsTheRobotsProgramsAndServesTheirKrlAndReflection()
        {
            int port = FreePort();
            var files = new MemoryKrlFileSystem();
            IKrlDirectory folder = files.Root.CreateDirectory("R1").CreateDirectory("Program");
            folder.CreateFile("JOB.src").SetKrl(Src);
            // The .src and .dat files form one module under R1\Program, and the listing should
            // show it as the program JOB.
            folder.CreateFile("JOB.dat").SetKrl(Dat);

            var host = new HostRobot(files);
            var messages = new List<string>();
            // GetValue is called as (key, default): it enables RemoteAccess, supplies the port and
            // host, and returns the given default for any other key.
            var settings = HostFake<IAppConfigSettings>.Create(new Members
            {
                ["GetValue"] = a => (string)a[0] == "RemoteAccess" ? true
                    : (string)a[0] == "RemoteAccessPort" ? port
                    : (string)a[0] == "RemoteAccessHost" ? "127.0.0.1"
                    : a[1],
            });
            // Messages are collected so the test can check that startup reported the port.
            var messageService = HostFake<IMessageService>.Create(new Members
            {
                ["AppendMessage"] = a => { messages.Add((string)a[0]); return null; },
            });

            var providerExport = HostFake<IProgramManagerProvider>.Create(new Members());
            // Composition scans the assembly that defines ProgrammingService, so the add-on's
            // exports are discovered as the host would find them.
            var catalog = new AssemblyCatalog(typeof(ProgrammingService).Assembly);
            using (var container = new CompositionContainer(catalog))
            {
                // The batch supplies the host-side exports that the add-on imports.
                var batch = new CompositionBatch();
                batch.AddExportedValue(host.Application);
                batch.AddExportedValue(providerExport);
                batch.AddExportedValue(settings);
                batch.AddExportedValue(messageService);
                container.Compose(batch);

                // Single requires that the assembly exports exactly one IPlugin.
                IPlugin plugin = container.GetExportedValues<IPlugin>().Single();
                plugin.Initialize();
                var channel = new Channel("127.0.0.1", port, ChannelCredentials.Insecure);
                try
                {
                    // This only passes if Initialize wrote a message that includes the chosen
                    // port.
                    Assert.Contains(messages, m => m.Contains(port.ToString()));
                    var client = new ProgrammingService.ProgrammingServiceClient(channel);

                    GetProgramsResponse programs = client.GetPrograms(new GetProgramsRequest());
                    LanviTix.RemoteAccess.Program job = programs.Programs.Single(p => p.Name == "JOB");
                    Assert.Equal(LanviTix.RemoteAccess.ProgramType.NormalProgram, job.ProgramType);
                    // The comparison ignores case, because the path's casing comes from the
                    // program listing.
                    Assert.EndsWith("JOB.src", job.KrlSourceFilePath, StringComparison.OrdinalIgnoreCase);

                    // A method id names the program and the routine (16 hex digits each); none of the robot's programs has
                    // this one. (GetMethods and the statements' texts are built by 011's tree-node view models, which hold
                    // WPF members and do not load under Mono.)
                    var unknownMethod = Assert.Throws<RpcException>(() => client.GetStatements(new GetStatementsRequest { MethodId = new string('0', 32) }));
                    Assert.Equal(StatusCode.NotFound, unknownMethod.StatusCode);

                    // The path is taken from the listing, so this read uses the same path form the
                    // server gives out.
                    GetKrlFileContentResponse content = client.GetKrlFileContent(new GetKrlFileContentRequest { KrlFilePath = job.KrlSourceFilePath });
                    Assert.Contains("$OUT[3]=TRUE", content.RawContent);
                    // A path in the same folder form whose file does not exist must give NotFound,
                    // not an empty response.
                    var missing = Assert.Throws<RpcException>(() => client.GetKrlFileContent(new GetKrlFileContentRequest { KrlFilePath = @"KRC:\R1\Program\NONE.src" }));
                    Assert.Equal(StatusCode.NotFound, missing.StatusCode);

                    var reflection = new ServerReflection.ServerReflectionClient(channel);
                    // Reflection is a bidirectional stream: one ListServices request is sent, one
                    // response is read, then the request side is completed.
                    using (var call = reflection.ServerReflectionInfo())
                    {
                        call.RequestStream.WriteAsync(new ServerReflectionRequest { ListServices = string.Empty }).Wait();
                        Assert.True(call.ResponseStream.MoveNext().Result);
                        var services = call.ResponseStream.Current.ListServicesResponse.Service.Select(s => s.Name).ToList();
                        Assert.Contains(ProgrammingService.Descriptor.FullName, services);
                        call.RequestStream.CompleteAsync().Wait();
                    }
                }
                finally
                {
                    // The client channel is closed before plugin.Exit, so no call is still open
                    // when the server stops.
                    channel.ShutdownAsync().Wait();
                    plugin.Exit();
                }
            }
        }
    }
}
