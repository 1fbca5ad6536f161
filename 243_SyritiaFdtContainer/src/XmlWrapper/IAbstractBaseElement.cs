namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// An entry of a DTM's functions document: a function, a standard function, a document or a group of them.
    /// </summary>
    public interface IAbstractBaseElement
    {
    }
}
