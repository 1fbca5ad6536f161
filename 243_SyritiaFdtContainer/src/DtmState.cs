namespace Syritia.Fdt.Container
{
    public enum DtmState
    {
        OK,
        NotInstalled,
        Error
    }
}
