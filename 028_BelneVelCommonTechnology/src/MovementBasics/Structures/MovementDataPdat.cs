using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl.Attributes;
using System;
using System.Globalization;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    /// <summary>
    /// Defines a data structure for Movement Data of type PDAT for point to point commands.
    /// </summary>
    /// <seealso cref="BelneVel.Common.Technology.MovementBasics.Structures.MovementData" />
    [KrlType("PDAT")]
    [ValueNamePrefix("Landalia.MovementDataPdat")]
    public class MovementDataPdat : MovementData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MovementDataPdat"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public MovementDataPdat(MovementBase provider) : base(provider)
        {
        }

        /// <summary>
        /// Gets or sets the aproximation status.
        /// </summary>
        /// <value>
        /// The aproximation status.
        /// </value>
        [IsKrlEntry("APO_MODE", "ApoModeKrl")]
        [IsVisibleInParaList(-1)]
        public string ApproximationMode { get; set; }

        /// <summary>
        /// The custom dis ptp value for krl
        /// </summary>

        private const string CDisApoModeKrlValue = "#CDIS";

        /// <summary>
        /// The custom PTP value for the krl.
        /// </summary>

        private const string CPtpApoModeKrlValue = "#CPTP";

        /// <summary>
        /// Gets or sets the aproximation status for krl.
        /// </summary>
        /// <value>
        /// The approximation status for krl.
        /// </value>
        public string ApoModeKrl
        {
            get
            {
                // The configured distance criterion picks the mode. "C_PTP" gives "#CPTP"; any
                // other value, or a missing key (default "C_DIS"), gives "#CDIS".
                string mode = CDisApoModeKrlValue;
                if(provider.Configuration.GetValue<string>("BelneVel.Techhandler.MovementBasics.MovementBase.DistCriterionPTP", "C_DIS") == "C_PTP")
                {
                    mode = CPtpApoModeKrlValue;
                }
                // With blending disabled the result is always "#CDIS", whatever the configuration
                // says.
                if(!provider.IsBlendingEnabled)
                {
                    return CDisApoModeKrlValue;
                }
                return mode;
            }
            set
            {
                // The incoming value is kept in ApproximationMode, but the getter computes the
                // mode and never returns it.
                ApproximationMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the approximation distance.
        /// </summary>
        /// <value>
        /// The approximation distance.
        /// </value>
        [IsKrlEntry("APO_DIST", "ApoDistKrl")]
        [Unit("mm")]
        [Min(0)]
        [Step(1)]
        [Max(1000)]
        [DefaultValue(500)]
        [IsVisibleInParaList(-1)]
        [Label("TechHandler#ApproximationDistance")]
        [ValueNamePrefix("Landalia.MovementDataPdat")]
        public double ApproximationDistance
        {
            get { return approxDist; }
            set
            {
                approxDist = value;
                this.provider?.SetLastApproximationDistance(value);
            }
        }

        /// <summary>
        /// The approximation distance.
        /// </summary>
        private double approxDist;

        /// <summary>
        /// Gets or sets the aproximation distance.
        /// </summary>
        /// <value>
        /// The aproximation distance for krl.
        /// </value>
        public string ApoDistKrl
        {
            get
            {
                // The distance is clamped to the maximum only while blending is disabled. With a
                // maximum of 1000, a stored 1200 is written as 1000 without blending, and as 1200
                // with blending. The stored value itself is never changed.
                double forVar = GetMax(nameof(ApproximationDistance));
                return (!provider.IsBlendingEnabled && ApproximationDistance > forVar ? forVar : ApproximationDistance).ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                ApproximationDistance = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
