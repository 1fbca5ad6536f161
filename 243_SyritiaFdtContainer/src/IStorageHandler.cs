namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Loads FDT projects from their storage and writes them back; the site offers it as a service.
    /// </summary>
    public interface IStorageHandler
    {
        object LoadProject(string path);

        /// <summary>Loads an FDT project from a stream (e.g. a project copied out of the project archive).</summary>
        object LoadProject(System.IO.Stream stream);

        /// <summary>Writes an FDT project to the file <paramref name="path"/>.</summary>
        void SaveProject(IProject project, string path);
    }
}
