using System.Text.RegularExpressions;


namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Supplies reduced velocity parameter ids: three fixed top-level ids, plus per-axis ids built
    /// from an axis number in 1..6.
    /// </summary>
    public interface IReducedVelocityParameter
    {
        #region TOP level protected

        string AxisVelocityLinearId { get; }
        string AxisVelocityRotationalId { get; }
        string EnabledId { get; }
        /// <summary>
        /// Matched against parameter ids to pick out the reduced velocity entries.
        /// </summary>
        Regex ReducedVelocitiesRegex { get; }
        
        #endregion

        #region Get-Functions

        /// <summary>
        /// Includes short constant strings like "CAX_VELOCITY_ENABLE", "CAX_VELOCITY_LIN", "CAX_VELOCITY_ROT"
        /// for six red.vel. axes. 
        /// </summary>
        /// <param name="axisNumber">1..6</param>
        /// <returns>e.g "RED_VEL_AX_LIN_ENABLED1"..n</returns>
        string GetAxisEnabledId(uint axisNumber);
        /// <summary>
        /// Includes short constant strings like "CAX_VELOCITY_ENABLE", "CAX_VELOCITY_LIN", "CAX_VELOCITY_ROT"
        /// for six red.vel. axes. 
        /// </summary>
        /// <param name="axisNumber">1..6</param>
        /// <returns>e.g "RED_VEL_AX_LIN1"..n</returns>
        string GetAxisLinearId(uint axisNumber);
        /// <summary>
        /// Includes short constant strings like "CAX_VELOCITY_ENABLE", "CAX_VELOCITY_LIN", "CAX_VELOCITY_ROT"
        /// for six red.vel. axes. 
        /// </summary>
        /// <param name="axisNumber">1..6</param>
        /// <returns>e.g "RED_VEL_AX_ROT1"..n </returns>
        string GetAxisRotatoryId(uint axisNumber);

        #endregion

    }
}
