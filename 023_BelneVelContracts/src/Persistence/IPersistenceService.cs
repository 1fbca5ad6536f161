namespace BelneVel.Contracts.Persistence
{
    using System.ServiceModel;

    /// <summary>
    /// The interface IPersistenceService. It contains methods for reading, writing and removing persistent data.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts")]
    public interface IPersistenceService
    {
        /// <summary>
        /// Reads persistent data.
        /// </summary>
        /// <param name="readRequest">The request containing the PersistencePlace and a stream with the data to be read.</param>
        /// <returns>A class containing a stream with the read data.</returns>
        /// <exception type="MessageInfo">Faulted in case of an internal error.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        ReadResponse Read(ReadRequest readRequest);

        /// <summary>
        /// Writes the passed persistent data.
        /// </summary>
        /// <param name="writeRequest">The request containing the PersistencePlace and a stream with the data to be written.</param>
        /// <exception type="MessageInfo">Faulted in case of an internal error.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        void Write(WriteRequest writeRequest);

        /// <summary>
        /// Removes persistent data identified by the passed id.
        /// </summary>
        /// <param name="removeRequest">The request containing the id.</param>
        /// <exception type="MessageInfo">Faulted in case of an internal error.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        void Remove(RemoveRequest removeRequest);
    }

    /// <summary>
    /// The places where persistent data can be stored.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "BelneVel.Contracts")]
    public enum PersistencePlaces
    {
        /// <summary>
        /// Stored as 0 on the wire, so this is also what a data contract member of this type holds
        /// when the sender leaves it out; reordering or renumbering the members changes which place
        /// old clients address.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Pc = 0,

        /// <summary>
        /// Value 1 is part of the serialized contract shared with clients; changing it makes
        /// existing requests select a different place.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Rdc = 1,

        /// <summary>
        /// Value 2 is part of the serialized contract as well; a new place should take a new number
        /// rather than reuse this one.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Cib = 2,
        [System.Runtime.Serialization.EnumMember]
        Default = 3,
        [System.Runtime.Serialization.EnumMember]
        Config = 4,
    }
}
