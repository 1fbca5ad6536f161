namespace BelneVel.Contracts.RegistryAccess
{
    using System.ServiceModel;

    /// <summary>
    /// The interface IRegistryAccessService. It contains all methods for reading windows register information.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts")]
    public interface IRegistryAccessService : Security.IRolesService
    {
        /// <summary>
        /// Gets values from the Windows Registry identified by the passed value keys.
        /// </summary>
        /// <param name="valueKeys">A string array with the value keys of the requested registry values.</param>
        /// <returns>An object of type RegistryValue containing key and type of the requested registry value.</returns>
        /// <remarks>Not contained registry values are just skipped the returning array may contain null entries in this case.
        /// The value stored in the requested registry value is only available in the correct form in the corresponding fields.</remarks>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        RegistryValue[] GetValues(string[] valueKeys);

        /// <summary>
        /// Gets all values of a registry key from the Windows Registry.
        /// </summary>
        /// <param name="registryKey">The registry key containing the requested values.</param>
        /// <returns>All values stored in the passed registry key</returns>
        /// <exception type="MessageInfo">If the request registry key does not exist null is returned.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        RegistryValue[] GetAllValues(string registryKey);

        /// <summary>
        /// Gets all sub keys of a registry key from the Windows Registry.
        /// </summary>
        /// <param name="registryKey">The registry key containing the requested sub keys.</param>
        /// <returns>All sub keys of the specified registry key</returns>
        /// <exception type="MessageInfo">If the request registry key does not exist null is returned.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        string[] GetSubKeys(string registryKey);
    }

    /// <summary>
    /// Contains all possible kinds of registry values.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "BelneVel.Contracts")]
    public enum ValueKind
    {
        /// <summary>
        /// Contains unknown values.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// Contains string values.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        String = 1,

        /// <summary>
        /// Contains expand string values.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ExpandString = 2,

        /// <summary>
        /// Contains binary data values.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Binary = 3,

        /// <summary>
        /// Contains DWord values.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DWord = 4,

        /// <summary>
        /// Contains multi string values.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MultiString = 7,

        // Long decimal value
        [System.Runtime.Serialization.EnumMember]
        QWord = 11
    }
}
