using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The group of standard functions in a DTM's functions document.
    /// </summary>
    public interface IDtmStandardFunctions : IAbstractBaseElement
    {
        string Name { get; }

        IList<IAbstractBaseElement> FunctionEntries { get; }
    }
}
