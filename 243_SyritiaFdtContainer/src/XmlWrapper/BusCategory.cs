using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A bus category of a DTM's device type: the bus it needs (required) or offers on its channels (supported).
    /// </summary>
    [Serializable]
    public class BusCategory : IBusCategory
    {
        public BusCategory(string busCategoryName, Guid busCategoryValue, bool required, bool supported)
        {
            this.BusCategoryName = busCategoryName;
            this.BusCategoryValue = busCategoryValue;
            this.Required = required;
            this.Supported = supported;
        }

        public string BusCategoryName { get; }

        public Guid BusCategoryValue { get; }

        public bool Required { get; }

        public bool Supported { get; }
    }
}
