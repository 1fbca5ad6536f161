/*
 * Names the paths inside the temp folder that holds one extracted controller project: Fdt.fdt at
 * its root and the VC tool folder beneath it.
 */
using System.IO;

namespace BelneVel.FieldbusMerge
{
    public class ProjectFolder
    {
        private const string FdtToolName = "Fdt";
        private const string FdtToolProjectName = "Fdt.fdt";

        public ProjectFolder(DirectoryInfo directory)
        {
            Directory = directory;
        }

        public DirectoryInfo Directory { get; private set; }

        public string FdtProject
        {
            get { return Path.Combine(Directory.FullName, FdtToolProjectName); }
        }

        /// <summary>
        /// A new DirectoryInfo is built on each access, whether or not the VC subfolder exists yet.
        /// </summary>
        public DirectoryInfo VcProjectDirectory
        {
            get { return new DirectoryInfo(Path.Combine(Directory.FullName, "VC")); }
        }

        public string VcProject
        {
            get { return Path.Combine(VcProjectDirectory.FullName, "VC.prj"); }
        }
    }
}
