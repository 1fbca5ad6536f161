/*
 * Data contract for one configured parameter value: an identifier, a type name as text, and the
 * value as an object. The constructor rejects a null or empty identifier or type but accepts a
 * null value. Only Value can be changed after construction.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration
{
    [DataContract(Name = "ParameterConfiguration", Namespace = "http://BelneVel.Inspection.VersionIndependent.Contracts.Configuration")]
    public class ParameterConfiguration
    {
        public ParameterConfiguration([NotNull]string identifier, [NotNull]string type, object value)
        {
            if (string.IsNullOrEmpty(identifier))
                throw new ArgumentException("Argument is null or empty", "identifier");

            if (string.IsNullOrEmpty(type))
                throw new ArgumentException("Argument is null or empty", "type");

            Identifier = identifier;
            Type = type;
            // The value is stored as given and is not checked against Type.
            Value = value;
        }

        [DataMember(Name = "Identifier", IsRequired = true, Order = 1, EmitDefaultValue = true)]
        public string Identifier
        {
            get; private set;
        }

        [DataMember(Name = "Type", IsRequired = true, Order = 2, EmitDefaultValue = true)]
        public string Type
        {
            get; private set;
        }

        [DataMember(Name = "Value", IsRequired = true, Order = 3, EmitDefaultValue = true)]
        public object Value
        {
            get; set;
        }
    }
}
