using System;

using BelneVel.Interfaces.Safety;

namespace EvviRo.Safety
{
    /// <summary>
    /// Interface of an safety tool with dynamic spheres.
    /// </summary>
    public interface IDynamicSafetyTool : ISafetyTool
    {
        /// <summary>
        /// The event should be raised if the list of spheres changes.
        /// </summary>
        event EventHandler SpheresChanged; 

        /// <summary>
        /// returns the amount of remaining spheres
        /// </summary>
        int RemainingSpheres { get; }

        /// <summary>
        /// returns the size of the spheres
        /// </summary>
        int SpheresSize { get; }

        /// <summary>
        /// adds a sphere
        /// </summary>
        /// <returns>created sphere</returns>
        IDynamicSafetyToolSphere AddSphere();

        /// <summary>
        /// removes a sphere
        /// </summary>
        /// <param name="sphere"></param>
        void RemoveSphere(IDynamicSafetyToolSphere sphere);

        /// <summary>
        /// resets the safety tool spheres to default
        /// </summary>
        void ResetToDefaults();
    }



}
