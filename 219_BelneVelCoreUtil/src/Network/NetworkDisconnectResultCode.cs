namespace BelneVel.CoreUtil.Network
{
    /// <summary>
    /// Outcome of disconnecting a network share; values other than Success are Win32 error codes.
    /// </summary>
    public enum NetworkDisconnectResultCode
    {
        Success = 0,
    }
}
