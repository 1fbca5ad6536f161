using System.Text.RegularExpressions;


namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Contains constantstring id for SafeGridParameters or parameter label and mapping functions
    /// getFunctions (with id params) for 16 monitoring spaces.
    /// </summary>
    public interface IRangeMonitoringParameter
    {

        /// <summary>
        /// ActivationByInputValue = 2 (as uint)
        /// </summary>
        uint ActivationByInputValue { get; }
        /// <summary>
        /// ActivationAlwaysActiveValue = 1 (as uint)
        /// </summary>
        uint ActivationAlwaysActiveValue { get; }
        /// <summary>
        /// DisabledValue = 0 (as uint)
        /// </summary>
        uint DisabledValue { get; }
        /// <summary>
        /// MonitoringSpaceNameId = "MON_SPACE_NAME"
        /// </summary>
        string MonitoringSpaceNameId { get; }
        /// <summary>
        /// NameLabel = "Name"
        /// </summary>
        string NameLabel { get; }
        /// <summary>
        /// DisabledSpaceValue = 999 (as uint)
        /// </summary>
        uint DisabledSpaceValue { get; }
        /// <summary>
        /// VMaxValidIfSpaceNotViolated = 250 (as uint)
        /// </summary>
        uint VMaxValidIfSpaceNotViolated { get; }
        /// <summary>
        /// VMaxValidIfSpaceViolated = 250 (as uint)
        /// </summary>
        uint VMaxValidIfSpaceViolated { get; }
        /// <summary>
        /// DisabledMaximumVelocity = 8 (as uint)
        /// </summary>
        uint DisabledMaximumVelocity { get; }
        /// <summary>
        /// WorkspaceMonitoringSpacesCountMax = 16 (as uint)
        /// </summary>
        uint WorkspaceMonitoringSpacesCountMax { get; }

        /// <summary>
        /// Returned as a ready Regex instead of a pattern string, so callers can match parameter
        /// ids without building the expression themselves. A .NET Regex does not change state while
        /// matching, so one instance can be shared across threads and reused for every id.
        /// </summary>
        Regex RangeMonitoringsRegex { get; }
        /// <summary>
        /// Kept apart from RangeMonitoringsRegex, so the two sets of ids can be matched
        /// independently. Changing one pattern leaves matches against the other unchanged.
        /// </summary>
        Regex RangeMonitoringFrameOrRangeRegex { get; }

        #region Get-Functions

        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_NAME1"..n</returns>        
        string GetActivationId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_VEL1"..n</returns>
        string GetCartVelId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_CHECK_CPVIP1"..n</returns>
        string GetCheckCartesianSpeedInProtectedAreaId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_MOV1"..n</returns>
        string GetIsMovingSpaceId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>id of the protected space flag of the given monitoring space</returns>
        string GetIsProtectedSpaceId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_MONITOR1"..n</returns>
        string GetMonitoringStopId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_NAME1"..n</returns>
        string GetNameId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_REF_PNT.A1"..n</returns>
        string GetOriginAId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_REF_PNT.B1"..n</returns>
        string GetOriginBId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_REF_PNT.C1"..n</returns>
        string GetOriginCId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_REF_PNT.X1"..n</returns>
        string GetOriginXId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_REF_PNT.Y1"..n</returns>
        string GetOriginYId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_REF_PNT.Z1"..n</returns>
        string GetOriginZId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_TYPE1"..n</returns>
        string GetRangeTypeId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_RANGE_X_MAX1"..n</returns>
        string GetRangeXMaxId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_RANGE_X_MIN1"..n</returns>
        string GetRangeXMinId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_RANGE_Y_MAX1"..n</returns>
        string GetRangeYMaxId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_RANGE_Y_MIN1"..n</returns>
        string GetRangeYMinId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_RANGE_Z_MAX1"..n</returns>
        string GetRangeZMaxId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_RANGE_Z_MIN1"..n</returns>
        string GetRangeZMinId(uint spaceNumber);
        /// <summary>
        /// Includes short constant strings like "MON_SPACE_SW", "MON_SPACE_CPV_ACT", "MON_SPACE_REF_PNT.A"
        /// "MON_SPACE_MOV", "MON_SPACE_PROT", "MON_SPACE_TYPE" etc. for 16 monitoring spaces.
        /// </summary>
        /// <param name="spaceNumber">1..16</param>
        /// <returns>e.g "MON_SPACE_ROBOT_STOPS1"..n</returns>
        string GetRobotStopsId(uint spaceNumber);

        #endregion

        #region enumlabel functions

        /// <summary>
        /// Map value and returns labels.
        /// </summary>
        /// <param name="value">string value e.g. "DIV_ACTIVATION_NO_MONITORING"</param>
        /// <returns>e.g Disabled, Always Active or Per Monitoring Input</returns>
        string GetActivationEnumLabel(string value);
        /// <summary>
        /// Map value and returns labels.
        /// </summary>
        /// <param name="value">string value e.g. "DIV_CHECK_CPVIP_OFF"</param>
        /// <returns>e.g "Off" or "Monitored"</returns>
        string GetCheckCartesianSpeedInProtectedAreaEnumLabel(string value);
        /// <summary>
        /// Map value and returns labels.
        /// </summary>
        /// <param name="value">string value e.g. "DIV_IS_MOVING_SPACE_TRUE"</param>
        /// <returns>e.g "True"</returns>
        string GetIsMovingSpaceEnumLabel(string value);
        /// <summary>
        /// Map value and returns labels.
        /// </summary>
        /// <param name="value">string value e.g. "DIV_MON_SPACE_PROT_IS_PROTECTED_SPACE_TRUE"</param>
        /// <returns>e.g "True"</returns>
        string GetIsProtectedSpaceEnumLabel(string value);
        /// <summary>
        /// Map value and returns labels.
        /// </summary>
        /// <param name="value">string value e.g. "DIV_MONITORING_STOP_FALSE:False"</param>
        /// <returns>e.g "False"</returns>
        string GetMonitoringStopEnumLabel(string value);
        /// <summary>
        /// Map value and returns labels.
        /// </summary>
        /// <param name="value">string value e.g. "DIV_MON_SPACE_TYPE_TWODIMENSIONAL"</param>
        /// <returns>e.g "TWODIMENSIONAL" or "CUBOID"</returns>
        string GetRangeTypeEnumLabel(string value);
        /// <summary>
        /// Map value and returns labels.
        /// </summary>
        /// <param name="value">"string value e.g. "DIV_MONITORING_STOP_TRUE:True"</param>
        /// <returns>e.g "True"</returns>
        string GetRobotStopsEnumLabel(string value);

        #endregion
    }
}
