/*
 * Supplies machine data parameter ids. It builds per-axis ids from an axis number, maps ids to
 * resource identifiers, and classifies ids or parses numbers out of them.
 */
namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Parameter ids of the machine data.
    /// </summary>
    public interface IMadaParameter
    {
        string TrafoDefA4FixId { get; }

        string TrafoDefA5LinkId { get; }

        string TrafoETAx1Id { get; }

        string TrafoETAx2Id { get; }

        string TrafoETAx3Id { get; }

        string TrafoExAxNumId { get; }

        string TrafoExKinId { get; }

        /// <summary>
        /// Each of these four maps a parameter id to the resource identifier of its category: axis,
        /// coupling, default machine data or DH parameter.
        /// </summary>
        string GetAxisResourceIdentifier(string id);

        string GetCouplingResourceIdentifier(string id);

        string GetDefaultMadaResourceIdentifier(string id);

        string GetDhParameterResourceIdentifier(string id);

        string GetMadaAxisCouplingParamId(uint axisNumber);

        string GetMadaAxisDriveIdParamId(uint axisNumber);

        string GetMadaAxisDriveInfoParamId(uint axisNumber);

        string GetMadaAxisIndexParamId(uint axisNumber);

        string GetMadaAxisSensorInfoParamId(uint axisNumber);

        string GetMadaAxisTypeParamId(uint axisNumber);

        /// <summary>
        /// These parse numbers back out of an id. GetNumbersFromCouplingId returns two numbers
        /// through out parameters.
        /// </summary>
        int GetNumberFromAxisMachineDataId(string id);

        int GetNumberFromDhParameterId(string id);

        void GetNumbersFromCouplingId(string id, out int number1, out int number2);

        /// <summary>
        /// Each Is... predicate tests whether an id string belongs to one kind of machine data, so
        /// callers can check before parsing.
        /// </summary>
        bool IsAxisData(string id);

        bool IsAxisDriveData(string id);

        bool IsAxisDriveOrSensorChannel(string id);

        bool IsAxisDriveOrSensorGuid(string id);

        bool IsAxisRatMot(string id);

        bool IsAxisSensorData(string id);

        bool IsAxisVel(string id);

        bool IsCoupling(string id);

        bool IsDhParameter(string id);
    }
}
