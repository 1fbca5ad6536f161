namespace Syritia.Fdt.Container
{
    public interface IDtmFunction
    {
        string Name { get; }
    }
}
