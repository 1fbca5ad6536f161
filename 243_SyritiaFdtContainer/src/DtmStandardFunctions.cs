using Syritia.Fdt.Container.XmlWrapper;
using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The standard functions group of a DTM's functions document.
    /// </summary>
    public class DtmStandardFunctions : IDtmStandardFunctions
    {
        public DtmStandardFunctions(string name, IList<IAbstractBaseElement> functionEntries)
        {
            this.Name = name;
            this.FunctionEntries = functionEntries;
        }

        public string Name { get; }

        public IList<IAbstractBaseElement> FunctionEntries { get; }
    }
}
