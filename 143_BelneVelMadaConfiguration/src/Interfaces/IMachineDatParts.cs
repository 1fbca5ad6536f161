namespace BelneVel.MadaConfiguration.Interfaces
{
    using Atoms.KinematicMachine;

    /// <summary>
    /// Defines some generic parameters for the Machine.dat file
    /// </summary>
    public interface IMachineDatParts : IDatModel
    {
        /// <summary>
        /// Gets the axis parameters from the kinematic node
        /// </summary>
        /// <param name="kinematicNode">The kinematic node</param>
        /// <returns>Returns the axis parameters</returns>
        IMachineDatAxisParameters GetParametersForAxis(IKinematicNode kinematicNode);

        /// <summary>
        /// Gets the axis parameters from the axis index.
        /// </summary>
        /// <param name="index">The axis index</param>
        /// <returns>Returns the axis parameters</returns>
        IMachineDatAxisParameters GetParametersForAxis(int index);

        /// <summary>
        /// Gets the parameters for the kinematic machine
        /// </summary>
        /// <param name="kinematicMachine">The kinematic machine</param>
        /// <returns>Returns the parameters</returns>
        IMachineDatExtKinParameters GetParametersForMachine(IKinematicMachine kinematicMachine);

        /// <summary>
        /// Gets the parameters for the indexed kinematic machine
        /// </summary>
        /// <param name="kinematicMachineIndex">The index of the kinematic machine</param>
        /// <returns>Returns the parameters</returns>
        IMachineDatExtKinParameters GetParametersForMachine(int kinematicMachineIndex);
    }
}
