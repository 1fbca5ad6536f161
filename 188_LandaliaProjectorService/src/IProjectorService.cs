/*
 * Defines the projector service: building a project or an export from a Cell model into a file or
 * stream, and querying the controller and machine catalogs. ExportType members carry protobuf
 * original names, but ProjectorService passes the member name from ToString, such as Rcs, to the
 * projector.
 */
namespace Landalia.Projector.Service
{
    using System.IO;

    using Google.Protobuf.Reflection;

    using Landalia.Projector.Model;

    public enum ExportType
    {
        [OriginalName("DEFAULT")]
        Default,

        [OriginalName("RCS")]
        Rcs,

        /// <summary>The machine data of the cell (the Mada service's export); a value of its own.</summary>
        [OriginalName("MACHINE")]
        MACHINE
    }

    public interface IProjectorService
    {
        void CreateProject(Cell cellModel, string filePath);

        void CreateProject(Cell cellModel, Stream stream);

        void CreateExport(Cell cellModel, ExportType exportType, string filePath);

        void CreateExport(Cell cellModel, ExportType exportType, Stream stream);

        ControllerInfoList GetControllers();

        MachineInfoList GetMachines();

        MachineInfoList GetRobots();

        MachineInfoList GetExternalKinematics();
    }
}
