using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    ///     Gets a new <see cref="ICouplingsImporter" /> instance.
    /// </summary>
    public interface IAxisCouplingImporterFactory
    {
        #region Methods

        /// <summary>
        ///     Gets a new <see cref="ICouplingsImporter" /> instance.
        /// </summary>
        /// <param name="machine">The machine to configure the new <see cref="ICouplingsImporter" /> with.</param>
        /// <returns>An ICouplingsImporter instance.</returns>        
        ICouplingsImporter GetImporter(IKinematicMachine machine);

        #endregion
    }
}
