/*
 * Serves the ProgrammingService calls from the robot found in the running application. Every call
 * first locates the first component in the world that has a KRL executor. It then reads programs,
 * routines, statements or KRL files from that executor's active program manager and turns them
 * into reply messages through ProtoConverter. Method ids sent back by GetMethods are the IdHelper
 * ids that GetStatements later resolves. Lookups that find nothing throw an RpcException with
 * NotFound, which gRPC sends to the client as that status. Icon files are read from disk once per
 * name and kept in a shared cache.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.Io;

namespace LanviTix.RemoteAccess
{
    /// <summary>
    /// Exported under its concrete type so that ServerPlugin can import this instance and bind it
    /// to the server.
    /// </summary>
    [Export(typeof(ProgrammingServiceImplementation))]
    internal class ProgrammingServiceImplementation : ProgrammingService.ProgrammingServiceBase
    {
        private readonly TelveVo.Create3D.IApplication application;
        /// <summary>
        /// Maps an icon name to its file bytes. It is shared across concurrent calls, hence the
        /// concurrent dictionary.
        /// </summary>
        private readonly ConcurrentDictionary<string, ByteString> iconCache;

        [ImportingConstructor]
        public ProgrammingServiceImplementation(TelveVo.Create3D.IApplication application,
            IProgramManagerProvider programManagerProvider)
        {
            this.application = application;
            // Case-insensitive keys let "Robot" and "robot" share one cache entry.
            this.iconCache = new ConcurrentDictionary<string, ByteString>(StringComparer.InvariantCultureIgnoreCase);
        }

        public override Task<GetProgramsResponse> GetPrograms(GetProgramsRequest request, ServerCallContext context)
        {
            // The robot is looked up anew on each call, so layout changes take effect without
            // restarting the server.
            var robot = this.GetFirstRobot();
            var response = new GetProgramsResponse();
            foreach (var program in robot.ActiveProgramManager.GetAllPrograms())
            {
                response.Programs.Add(ProtoConverter.ConvertToProto(program));
            }

            return Task.FromResult(response);
        }

        /// <summary>
        /// The program is found by the full path in the request. The reply lists the main routine
        /// first, followed by the other routines of the program.
        /// </summary>
        public override Task<GetMethodsResponse> GetMethods(GetMethodsRequest request, ServerCallContext context)
        {
            var program = this.GetProgram(request.ProgramPath);
            var response = new GetMethodsResponse();
            response.Methods.Add(ProtoConverter.ConvertToProto(program.OriginalProgram.MainRoutine));
            foreach (var routine in program.OriginalProgram.Routines)
            {
                response.Methods.Add(ProtoConverter.ConvertToProto(routine));
            }

            return Task.FromResult(response);
        }

        public override Task<GetStatementsResponse> GetStatements(GetStatementsRequest request, ServerCallContext context)
        {
            var routine = this.GetMethod(request.MethodId);
            // The collection initializer adds the whole sequence to the repeated field. Only
            // top-level statements are listed here, and ConvertToProto nests the children of scope
            // statements.
            return Task.FromResult(new GetStatementsResponse
            {
                Statements = { routine.Statements.Select(s => s.ConvertToProto()) }
            });
        }

        public override Task<GetKrlFileContentResponse> GetKrlFileContent(GetKrlFileContentRequest request, ServerCallContext context)
        {
            var robot = this.GetFirstRobot();
            // The path is resolved from the root of the KRL file system. A null result becomes
            // NotFound instead of a null reference error.
            var file = robot.ActiveProgramManager.KrlFileSystem.Root.GetFile(request.KrlFilePath);
            if (file == null)
                throw CreateRpcException(StatusCode.NotFound, $"File \"{request.KrlFilePath}\" not found.");
            return Task.FromResult(new GetKrlFileContentResponse
            {
                RawContent = file.GetKrl()
            });
        }

        public override Task<GetIconResponse> GetIcon(GetIconRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetIconResponse
            {
                RawContent = this.iconCache.GetOrAdd(request.Icon, this.GetIcon)
            });
        }

        private static string GetIconPath(string fileName)
        {
            // Rooted paths and any ".." segment, split on either slash, return null.
            // File.Exists(null) is false, so GetIcon then reports NotFound.
            if (Path.IsPathRooted(fileName) || fileName.Split('/', '\\').Contains(".."))
                return null;

            // First tries the "Icons" folder, looking for the name with an "svg" extension.
            var iconPath = TelveVo.Create3D.AppLoaderHelper.GetFilePath("Icons", fileName, "svg");
            if (!string.IsNullOrEmpty(iconPath))
                return iconPath;

            // Otherwise searches each "Icons.*" directory under the base directory and returns the
            // first hit.
            var iconsDirs = Directory.GetDirectories(TelveVo.Create3D.PathUtility.BaseDirectory, "Icons.*");
            foreach (var iconsDir in iconsDirs)
            {
                iconPath = TelveVo.Create3D.AppLoaderHelper.GetFilePath(iconsDir, fileName, "svg");
                if (!string.IsNullOrEmpty(iconPath))
                    return iconPath;
            }

            return fileName;
        }

        private static RpcException CreateRpcException(StatusCode statusCode, string message)
        {
            var rpcStatus = new Status(statusCode, message);
            // The message goes both into the status detail that clients receive and into the
            // exception text used for local logging.
            return new RpcException(rpcStatus, message);
        }

        private ByteString GetIcon(string fileName)
        {
            var iconPath = GetIconPath(fileName);
            if (!File.Exists(iconPath))
                throw CreateRpcException(StatusCode.NotFound, $"Icon \"{fileName}\" not found.");
            using (var stream = File.OpenRead(iconPath))
            {
                return ByteString.FromStream(stream);
            }
        }

        private IKrlRobotExecutor GetFirstRobot()
        {
            // The order of the world's components decides which robot is used when several have a
            // KRL executor.
            var robot = this.application.World.Components.Select(c => c.GetKrlExecutor()).FirstOrDefault(e => e != null);
            if (robot == null)
                throw CreateRpcException(StatusCode.NotFound, "No robot found in the current layout.");
            return robot;
        }

        private IManagedProgram GetProgram(string fullPath)
        {
            var robot = this.GetFirstRobot();
            // The path is resolved from the root of the active program manager.
            var program = robot.ActiveProgramManager.Root.GetProgram(fullPath);
            if (program == null)
                throw CreateRpcException(StatusCode.NotFound, $"Program \"{fullPath}\" not found.");
            return program;
        }

        private TelveVo.Create3D.IRoutine GetMethod(string methodId)
        {
            var robot = this.GetFirstRobot();
            // Resolved through IdHelper, so methodId must be the 32-character id that GetMethods
            // returned.
            var routine = robot.GetRoutine(methodId);
            if (routine == null)
                throw CreateRpcException(StatusCode.NotFound, $"Routine with id \"{methodId}\" not found.");
            return routine;
        }
    }
}
