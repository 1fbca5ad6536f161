namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Contains constant string Id for SafeGridParameters.
    /// </summary>
    public interface ISafetyStopParameter
    {
        /// <summary>
        /// Identifier for the SAFETY_STOP_GROUP_ENABLE parameter
        /// </summary>
        string EnabledId { get; }
        /// <summary>
        /// Number of max. 12 safety stop groups 
        /// </summary>
        uint? StopGroupsCount { get; }
        /// <summary>
        /// Number of axes per the safety stop group
        /// </summary>
        uint? StopAxisPerGroup { get; }

        #region TOP level protected
        /// <summary>
        /// Get-function: Includes short constant strings like "SAFETY_STOP_GROUP_ENABLE" and "SAFETY_STOP_GROUP{0}_AXIS{1}"
        /// </summary>
        /// <param name="axisGroup">1..n</param>
        /// <param name="axisNumber">1..m</param>
        /// <returns>e.g "SAFETY_STOP_GROUP3_AXIS8"</returns>
        string GetAxisGroupAxisNumberId(uint axisGroup, uint axisNumber);
        #endregion
    }
}
