namespace Syritia.Fdt.Container
{
    /// <summary>
    /// One of the FDT standard functions of a DTM (<see cref="ApplicationID"/>).
    /// </summary>
    public interface IDtmStandardFunction : IDtmFunction
    {
        ApplicationID ApplicationId { get; }
    }
}
