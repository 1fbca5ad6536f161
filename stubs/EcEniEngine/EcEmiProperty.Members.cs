// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System;
using System.Globalization;

namespace EcCore
{
    public partial class EcEmiProperty
    {
        /// <summary>The value as text.</summary>
        public string Value { get; set; }

        /// <summary>The default value as text.</summary>
        public string DefaultValue { get; set; }

        /// <summary>The value (or its default) as a number; decimal or 0x hex; 0 when empty.</summary>
        public uint GetAsUint32(EObject which)
        {
            var text = which == EObject.Default && string.IsNullOrEmpty(this.Value) ? this.DefaultValue : this.Value;
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            text = text.Trim();
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? uint.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : uint.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
