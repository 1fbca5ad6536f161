namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    using System;

    /// <summary>
    /// This class stores the parameter information to a certain parameter identifier.
    /// </summary>
    public class ParameterInfo : IParameterInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterInfo"/> class.
        /// </summary>
        /// <param name="parameterId">The parameter identifier.</param>
        /// <param name="byteOffset">The byte offset - this is the relative offset of this parameter to the group offset.</param>
        /// <param name="byteLength">The byte length of the parameter.</param>
        /// <param name="dataType">The data type of the parameter.</param>
        /// <param name="range">The value range of the parameter.</param>
        /// <param name="parameterIndex">The index of the parameter.</param>
        /// <exception cref="ArgumentNullException">parameterId or dataType or range</exception>
        public ParameterInfo(string parameterId, uint byteLength, uint byteOffset, Type dataType, IParameterInfoRange range, uint parameterIndex)
        {
            if (parameterId == null)
            {
                throw new ArgumentNullException(nameof(parameterId));
            }

            if (dataType == null)
            {
                throw new ArgumentNullException(nameof(dataType));
            }

            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }

            // The constructor takes byteLength before byteOffset, while the parameter
            // documentation lists offset first; callers passing arguments positionally must follow
            // this signature order.
            this.ParameterId = parameterId;
            this.ByteLength = byteLength;
            this.ByteOffset = byteOffset;
            this.DataType = dataType;
            this.Range = range;
            this.ParameterIndex = parameterIndex;
        }

        /// <inheritdoc/>
        public uint ByteLength { get; }

        /// <inheritdoc/>
        public uint ByteOffset { get; }

        /// <inheritdoc/>
        public Type DataType { get; }

        /// <inheritdoc/>
        public string ParameterId { get; set; }

        /// <inheritdoc/>
        public uint ParameterIndex { get; }

        /// <inheritdoc/>
        public IParameterInfoRange Range { get; }

        /// <inheritdoc/>
        public object Clone()
        {
            // The range is cloned so the copy never shares a range instance with this one; a range
            // whose Clone does not return an IParameterInfoRange yields null here and the
            // constructor then throws ArgumentNullException.
            IParameterInfoRange range = this.Range.Clone() as IParameterInfoRange;
            // ParameterId is settable, so the clone takes the identifier as it is now, not as it
            // was first constructed.
            return new ParameterInfo(this.ParameterId, this.ByteLength, this.ByteOffset, this.DataType, range, this.ParameterIndex);
        }
    }
}
