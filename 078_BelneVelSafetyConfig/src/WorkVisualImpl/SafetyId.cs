namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// Describes a communication interface for a safe communication
    /// </summary>
    public class SafetyId
    {
        /// <summary>
        /// Gets or sets the value of the id converted into the decimal system
        /// </summary>
        public uint DecimalValue { get; set;  }

        /// <summary>
        /// Gets the value of the content which is shown in the combobox from the viewmodel 
        /// </summary>
        public string DisplayValue
        {
            // The combo box binds to this property, so the displayed text always matches ToString.
            get { return this.ToString(); }
        }

        /// <summary>
        /// Gets or sets the value of the id
        /// </summary>
        public string HexValue { get; set;  }

        /// <summary>
        /// Override of the default ToString function to return a formatted value for the content which is shown in the 
        /// combobox from the viewmodel 
        /// </summary>
        /// <returns>formatted string with the hex value and the decimal value of the safety id</returns>
        public override string ToString()
        {
            // Shows both notations side by side, for example "0x1A (26)". Both values are set
            // independently, and nothing here keeps them consistent.
            return string.Format("{0} ({1})", this.HexValue, this.DecimalValue);
        }
    }
}
