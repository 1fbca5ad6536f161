namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// The FDT user level a container is created with.
    /// </summary>
    public enum UserLevel
    {
        None,
        Engineer,
        Extended,
        Internal,
        Manager,
        Vendor
    }
}
