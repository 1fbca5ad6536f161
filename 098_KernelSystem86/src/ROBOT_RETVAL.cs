/// <summary>
/// Results of the 8.6 kernel's robot functions.
/// </summary>
public enum ROBOT_RETVAL
{
    ROBOT_RETVAL_SUCCESS = 0,
    ROBOT_RETVAL_ERROR = -1,
    ROBOT_RETVAL_NO_MADA = -2,
    ROBOT_RETVAL_NO_DYN_CONFIG = -3,
    ROBOT_RETVAL_NO_TRAFO_CONFIG = -4,
    ROBOT_RETVAL_INPUT_NOT_VALID = -5,

    /// <summary>
    /// The kernel failed.
    /// </summary>
    eVL_ERROR = -6,

    /// <summary>
    /// The kernel is not connected.
    /// </summary>
    eVL_ERROR_DISCONNECTED = -7
}
