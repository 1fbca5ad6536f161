namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Contains constant string Id for SafeGridParameters.
    /// </summary>
    public interface IReducedVelocityCartesianParameter
    {
        /// <summary>   
        /// Identifier for the CART_VEL_ENABLED parameter
        /// </summary>
        string EnabledId { get; }
        /// <summary>   
        /// Identifier for the CART_VEL parameter
        /// </summary>
        string VelocityId { get; }
        /// <summary>   
        /// Identifier for the CART_VEL_TCP parameter
        /// </summary>
        string VelocityTcpId { get; }
        /// <summary>   
        /// Identifier for the CART_VEL_TCP_T1 parameter
        /// </summary>
        string VelocityTcpT1Id { get; }
    }
}
