namespace BelneVel.Contracts.Security
{
    /// <summary>
    /// The names of the known roles.
    /// </summary>
    public static class Role
    {
        /// <summary>
        /// Name of the anonymous role.
        /// </summary>
        public const string Anonymous = "Anonymous";

        /// <summary>
        /// Name of the observer role.
        /// </summary>
        public const string Observer = "Observer";

        /// <summary>
        /// Name of the operator role.
        /// </summary>
        public const string Operator = "Operator";
    }
}
