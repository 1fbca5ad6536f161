using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    /// <summary>
    /// Container struct with all circle parameters for circular fining
    /// </summary>
    public struct CircleParameters
    {
        /// <summary>
        /// Gets or sets the angle 12.
        /// </summary>
        public double Angle12 { get; set; }

        /// <summary>
        /// Gets or sets the angle 23.
        /// </summary>
        public double Angle23 { get; set; }

        /// <summary>
        /// Gets or sets the arc length 12.
        /// </summary>
        public double ArcLength12 { get; set; }

        /// <summary>
        /// Gets or sets the arc length 23.
        /// </summary>
        public double ArcLength23 { get; set; }

        /// <summary>
        /// Gets or sets the center.
        /// </summary>
        public Vector3 Center { get; set; }

        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// Gets or sets the tangent1.
        /// </summary>
        public Vector3 Tangent1 { get; set; }

        /// <summary>
        /// Gets or sets the tangent2.
        /// </summary>
        public Vector3 Tangent2 { get; set; }

        /// <summary>
        /// Gets or sets the tangent3.
        /// </summary>
        public Vector3 Tangent3 { get; set; }
    }
}
