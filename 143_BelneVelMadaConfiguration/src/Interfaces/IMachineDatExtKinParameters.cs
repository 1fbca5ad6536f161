namespace BelneVel.MadaConfiguration.Interfaces
{
    using KrcTypes;
    using Model;

    /// <summary>
    /// Defines the external kinematic parameters
    /// </summary>
    public interface IMachineDatExtKinParameters
    {
        /// <summary>
        /// Gets or sets the first external axis.
        /// </summary>
        ExternalAxis Axis1 { get; set; }

        /// <summary>
        /// Gets or sets the second external axis
        /// </summary>
        ExternalAxis Axis2 { get; set; }

        /// <summary>
        /// Gets or sets the third external axis
        /// </summary>
        ExternalAxis Axis3 { get; set; }

        /// <summary>
        /// Gets or sets the external axes brake delay
        /// </summary>
        int ExternalAxesBrakeDelay { get; set; }

        /// <summary>
        /// Gets or sets the external kinematics type
        /// </summary>
        ExKinType ExternalKinematicsType { get; set; }

        /// <summary>
        /// Gets or sets the name of the kinematic machine
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the transformation description
        /// </summary>
        TrafoDescription Transformation { get; set; }
    }
}
