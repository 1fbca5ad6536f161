namespace BelneVel.DeploymentPackage.Installer
{
    using System.IO;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution;

    /// <summary>
    /// Locations of the file manipulation tools on the controller: the Tools\Xchg folder beside
    /// this assembly.
    /// </summary>
    public class FileManipulationKrcToolsLocation : IFileManipulationToolsLocation
    {
        public string XChgToolsLocation => Path.Combine(Path.GetDirectoryName(typeof(FileManipulationKrcToolsLocation).Assembly.Location), @"Tools\Xchg");

        public string XChgFileToolLocation => Path.Combine(this.XChgToolsLocation, "XchgFile.exe");

        public string XchgXmlToolLocation => Path.Combine(this.XChgToolsLocation, "XchgXml.exe");

        public string KitDllLocation => Path.Combine(this.XChgToolsLocation, FileManipulationToolsConstants.KitDllName);
    }
}
