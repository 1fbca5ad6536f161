/*
 * Holds an immutable default value for a parameter; the constructor rejects null, so Value is
 * never null.
 */
using System;
using BelneVel.Krl2.Annotations;
namespace Landalia.TechnologyCore.ParameterAttributes
{
    public class DefaultValue : ParameterAttribute, IDefaultValue
    {
        public DefaultValue([NotNull] object value)
        {
            Value = value ?? throw new ArgumentNullException("value");
        }

        /// <summary>
        /// Returns the initially set value.
        /// </summary>
        public object Value { get; }
    }
}
