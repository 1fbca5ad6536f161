using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using System;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// CompareWithEncoding returns 0 on a match and -1 otherwise, never 1, so it cannot drive
    /// sorting.
    /// </summary>
    public interface ITopologyNameOfStation:IEquatable<ITopologyNameOfStation>
    {
        /// <summary>
        /// gets the name of the device for display in TDMS
        /// </summary>
        string DisplayName { get; }
        /// <summary>
        /// gets the INameValidationResult
        /// </summary>
        ValidationResult ValidationResult { get; }
        /// <summary>
        /// comparison of two NameOfStation using a specific utf8 text encoder  
        /// </summary>
        /// <param name="stationNameToCompare"></param>
        /// <returns>if comparison should be true, returns 0, else -1</returns>
        int CompareWithEncoding(ITopologyNameOfStation stationNameToCompare);
    }
}
