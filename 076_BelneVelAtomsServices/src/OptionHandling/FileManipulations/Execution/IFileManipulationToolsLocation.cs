using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.OptionHandling;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
    /// <summary>
    /// Interface for XChgTool locations
    /// </summary>
    public interface IFileManipulationToolsLocation
    {
        /// <summary>
        /// The path to the xchg tool
        /// </summary>
        string XChgToolsLocation { get; }

        /// <summary>
        /// The path to XchgFileTool.exe
        /// </summary>
        string XChgFileToolLocation { get; }

        /// <summary>
        /// The path to Xchg.Xml.Tool.exe
        /// </summary>
        string XchgXmlToolLocation { get; }

        /// <summary>
        /// The path to the KIT_DLL.dll
        /// </summary>
        string KitDllLocation { get; }
    }
}
