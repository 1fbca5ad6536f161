namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A fieldbus signal (process data item) of a DTM.
    /// </summary>
    public interface IDtmSignal
    {
        string Name { get; }

        IDtmProxy ParentDtm { get; }
    }
}
