using System.Xml.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    ///     An abstract class that defines a <see cref="DataType" />.
    /// </summary>
    public abstract class DataType : KrlElement
    {
        /// <summary>
        ///     Represents a <see cref="DataType" />, which indicates that or type is not known.
        /// </summary>
        private static readonly DataType UnknownType = new BaseDataType(BaseTypeEnum.Unknown);

        /// <summary>
        ///     Represents a <see cref="DataType" /> which indicates that no return value is given.
        /// </summary>
        private static readonly DataType NoneType = new BaseDataType(BaseTypeEnum.None);

        /// <summary>
        ///     Gets the name of the datatype.
        /// </summary>
        /// <returns>The name of the datatype.</returns>
        public abstract string GetName();

        /// <summary>
        ///     Gets a <see cref="DataType" />, which indicates that or type is not known.
        /// </summary>
        /// <value></value>
        [XmlIgnore]
        public static DataType Unknown
        {
            // Shared single instances; comparing by reference with these identifies the special
            // types.
            get { return UnknownType; }
        }

        /// <summary>
        ///     Gets a <see cref="DataType" /> which indicates that no return value is given.
        /// </summary>
        /// <value></value>
        [XmlIgnore]
        public static DataType None
        {
            get { return NoneType; }
        }

        /// <summary>
        ///     Determines whether the specified datatype is compatible with this instance.
        /// </summary>
        /// <param name="dataType">The datatype with which this instance is to be compared.</param>
        /// <returns></returns>
        public virtual bool IsAssignableFrom(DataType dataType)
        {
            // The base rule is plain equality; CustomDataType replaces it with its own type and
            // name comparison.
            return Equals(dataType);
        }

        /// <summary>
        ///     Determines whether the specified datatype is compatible with the input .
        /// </summary>
        /// <param name="dataType">The datatype with which the input is to be compared.</param>
        /// <returns></returns>
        public virtual bool IsAssignableFrom(ConstantAggregate dataType)
        {
            // No base type accepts aggregates; only struct custom types override this.
            return false;
        }

        /// <summary>
        ///     Indicates whether this instance is of <see cref="Unknown">Unknown</see>.
        /// </summary>
        /// <returns></returns>
        public abstract bool IsUnknown();
    }
}
