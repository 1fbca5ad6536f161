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

        /// <summary>No error.</summary>
        None,

        /// <summary>An error the user asked for (e.g. a disconnection): not traced as a failure.</summary>
        Expected = UserRequest,
    }
}
