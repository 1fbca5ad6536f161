namespace BelneVel.MadaConfiguration.DataAccess.Implementation
{
    /// <summary>
    ///     Tokens to exchange for properties in MaDa Format text
    ///     E.g. a Description is <A_3_Group_001_Position_Modulo_Low> and with the token AxisName exchange to<A_3>
    /// </summary>
    public enum MadaToken
    {
        /// <summary>
        /// The tokens that stand in for axis data inside MaDa description text.
        /// </summary>
        AxisName,
        AxisIdentifier,
        GlobalAxisIndex,
        ExternAxisIndex,
        RobotAxisIndex
    }
}
