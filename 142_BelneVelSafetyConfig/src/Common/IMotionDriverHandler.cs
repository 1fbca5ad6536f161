namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// Controls the brake tests of the motion driver.
    /// </summary>
    public interface IMotionDriverHandler
    {
        /// <summary>
        /// Enable and disable switch the tests; IsBrakeTestForced only queries.
        /// </summary>
        void DisableBrakeTests();

        void EnableBrakeTests();

        bool IsBrakeTestForced();
    }
}
