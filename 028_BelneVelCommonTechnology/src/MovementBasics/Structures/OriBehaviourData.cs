using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    /// <summary>
    /// Defines the data structure for OriBehaviourData.
    /// </summary>
    /// <seealso cref="BelneVel.Common.Technology.Krl.GenericStructure" />
    public class OriBehaviourData : GenericStructure
    {
        /// <summary>
        /// The provider
        /// </summary>
        private readonly MovementBase provider;

        /// <summary>
        /// Initializes a new instance of the <see cref="OriBehaviourData"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public OriBehaviourData(MovementBase provider) : base(provider.Configuration)
        {
            // Stored for use alongside the base configuration, but no member shown here reads it.
            this.provider = provider;
        }

        /// <summary>
        /// Gets the name of the variable.
        /// </summary>
        /// <value>
        /// The name of the variable.
        /// </value>
        public override string VariableName { get; }

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        /// <value>
        /// The orientation.
        /// </value>
        [IsKrlEntry("ORI", "ConvertOriToEnum")]
        public string Ori { get; set; }

        /// <summary>
        /// Gets or sets the e1.
        /// </summary>
        /// <value>
        /// The e1.
        /// </value>
        [IsKrlEntry("E1", "ConvertE1ToEnum")]
        public string E1 { get; set; }

        /// <summary>
        /// Gets or sets the e2.
        /// </summary>
        /// <value>
        /// The e2.
        /// </value>
        [IsKrlEntry("E2", "ConvertE2ToEnum")]
        public string E2 { get; set; }

        /// <summary>
        /// Gets or sets the e3.
        /// </summary>
        /// <value>
        /// The e3.
        /// </value>
        [IsKrlEntry("E3", "ConvertE3ToEnum")]
        public string E3 { get; set; }

        /// <summary>
        /// Gets or sets the e4.
        /// </summary>
        /// <value>
        /// The e4.
        /// </value>
        [IsKrlEntry("E4", "ConvertE4ToEnum")]
        public string E4 { get; set; }

        /// <summary>
        /// Gets or sets the e5.
        /// </summary>
        /// <value>
        /// The e5.
        /// </value>
        [IsKrlEntry("E5", "ConvertE5ToEnum")]
        public string E5 { get; set; }

        /// <summary>
        /// Gets or sets the e6.
        /// </summary>
        /// <value>
        /// The e6.
        /// </value>
        [IsKrlEntry("E6", "ConvertE6ToEnum")]
        public string E6 { get; set; }

        /// <summary>
        /// Gets or sets the convert orientation to enum.
        /// </summary>
        /// <value>
        /// The convert orientation to enum.
        /// </value>
        public string ConvertOriToEnum
        {
            // The IsKrlEntry attribute on Ori names this property as its converter, so the KRL
            // "ORI" field is read and written through here. It passes the value through unchanged,
            // so KRL text and Ori stay identical.
            get { return Ori; }
            set { this.Ori = value; }
        }

        /// <summary>
        /// Gets or sets the convert e1 to enum.
        /// </summary>
        /// <value>
        /// The convert e1 to enum.
        /// </value>
        public string ConvertE1ToEnum
        {
            // Converter named by the "E1" KRL entry; it passes values through so the stored string
            // is written to KRL as it is.
            get { return E1; }
            set { this.E1 = value; }
        }

        /// <summary>
        /// Gets or sets the convert e2 to enum.
        /// </summary>
        /// <value>
        /// The convert e2 to enum.
        /// </value>
        public string ConvertE2ToEnum
        {
            // Converter named by the "E2" KRL entry; it passes the value through unchanged.
            get { return E2; }
            set { this.E2 = value; }
        }

        /// <summary>
        /// Gets or sets the convert e3 to enum.
        /// </summary>
        /// <value>
        /// The convert e3 to enum.
        /// </value>
        public string ConvertE3ToEnum
        {
            // Converter named by the "E3" KRL entry; it passes the value through unchanged.
            get { return E3; }
            set { this.E3 = value; }
        }

        /// <summary>
        /// Gets or sets the convert e4 to enum.
        /// </summary>
        /// <value>
        /// The convert e4 to enum.
        /// </value>
        public string ConvertE4ToEnum
        {
            // Converter named by the "E4" KRL entry; it passes the value through unchanged.
            get { return E4; }
            set { this.E4 = value; }
        }

        /// <summary>
        /// Gets or sets the convert e5 to enum.
        /// </summary>
        /// <value>
        /// The convert e5 to enum.
        /// </value>
        public string ConvertE5ToEnum
        {
            // Converter named by the "E5" KRL entry; it passes the value through unchanged.
            get { return E5; }
            set { this.E5 = value; }
        }

        /// <summary>
        /// Gets or sets the convert e6 to enum.
        /// </summary>
        /// <value>
        /// The convert e6 to enum.
        /// </value>
        public string ConvertE6ToEnum
        {
            // Converter named by the "E6" KRL entry; it passes the value through unchanged.
            // Renaming any of these converters breaks the string reference in its attribute
            // without a compile error.
            get { return E6; }
            set { this.E6 = value; }
        }
    }
}
