/*
 * Serializable, immutable wrapper around one identification string, which may be null.
 */
using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    [Serializable]
    public class IdentificationValue : IIdentificationValue
    {
        public IdentificationValue(string value)
        {
            this.Value = value;
        }

        public string Value { get; }
    }
}
