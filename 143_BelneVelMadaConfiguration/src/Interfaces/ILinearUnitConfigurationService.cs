namespace BelneVel.MadaConfiguration.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines the linear unit configuration service
    /// </summary>
    public interface ILinearUnitConfigurationService
    {
        /// <summary>
        /// Gets a value indicating whether a robot is connected
        /// </summary>
        bool HasRobot { get; }

        /// <summary>
        /// Gets a value indicating whether the carriage rotation is supported.
        /// </summary>
        bool SupportsCarriageRotation { get; }

        /// <summary>
        /// Creates the configuration.
        /// </summary>
        /// <returns>Returns the configuration</returns>
        IExternalKinematicMachineParameters CreateConfiguration();

        /// <summary>
        /// Gets all pedestals.
        /// </summary>
        /// <returns>Returns the pedestals</returns>
        IEnumerable<IPedestal> GetAllPedestals();

        /// <summary>
        /// Gets the weight of the carriage
        /// </summary>
        /// <returns>Returns the weight of the carriage</returns>
        float GetCarriageWeight();

        /// <summary>
        /// Gets the current configuration
        /// </summary>
        /// <returns>Returns to current configuration</returns>
        IExternalKinematicMachineParameters GetCurrentConfiguration();

        /// <summary>
        /// Gets the available pedestal
        /// </summary>
        /// <returns>Returns the pedestal</returns>
        IEnumerable<IPedestal> GetPedestals();

        /// <summary>
        /// Gets the weigth of the tender carriage.
        /// </summary>
        /// <returns>Returns the weigth of the tender carriage</returns>
        float GetTenderCarriageWeight();

        /// <summary>
        /// Gets total additional load mass.
        /// </summary>
        /// <returns>Returns the total additional load mass</returns>
        double GetTotalAdditionalLoadMass();

        /// <summary>
        /// Gets total geometry mass.
        /// </summary>
        /// <returns>Returns the total geometry mass</returns>
        double GetTotalGeometryMass();

        /// <summary>
        /// Gets the weight of the connected robot.
        /// </summary>
        /// <returns>Returns the weight of the connected robot</returns>
        float GetWeightOfConnectedRobot();

        /// <summary>
        /// Indicates whether configuration proposals are available
        /// </summary>
        /// <returns>Returns true if configuration proposals are available</returns>
        bool HasConfigurationProposals();

        /// <summary>
        /// Determines whether the device controller determined the weight automatically
        /// </summary>
        /// <returns>Returns true if the device controller determined the weight automatically</returns>
        bool IsDeviceControllerWithAutomaticBaseFrameWeightCalculation();
    }
}
