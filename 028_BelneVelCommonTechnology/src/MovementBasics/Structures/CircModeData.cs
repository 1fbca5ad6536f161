using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    /// <summary>
    /// Holds the circle-mode block, with one nested orientation-behaviour structure each for the
    /// auxiliary point and the target point. Each nested structure is rendered as its own KRL
    /// sub-structure.
    /// </summary>
    public class CircModeData : GenericStructure
    {
        private readonly MovementBase provider;

        /// <summary>
        /// Initializes a new instance of the <see cref="CircModeData"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public CircModeData(MovementBase provider) : base(provider.Configuration)
        {
            this.provider = provider;
            // Both nested structures are created here so that the KRL converters below never meet
            // a null reference on a fresh instance.
            AuxPtData = new OriBehaviourData(provider);
            TargetPtData = new OriBehaviourData(provider);
        }

        /// <summary>
        /// Gets the name of the variable.
        /// </summary>
        /// <value>
        /// The name of the variable.
        /// </value>
        public override string VariableName { get; }

        /// <summary>
        /// Gets or sets the aux pt.
        /// </summary>
        /// <value>
        /// The aux pt.
        /// </value>
        [IsKrlEntry("AUX_PT", "AuxPtToKrl")]
        public string AuxPt { get; set; }

        /// <summary>
        /// Gets or sets the aux pt data.
        /// </summary>
        /// <value>
        /// The aux pt data.
        /// </value>
        public OriBehaviourData AuxPtData { get; set; }

        /// <summary>
        /// Gets or sets the target pt.
        /// </summary>
        /// <value>
        /// The target pt.
        /// </value>
        [IsKrlEntry("TARGET_PT", "TargetPtToKrl")]
        public string TargetPt { get; set; }

        /// <summary>
        /// Gets or sets the target pt data.
        /// </summary>
        /// <value>
        /// The target pt data.
        /// </value>
        public OriBehaviourData TargetPtData { get; set; }

        /// <summary>
        /// Gets or sets the aux pt to krl.
        /// </summary>
        /// <value>
        /// The aux pt to krl.
        /// </value>
        public string AuxPtToKrl
        {
            // The "AUX_PT" entry is serialized from the nested structure, not from the plain AuxPt
            // string. Reading it overwrites nothing, and writing it re-parses AuxPtData.
            get { return AuxPtData.ToKrl(); }
            set { this.AuxPtData.InitFromString(value); }
        }

        /// <summary>
        /// Gets or sets the target pt to krl.
        /// </summary>
        /// <value>
        /// The target pt to krl.
        /// </value>
        public string TargetPtToKrl
        {
            // Works the same way as AuxPtToKrl, for the "TARGET_PT" entry and TargetPtData.
            get { return TargetPtData.ToKrl(); }
            set { this.TargetPtData.InitFromString(value); }
        }
    }
}
