using Syritia.Fdt.Container.XmlWrapper;
namespace Syritia.Fdt.Container
{
    public interface IDtmFunction : IAbstractBaseElement
    {
        string Name { get; }

        /// <summary>
        /// The text the DTM gives for the function's menu entry.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// The state the DTM gives for the function (hidden, enabled, checked, separator), or null.
        /// </summary>
        DtmFunctionStatus DtmFunctionStatus { get; }
    }
}
