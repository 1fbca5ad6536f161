using System.IO;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Reads FDT project files (and project streams, e.g. copied out of the project archive) into projects a container can
    /// load, and writes a project with the data its DTMs saved last back to a file; the FDT mediator offers it as the
    /// service <see cref="IStorageHandler"/>.
    /// </summary>
    public sealed class StorageHandler : IStorageHandler
    {
        /// <summary>
        /// The project in the file <paramref name="path"/>.
        /// </summary>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The file holds no project.</exception>
        public object LoadProject(string path)
        {
            using (Stream stream = File.OpenRead(path))
            {
                return FdtProject.Load(stream);
            }
        }

        public object LoadProject(Stream stream)
        {
            return FdtProject.Load(stream);
        }

        /// <summary>
        /// Writes <paramref name="project"/> to the file <paramref name="path"/>, replacing it; the DTMs' data are those
        /// their container saved into the nodes last (<see cref="ISyritiaFdtContainer.SaveProject"/>).
        /// </summary>
        public void SaveProject(IProject project, string path)
        {
            using (Stream stream = File.Create(path))
            {
                FdtProject.Save(project, stream);
            }
        }
    }
}
