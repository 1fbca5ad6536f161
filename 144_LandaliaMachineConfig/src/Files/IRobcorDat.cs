using Landalia.MachineConfig.Files.Robcor;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// Read access to a Robcor .dat file. DynDat and EkoData may be absent, so check ContainsDynDat
    /// or ContainsEkoData before reading. The getters return null or a nullable value where an
    /// entry is not defined.
    /// </summary>
    public interface IRobcorDat : IDatFile
    {
        /// <summary>
        /// Determines if this file contains DynDat
        /// </summary>
        /// <returns><c>true</c>, if it contains DynDat, <c>false</c> otherwise.</returns>
        bool ContainsDynDat();

        /// <summary>
        /// Determines if this file contains EkoData
        /// </summary>
        /// <returns><c>true</c>, if it contains EkoData, <c>false</c> otherwise.</returns>
        bool ContainsEkoData();

        /// <summary>
        /// Gets the define DynDat value specified by the index
        /// </summary>
        /// <returns>The defined DynDat value or <c>null</c></returns>
        double? GetDynDatValue(int index);

        /// <summary>
        /// Gets the EkoData parameters defined for the given axis
        /// </summary>
        /// <returns>The ekoAxis data.</returns>
        /// <param name="axisNumber">Axis number</param>
        EkoAxis GetEko(int axisNumber);

        /// <summary>
        /// Gets the define EkoData filter value
        /// </summary>
        /// <returns>The EkoData filter value or <c>null</c></returns>
        double? GetEkoFilter();

        /// <summary>
        /// Determines if the dynamic model is active
        /// </summary>
        /// <returns><c>true</c>, if it is active, <c>false</c> otherwise.</returns>
        bool IsDynamicModelActive();
    }
}
