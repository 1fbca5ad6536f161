namespace BelneVel.RoboTeam.Interfaces
{
    using System.Collections.Generic;

    using JetBrains.Annotations;

    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;

    /// <summary>
    /// This can be used to set, get or remove measurement data of <see cref="IKinematicMachine"/>s.
    /// Dataset is saved destinct to the object.
    /// All values store ONLY the MDD_TOOL-Value, all other values of the MDD-struct must be
    /// loaded per SRC-File.
    /// </summary>
    public interface IMeasurementDataAccessor
    {
        /// <summary>
        /// Retrieves all found measurement data, including all invalid data and data without KinematicMachine.
        /// </summary>
        /// <returns>A dictionary containing all measurementdata.</returns>
        IDictionary<IKinematicMachine, Frame> GetAllMeasurementData();

        /// <summary>
        /// Retrieves the <see cref="Frame"/> measurementdata for a <see cref="IKinematicMachine"/> object.
        /// </summary>
        /// <param name="machine">The <see cref="IKinematicMachine"/> to retrieve the measurement data.</param>
        /// <returns>Either a <see cref="Frame"/> or null if no data exists.</returns>
        Frame? GetMeasurementData(IKinematicMachine machine);

        /// <summary>
        /// Retrieves the <see cref="Frame"/> measurementdata with the <see cref="IKinematicMachine"/> id.
        /// </summary>
        /// <param name="machineId">The id of the machine to retrieve the measurement data.</param>
        /// <returns>Either a <see cref="Frame"/> or null if no data exists.</returns>
        Frame? GetMeasurementData(string machineId);

        /// <summary>
        /// Removes all invalid measurement data. 
        /// Removes all datasets where the referenced KinematicMachine no longer exists.
        /// </summary>
        void RemoveInvalidMeasurementData();

        /// <summary>
        /// Removes the measurement data for a <see cref="IKinematicMachine"/> object.
        /// </summary>
        /// <param name="machine">The <see cref="IKinematicMachine"/> to remove the measurement data.</param>
        void RemoveMeasurementData(IKinematicMachine machine);

        /// <summary>
        /// Removes the measurement data with the <see cref="IKinematicMachine"/> id.
        /// </summary>
        /// <param name="machineId">The id of the machine to remove the measurement data.</param>
        void RemoveMeasurementData(string machineId);

        /// <summary>
        /// Removes all measurement data.
        /// </summary>
        void RemoveMeasurementData();

        /// <summary>
        /// Sets the <see cref="Frame"/> measurementdata for a <see cref="IKinematicMachine"/> object.
        /// </summary>
        /// <param name="machine">The <see cref="IKinematicMachine"/> to store the <see cref="Frame"/> data.</param>
        /// <param name="frame">The measurementdata.</param>
        void SetMeasurementData(IKinematicMachine machine, Frame frame);

        /// <summary>
        /// Sets the <see cref="Frame"/> measurementdata with the <see cref="IKinematicMachine"/> id.
        /// </summary>
        /// <param name="machineId">The id of machine that is used to store the <see cref="Frame"/> data.</param>
        /// <param name="frame">The measurementdata.</param>
        void SetMeasurementData(string machineId, Frame frame);
    }
}
