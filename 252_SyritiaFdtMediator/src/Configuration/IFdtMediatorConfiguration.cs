namespace Syritia.Fdt.Mediator.Configuration
{
    /// <summary>
    /// The configuration section "Syritia.Fdt.Mediator.Configuration".
    /// </summary>
    public interface IFdtMediatorConfiguration
    {
        string UniqueNamesPattern { get; }
    }
}
