namespace BelneVel.Contracts.Security
{
    /// <summary>
    /// A configuration for security (role management).
    /// </summary>
    public interface ISecurityConfiguration
    {
        /// <summary>
        /// Properties of the security. Will be applied when protocol initializes itself (clears binding and adds it).
        /// </summary>
        CertificateConfiguration CertificateConfiguration { get; set; }

        /// <summary>
        /// If the client is not authenticated, this is the role the client will get assigned.
        /// This leads also to the service beeing anonymous accessible (of course only in role Role.Anonymous).
        /// </summary>
        KnownRoles DefaultRoleForNonAuthenticatedClients { get; set; }

        /// <summary>
        /// All roles the security should configured.
        /// </summary>
        RoleAccessRightConfiguration[] Roles { get; set; }
    }
}
