namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This interface provides the information about the value range of a Parameter.
    /// Either the range is defined by MinValue, MaxValue and StepRange
    /// or by specific enumeration values.
    /// </summary>
    public interface IParameterInfoRange : ICloneable
    {
        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>
        /// The default value.
        /// </value>
        IConvertible DefaultValue { get; }

        /// <summary>
        /// Gets the enumeration tags. (optional)
        /// </summary>
        /// <value>
        /// The enumeration tags.
        /// </value>
        IList<string> EnumTags { get; }

        /// <summary>
        /// Gets the enumeration values. (empty if range is defined by min, max and steprange)
        /// </summary>
        /// <value>
        /// The enumeration values.
        /// </value>
        IList<IConvertible> EnumValues { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has enumeration values.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enumeration range; otherwise, <c>false</c>.
        /// </value>
        bool IsEnumRange { get; set; }

        /// <summary>
        /// Gets the maximum value (the largest enumeration value if the range has enum values).
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        IConvertible MaxValue { get; }

        /// <summary>
        /// Gets the minimum value. (the smallest enumeration value if the range has enum values).
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        IConvertible MinValue { get; }
        
        /// <summary>
        /// Gets the value, which is one Step Range (e.g. 1) above the maximum value (e.g. used for «tools out of work range monitoring» where the minimum range is Max+1).
        /// </summary>
        /// <value>
        /// The over maximum value.
        /// </value>
        double OverMaxValue { get; }

        /// <summary>
        /// Gets the step range (not defined if the range has enum values).
        /// </summary>
        /// <value>
        /// The step range value.
        /// </value>
        IConvertible StepRange { get; }

        /// <summary>
        /// Gets the value, which is one Step Range (e.g. 1) under the minimum value (e.g. used for «tools out of work range monitoring» where the minimum range is Min-1).
        /// </summary>
        /// <value>
        /// The under MinimumValue.
        /// </value>
        double UnderMinValue { get; }
    }
}
