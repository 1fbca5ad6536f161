namespace BelneVel.BrisaLio.FileManipulations
{
    using System.IO;

    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution;

    /// <summary>
    /// Responsible for local locations of xchg files.
    /// </summary>
    public class FileManipulationToolsLocation : IFileManipulationToolsLocation
    {
        /// <summary>
        /// Gets the location of Xchg tools.
        /// </summary>
        public string XChgToolsLocation
        {
            get
            {
                // Computed on each get relative to the startup path, e.g. C:\App gives
                // C:\App\Tools\Xchg. The folder is not checked for existence.
                return Path.Combine(TheApplication.ApplicationStartupPath, @"Tools\Xchg");
            }
        }

        /// <summary>
        /// Gets the location of the Kit.dll.
        /// </summary>
        public string KitDllLocation
        {
            get
            {
                // All tool paths are built on XChgToolsLocation. The dll name comes from
                // FileManipulationToolsConstants.
                return Path.Combine(XChgToolsLocation, FileManipulationToolsConstants.KitDllName);
            }
        }

        /// <summary>
        /// Gets the location of Xchgfile.exe.
        /// </summary>
        public string XChgFileToolLocation
        {
            get
            {
                return Path.Combine(XChgToolsLocation, "XchgFile.exe");
            }
        }

        /// <summary>
        /// Gets the location of Xchgxml.exe.
        /// </summary>
        public string XchgXmlToolLocation
        {
            get
            {
                return Path.Combine(XChgToolsLocation, "XchgXml.exe");
            }
        }
    }
}
