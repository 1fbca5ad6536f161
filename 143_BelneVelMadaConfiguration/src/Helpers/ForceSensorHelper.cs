using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.Helpers
{
	using BelneVel.Atoms;

	/// <summary>
    /// Reads force sensor values from properties.
    /// </summary>
    public static class ForceSensorHelper
    {
        #region Public Methods and Operators

        /// <summary>
        /// Indicates whether the specified kinematic node is forceControlled.
        /// </summary>
        /// <param name="node">
        /// Are the <see cref="IKinematicNode"/> monitored
        /// </param>
        /// <returns>
        /// Returns <see langword="true"/> if the <paramref name="node"/> is forceControlled. 
        /// </returns>
        public static bool IsForceControlled(IKinematicNode node)
        {
            // A node that is null or has no properties root is reported as not force controlled.
            if (node == null || node.PropertiesRoot == null)
            {
                return false;
            }

            // A missing property counts as not force controlled.
            return node.PropertiesRoot.ContainsProperty(@"Mada/ForceControlled") && node.PropertiesRoot.GetValue<bool>(@"Mada/ForceControlled");
        }

        /// <summary>
        /// Gets the name of the sensor, that is used for the index of the node.
        /// </summary>
        /// <param name="node">
        /// Ther the <see cref="IKinematicNode"/> .
        /// </param>
        /// <returns>
        /// The name of the sensor <see cref="string"/> or <see langword="null"/>.
        /// </returns> 
        public static string GetPreferredForceSensor(IKinematicNode node)
        {
            // Returns null for a null node. Null is passed as the fallback for a missing property.
            return node?.PropertiesRoot.GetValue<string>(@"Mada/ForceSensor", null);
        }
        #endregion
    }
}
