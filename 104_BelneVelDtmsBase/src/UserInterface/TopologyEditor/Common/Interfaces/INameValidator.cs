using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// This interface is for a validator of a DTM class.
    /// </summary>
    public interface INameValidator
    {
        /// <summary>
        /// Validates the given data and returns a resulting <see cref="ValidationResult" />.
        /// </summary>
        ValidationResult ValidateStationName(string stationName);
    }
}
