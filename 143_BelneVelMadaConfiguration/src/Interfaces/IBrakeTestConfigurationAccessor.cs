using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.BrakeTest;
using BelneVel.MadaConfiguration.Parameters;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Reads and writes a controller's brake test settings. Reading throws by default when a
    /// simulated axis has its brake test active or when the cycle time is not a valid double, so
    /// pass false to get the configuration without those checks.
    /// </summary>
    public interface IBrakeTestConfigurationAccessor
    {
        /// <summary>
        /// Gets brakeTestConfiguration from the present deviceController
        /// </summary>
        /// <param name="deviceController">The present deviceController</param>
        /// <param name="throwExceptionIfAxisSimulatedAndBrakeTestActive">flag whether exception should be thrown or not</param>
        /// <param name="throwExceptionIfBrakeTestCycleTimeIsInvalidDouble">flag whether exception should be thrown or not</param>
        /// <returns>brakeTestConfiguration from the present deviceController</returns>
        BrakeTestConfiguration GetBrakeTestConfiguration(IDeviceController deviceController, bool throwExceptionIfAxisSimulatedAndBrakeTestActive = true, bool throwExceptionIfBrakeTestCycleTimeIsInvalidDouble = true);

        /// <summary>
        /// checks whether the proxiExport or macGen are written
        /// </summary>
        /// <param name="deviceController">The present deviceController</param>
        /// <returns>checks whether the proxiExport or macGen are written</returns>
        bool IsConfigured(IDeviceController deviceController);

        /// <summary>
        /// Checks if a certain axis is simulated or not
        /// </summary>
        /// <param name="kinematicNode">The axis to be checked</param>
        /// <returns>flag whether the certain axis is simulated or not</returns>
        bool IsAxisSimulated(IKinematicNode kinematicNode);

        /// <summary>
        /// Sets the brakeTestConfiguration in the present deviceController
        /// </summary>
        /// <param name="deviceController">The present deviceController</param>
        /// <param name="brakeTestConfiguration">The new brakeTestConfiguration</param>
        void SetBrakeTestConfiguration(IDeviceController deviceController, BrakeTestConfiguration brakeTestConfiguration);

        /// <summary>
        /// Sets the initialy hard coded brakeTestConfigurationValue in the present deviceController
        /// </summary>
        /// <param name="deviceController">The present deviceController</param>
        /// <param name="activatedAxesBitMask">The bitmask for the activated axes</param>
        /// <param name="brakeTestCycleTime">The cycle time which must not be lower than the minimum cycle time.</param>
        /// <param name="brakeTestEnabled">Is the brake test enabled or not</param>
        void SetInitialBrakeTestConfiguration(IDeviceController deviceController, int activatedAxesBitMask, double brakeTestCycleTime, bool brakeTestEnabled);
    }
}
