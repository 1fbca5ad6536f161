namespace BelneVel.Contracts.Monitoring
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represent a message of of the runtime display message services.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class RuntimeDisplayMessage
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets Id.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsVisible.
        /// </summary>
        [DataMember]
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets MessageCode.
        /// </summary>
        [DataMember]
        public string MessageCode { get; set; }

        /// <summary>
        /// Gets or sets MessageNumber.
        /// </summary>
        [DataMember]
        public int MessageNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ResourceLookupParameters.
        /// </summary>
        [DataMember]
        public bool[] ResourceLookupParameters { get; set; }

        /// <summary>
        /// Gets or sets ResourceMessage.
        /// </summary>
        [DataMember]
        public string ResourceMessage { get; set; }

        /// <summary>
        /// Gets or sets ResourceModuleName.
        /// </summary>
        [DataMember]
        public string ResourceModuleName { get; set; }

        /// <summary>
        /// Gets or sets ResourceParameters.
        /// </summary>
        [DataMember]
        public string[] ResourceParameters { get; set; }

        /// <summary>
        /// Gets or sets Text.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets Type.
        /// </summary>
        [DataMember]
        public RuntimeDisplayMessageType Type { get; set; }

        /// <summary>
        /// Gets or sets TimeStamp.
        /// </summary>
        [DataMember]
        public System.DateTime TimeStamp { get; set; }

        #endregion

        #region Operator overloads

        /// <summary>
        /// The == operator.
        /// </summary>
        /// <param name="left">The left object.</param>
        /// <param name="right">The right object.</param>
        /// <returns>
        /// The result.
        /// </returns>
        public static bool operator ==(RuntimeDisplayMessage left, RuntimeDisplayMessage right)
        {
            // The static object.Equals handles null on either side and identical references, then
            // calls the virtual Equals. Equality is therefore by Id only.
            return Equals(left, right);
        }

        /// <summary>
        /// The != operator.
        /// </summary>
        /// <param name="left">The left object.</param>
        /// <param name="right">The right object.</param>
        /// <returns>
        /// The result.
        /// </returns>
        public static bool operator !=(RuntimeDisplayMessage left, RuntimeDisplayMessage right)
        {
            return !Equals(left, right);
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>The result.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // obj is typed object, so this is reference equality and not the overloaded operator.
            // The overloaded operator would recurse back into Equals.
            if (this == obj)
            {
                return true;
            }

            // An exact type match excludes subclasses, which keeps the comparison symmetric.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((RuntimeDisplayMessage)obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash code is the Id alone, consistent with Id-only equality. Two messages with
            // the same Id but different text are equal. Changing Id while an instance sits in a
            // hashed collection breaks lookups.
            return this.Id;
        }

        /// <summary>
        /// A human-readable textual representation of this object.
        /// </summary>
        /// <returns>A human-readable textual representation of this object.</returns>
        public override string ToString()
        {
            // Prints only a subset: the resource fields are left out. TimeStamp is formatted in
            // the current culture.
            return string.Format(
                "Id: {0}, Text: {1}, Type: {2}, TimeStamp: {3}, IsVisible: {4}, MessageCode: {5}, MessageNumber: {6}",
                this.Id,
                this.Text,
                this.Type,
                this.TimeStamp,
                this.IsVisible,
                this.MessageCode,
                this.MessageNumber);
        }

        /// <summary>
        /// Reached only after the public Equals has ruled out null and a different type.
        /// </summary>
        private bool Equals(RuntimeDisplayMessage other)
        {
            return this.Id == other.Id;
        }
    }
}
