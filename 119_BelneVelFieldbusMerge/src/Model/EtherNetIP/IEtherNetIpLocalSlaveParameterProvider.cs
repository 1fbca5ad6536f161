namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    /// <summary>
    /// Provides method to get ethernetIp local slave parameters
    /// </summary>
    public interface IEtherNetIpLocalSlaveParameterProvider : IEtherNetIpLocalSlaveParameterValueProvider
    {
        /// <summary>
        /// Gets the local slave parameter.
        /// </summary>
        /// <param name="localSlaveNumber">The local slave number.</param>
        /// <param name="parameterId">The parameter identifier.</param>
        /// <returns>returns the parameter from the description</returns>
        string GetLocalSlaveParameter(uint localSlaveNumber, uint parameterId);
    }
}
