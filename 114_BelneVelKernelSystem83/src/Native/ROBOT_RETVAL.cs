/// <summary>
/// Results of the 8.3 kernel's robot functions (the values of ROBOT_RETURN_TYPE, which the robot
/// casts them to).
/// </summary>
public enum ROBOT_RETVAL
{
    RET_OK = 0,
    RET_NOK = -1,
    RET_MADAS_INVALID = -2,
    RET_DYMODEL_NOT_CONFIGURED = -3,
    RET_TRAFO_NOT_CONFIGURED = -4,
    RET_INPUT_INVALID = -5,

    /// <summary>
    /// The trafo's table buffer is exhausted.
    /// </summary>
    RRLOC_TBUFF_EXHAUST = -6,

    /// <summary>
    /// The trafo's check sum is wrong.
    /// </summary>
    RRLOC_CHECK_SUM = -7
}
