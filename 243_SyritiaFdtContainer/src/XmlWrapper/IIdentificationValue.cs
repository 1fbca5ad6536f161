namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// One identification entry of a device type (manufacturer, type id ...) as text.
    /// </summary>
    public interface IIdentificationValue
    {
        string Value { get; }
    }
}
