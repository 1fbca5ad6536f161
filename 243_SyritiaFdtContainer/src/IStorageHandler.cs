namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Loads FDT projects from their storage; the site offers it as a service.
    /// </summary>
    public interface IStorageHandler
    {
        object LoadProject(string path);
    }
}
