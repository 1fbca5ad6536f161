namespace BelneVel.Contracts.Security
{
    /// <summary>
    /// The roles known to the security.
    /// </summary>
    public enum KnownRoles
    {
        /// <summary>
        /// Anonymous role.
        /// </summary>
        Anonymous = 0,

        /// <summary>
        /// Observer role.
        /// </summary>
        Observer = 100,

        /// <summary>
        /// Operator role.
        /// </summary>
        Operator = 200
    }
}
