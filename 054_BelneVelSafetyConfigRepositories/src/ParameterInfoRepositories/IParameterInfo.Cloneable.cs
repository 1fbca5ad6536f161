namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    using System;

    /// <summary>
    /// This interface provides the information of a parameter
    /// </summary>
    public interface IParameterInfo : ICloneable
    {
        /// <summary>
        /// Gets the byte length of the parameter.
        /// </summary>
        /// <value>
        /// The byte length.
        /// </value>
        uint ByteLength { get; }

        /// <summary>
        /// Gets the byte offset - this is the relative offset of this parameter to the group offset.
        /// </summary>
        /// <value>
        /// The byte offset.
        /// </value>
        uint ByteOffset { get; }

        /// <summary>
        /// Gets the type of the data range.
        /// </summary>
        /// <value>
        /// The type of the data range.
        /// </value>
        Type DataType { get; }

        /// <summary>
        /// Gets the parameter identifier.
        /// </summary>
        /// <value>
        /// The parameter identifier.
        /// </value>
        string ParameterId { get; set; }

        /// <summary>
        /// Gets the parameter index.
        /// </summary>
        /// <value>
        /// The parameter index.
        /// </value>
        uint ParameterIndex { get; }

        /// <summary>
        /// Gets the parameter range.
        /// </summary>
        /// <value>
        /// The parameter range.
        /// </value>
        IParameterInfoRange Range { get; }
    }
}
