namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The result of a DTM's comparison of its data with the device's; its text is <see cref="object.ToString"/>.
    /// </summary>
    public interface IDtmOnlineCompare
    {
    }
}
