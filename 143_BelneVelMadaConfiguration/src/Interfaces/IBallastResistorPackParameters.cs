using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    ///     The IBallastResistorPackParameters interface reads the technical drive components parameter definitions.
    /// </summary>
    public interface IBallastResistorPackParameters : IParameters
    {
        #region Properties

        /// <summary>
        /// The power of the resistor pack. It matches the integer ballastResistorPackPower used in
        /// the database lookups.
        /// </summary>
        IProperty<int> Power { get; }

        #endregion
    }
}
