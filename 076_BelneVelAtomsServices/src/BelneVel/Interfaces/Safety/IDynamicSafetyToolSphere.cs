namespace BelneVel.Interfaces.Safety
{
    /// <summary>
    /// One sphere of a dynamic tool. It has a number in the shared pool and a separate local number
    /// within its tool.
    /// </summary>
    public interface IDynamicSafetyToolSphere : ISafetyToolSphere
    {
        #region Properties

        /// <summary>
        /// The sphere center, given as three coordinates.
        /// </summary>
        ISphereDoubleValueData CenterX { get; }
        ISphereDoubleValueData CenterY { get; }
        ISphereDoubleValueData CenterZ { get; }

        /// <summary>
        /// Gets or sets the local sphere number
        /// </summary>
        /// <returns>The local number of a sphere.</returns>
        uint LocalSphereNumber { get; set; }

        /// <summary>
        /// Whether this sphere is monitored.
        /// </summary>
        ISphereEnumValueData MonitoringEnabled { get; }

        /// <summary>
        /// Gets or sets the pool number.
        /// </summary>
        /// <returns>The pool number of a sphere.</returns>
        uint PoolNumber { get; set; }

        /// <summary>
        /// Radius of the sphere.
        /// </summary>
        ISphereDoubleValueData Radius { get; }

        /// <summary>
        /// Gets or sets the tool number.
        /// </summary>
        /// <returns>The local number of a tool.</returns>
        uint ToolNumber { get; set; }

        #endregion Properties
    }
}
