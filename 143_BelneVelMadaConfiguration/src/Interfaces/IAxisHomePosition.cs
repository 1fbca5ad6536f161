using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// The home position of an axis, with a tolerance around it.
    /// </summary>
    public interface IAxisHomePosition : IParameters
    {
        #region Properties
        
        /// <summary>
        /// Gets home position of the axis
        /// </summary>
        IProperty<double> Position { get; }

        /// <summary>
        /// Gets the tolerance of the home position
        /// </summary>
        IProperty<double> Tolerance { get; }
        #endregion
    }
}
