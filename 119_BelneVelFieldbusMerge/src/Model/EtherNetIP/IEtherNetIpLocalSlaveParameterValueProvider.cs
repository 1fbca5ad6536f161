namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    /// <summary>
    /// Provides method to read ethernetIp local slave parameter values
    /// </summary>
    public interface IEtherNetIpLocalSlaveParameterValueProvider
    {
        /// <summary>
        /// Gets the value for a parameter from the description.
        /// </summary>
        /// <param name="descriptionString">The description specified for a special parameter.</param>
        /// <returns>parameter value as string</returns>
        string GetValueFromDescription(string descriptionString);
    }
}
