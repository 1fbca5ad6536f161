namespace BelneVel.CoreUtil.Network
{
    /// <summary>
    /// Outcome of connecting a network share; values other than Success are Win32 error codes.
    /// </summary>
    public enum NetworkConnectionResult
    {
        Success = 0,
    }
}
