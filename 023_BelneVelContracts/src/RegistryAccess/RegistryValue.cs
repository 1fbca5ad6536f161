namespace BelneVel.Contracts.RegistryAccess
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a registry value.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    [KnownType(typeof(string))]
    [KnownType(typeof(byte[]))]
    [KnownType(typeof(int))]
    [KnownType(typeof(long))]
    [KnownType(typeof(string[]))]
    public class RegistryValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryValue"/> class.
        /// </summary>
        public RegistryValue()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryValue"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="kind">The kind.</param>
        /// <param name="exists">Whether this key exists.</param>
        public RegistryValue(string key, object value, ValueKind kind, bool exists)
        {
            // Value is typed object, so the serializer must know its runtime type. The KnownType
            // list names string, byte[], int, long and string[]. Kind is not checked against the
            // type of Value.
            this.Key = key;
            this.Value = value;
            this.Kind = kind;
            this.Exists = exists;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RegistryValue"/> exists.
        /// </summary>
        [DataMember]
        public bool Exists { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        [DataMember]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the value kind.
        /// </summary>
        [DataMember]
        public ValueKind Kind { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="T:System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Arrays print as their type name, e.g. "System.Byte[]", not their contents. A null
            // Value prints as empty.
            return string.Format(@"Key: {0}, Value: {1}, Kind: {2}, Exists: {3}", this.Key, this.Value, this.Kind, this.Exists);
        }
    }
}
