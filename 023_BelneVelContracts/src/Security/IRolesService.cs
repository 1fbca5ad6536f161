namespace BelneVel.Contracts.Security
{
    using System.ServiceModel;

    /// <summary>
    /// The Service provides retrieval of roles for users.
    /// </summary>
    [ServiceContract(Name = "IRolesService", Namespace = "BelneVel.Contracts")]
    public interface IRolesService
    {
        /// <summary>
        /// Retrieves the roles of the authenticated user.
        /// </summary>
        /// <returns>An object of type GetRolesResult containing a list of roles of the user.</returns>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        GetRolesResult GetRoles(GetRolesRequest request);
    }
}
