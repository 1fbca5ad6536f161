using BelneVel.MadaConfiguration.Parameters.LinearUnit;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Parameter to configure externals kinematic machine
    /// </summary>
    public interface IExternalKinematicMachineParameters : IParameters
    {
        /// <summary>
        /// Gets the linear unit pedestal.
        /// </summary>
        IProperty<PedestalStruct> Pedestal { get; }

        /// <summary>
        /// Gets the linear unit robot.
        /// </summary>
        IProperty<Parameters.RobotStruct> Robot { get; }

        /// <summary>
        /// Gets the Tender carriages
        /// </summary>
        TenderCarriageList Tenders { get; }
    }
}
