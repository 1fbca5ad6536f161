namespace BelneVel.Contracts.Monitoring
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the data point description.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    [KnownType(typeof(EnumDataPointDescription))]
    [KnownType(typeof(BitFieldDataPointDescription))]
    public class DataPointDescription
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the maximum error limit.
        /// </summary>
        [DataMember]
        public double MaximumErrorLimit { get; set; }

        /// <summary>
        /// Gets or sets the maximum warning limit.
        /// </summary>
        [DataMember]
        public double MaximumWarningLimit { get; set; }

        /// <summary>
        /// Gets or sets the minimum error limit.
        /// </summary>
        [DataMember]
        public double MinimumErrorLimit { get; set; }

        /// <summary>
        /// Gets or sets the minimum warning limit.
        /// </summary>
        [DataMember]
        public double MinimumWarningLimit { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        [DataMember]
        public PhysicalQuantity Quantity { get; set; }

        /// <summary>
        /// Gets or sets the scale factor.
        /// </summary>
        [DataMember]
        public double ScaleFactor { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        [DataMember]
        public ValueType Type { get; set; }
    }

    /// <summary>
    /// Represents an enum based data point description.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class EnumDataPointDescription : DataPointDescription
    {
        /// <summary>
        /// Gets or sets a dictionary with value to string mapping.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.Dictionary<int, string> ValueStrings { get; set; }

        /// <summary>
        /// Gets an enum value string for the given value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The respective value string. If none is mapped, the string equal to the numeric value is returned.</returns>
        public string GetValueString(int value)
        {
            // The fallback is the decimal value in the current culture. With ValueStrings {1:
            // "On"}, 1 gives "On" and 5 gives "5". A null dictionary always gives the number.
            var returnValue = value.ToString();

            if (this.ValueStrings != null && this.ValueStrings.ContainsKey(value))
            {
                returnValue = this.ValueStrings[value];
            }

            return returnValue;
        }
    }

    /// <summary>
    /// Represents a bit field based data point description.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class BitFieldDataPointDescription : DataPointDescription
    {
        /// <summary>
        /// Gets or sets a dictionary with bit to value mapping.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.Dictionary<int, string> BitIndexStrings { get; set; }

        /// <summary>
        /// Gets the names of the bits set in the given value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The names of the set bits separated by " | ". A bit without a mapped name is shown as "Bit" followed by its index.</returns>
        public string GetBitIndexName(int value)
        {
            // A value of 0 has no set bits and returns an empty string.
            var returnValue = string.Empty;

            // A single int yields 32 bits, with index 0 the least significant. A negative value
            // sets bit 31.
            var bits = new System.Collections.BitArray(new[] { value });

            // Suppresses the separator only before the first name.
            var first = true;

            for (var i = 0; i < bits.Count; i++)
            {
                if (bits[i])
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        returnValue += " | ";
                    }
                    
                    // Mapped and unmapped bits may be mixed, and names appear in ascending bit
                    // order. For example, value 5 with BitIndexStrings {0: "Ready"} gives "Ready |
                    // Bit2".
                    if (this.BitIndexStrings != null && this.BitIndexStrings.ContainsKey(i))
                    {
                        var stringValue = this.BitIndexStrings[i];
                        returnValue += stringValue;
                    }
                    else
                    {
                        // The index here ranges from 0 to 31.
                        returnValue += string.Format("Bit{0}", i);
                    }
                }
            }

            return returnValue;
        }
    }
}
