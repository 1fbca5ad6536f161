namespace BelneVel.Vrp.Repository
{
    /// <summary>
    /// Separates user-requested errors from remote desktop and SmartPad failures.
    /// </summary>
    public enum ConnectionErrorCategory
    {
        UserRequest,
        Rdp,
        SmartPad,
    }
}
