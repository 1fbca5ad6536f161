using System;

namespace BelneVel.Interfaces.Safety
{
    /// <summary>
    /// Safety tool whose spheres can be added and removed. The number of spheres is limited by
    /// RemainingSpheres.
    /// </summary>
    public interface IDynamicSafetyTool : ISafetyTool
    {
        #region Events

        /// <summary>
        /// Raised after a sphere is added or removed.
        /// </summary>
        event EventHandler SpheresChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the amount of spheres that can still be added
        /// </summary>
        int RemainingSpheres { get; }

        /// <summary>
        /// Gets the amount of spheres defined.
        /// </summary>
        /// <returns>The amount of defined spheres.</returns>
        int SpheresSize { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds a sphere. Check RemainingSpheres first, since the pool is limited.
        /// </summary>
        IDynamicSafetyToolSphere AddSphere();

        /// <summary>
        /// Removes a sphere.
        /// </summary>
        /// <param name="spherePoolNumber">The pool sphere number to delete.</param>
        void RemoveSphere(uint spherePoolNumber);

        /// <summary>
        /// Resets a single tool.
        /// </summary>
        void ResetToDefaults();

        #endregion Methods
    }
}
