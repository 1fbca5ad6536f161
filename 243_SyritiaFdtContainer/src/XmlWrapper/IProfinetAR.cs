namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A Profinet application relation with its modules.
    /// </summary>
    public interface IProfinetAR
    {
        IProfinetModuleList ModuleList { get; }
    }
}
