using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    /// Wraps an Aggregate as a constant; the setters below rebuild or replace the whole aggregate
    /// rather than editing its components.
    /// </summary>
    public class ConstantAggregate : ConstantGeneric<Aggregate>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantAggregate" /> class with the specified
        ///     <paramref name="aggregate" />.
        /// </summary>
        /// <param name="aggregate">The aggregate.</param>
        public ConstantAggregate(Aggregate aggregate) : base(aggregate)
        {
        }

        /// <summary>
        ///     Sets the <see cref="ConstantGeneric{T}.Value" /> of the aggregate.
        /// </summary>
        /// <param name="newValue">The value that is to be assigned to the <see cref="ConstantGeneric{T}.Value" />.</param>
        /// <exception cref="ArgumentNullException"><paramref name="newValue" /> mustn't be <c>null</c>.</exception>
        public void SetValue(Aggregate newValue)
        {
            if (newValue == null)
            {
                throw new ArgumentNullException("newValue");
            }
            Value = newValue;
        }

        /// <summary>
        ///     Sets the <see cref="Constant.GetValue">Value</see> of the constant.
        ///     <paramref name="newValue"/> must be of type ValueType.
        /// </summary>
        /// <param name="newValue">The value that is to be assigned to the Value.</param>
        public override void SetValue(object newValue)
        {
            // newValue is dereferenced before any check, so a null argument fails here instead of
            // returning silently as the base SetValue does.
            var type = newValue.GetType();
            // The CLR type name is only used in the error message; an XmlRoot element name, when
            // set, replaces it there.
            var elementName = type.Name;

            // retrieve the KRL element name from the XmlRootAttribute
            var attributes = type.GetCustomAttributes(typeof (XmlRootAttribute), false);
            if (attributes.Length == 1)
            {
                // there is only one attribute allowed
                string name = ((XmlRootAttribute) attributes[0]).ElementName;
                if (!string.IsNullOrEmpty(name))
                {
                    // there is a user defined name for the KRL element, use that
                    elementName = name;
                }
            }

            // The new aggregate is built first, so an unsupported source type throws before the
            // type comparison and before Value changes.
            var newAggregat = NewAggregat(newValue);
            // The type check only applies when both the current and the new aggregate have a known
            // type; otherwise any shape is accepted and replaces the old one.
            if(Value != null && 
                Value.Type != null && 
                                !Value.Type.IsUnknown() &&
                newAggregat != null &&
                newAggregat.Type != null &&
                !newAggregat.Type.IsUnknown())
            {
                var structName = Value.Type.GetName();
                // Struct names are compared case-insensitively, so "E6POS" and "e6pos" count as
                // the same type.
                if (!newAggregat.Type.GetName().Equals(structName, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new ArgumentException(
                        $"Invalid type {elementName}! Only values of type {structName} can be assigned to this aggregate!", "newValue");
                }
            }
            // The whole aggregate is replaced, not merged, so components absent from newValue are
            // lost.
            Value = newAggregat;
        }

        /// <summary>
        ///     Returns the KRL representation of this <see cref="KrlElement" />.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="indentationCounter">
        ///     A reference to the <see cref="IndentationCounter" />. This is required to ensure a proper
        ///     indentation in parallel blocks.
        /// </param>
        /// <returns></returns>
        public override string ToKrl(System.Version version, IndentationCounter indentationCounter)
        {
            if (Value == null)
            {
                return string.Empty;
            }
            return Value.ToKrl(version, indentationCounter);
        }

        /// <summary>
        ///     Creates an <see cref="Aggregate" /> based on the <paramref name="newValue" />.
        /// </summary>
        /// <param name="newValue">The source.</param>
        /// <returns></returns>
        private static Aggregate NewAggregat(
            object newValue)
        {
            // Only user structs are accepted: reference types, primitives such as int and enums
            // are rejected, which also stops recursion on a null or class member.
            var sourceType = newValue.GetType();
            if (!sourceType.IsValueType || sourceType.IsPrimitive || sourceType.IsEnum)
            {
                throw new ArgumentException(
                    $"Invalid type {sourceType.Name}! Only value types can be assigned to an aggregate!", "newValue");
            }

            // Only public instance properties with a setter become components, so get-only
            // properties and fields are never written out.
            var sourceProperties = sourceType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            var aggregate = new Aggregate();
            foreach (var sourceProperty in sourceProperties.Where(info => info.CanWrite))
            {
                // skip property if it is annotated as ignored
                if (sourceProperty.GetCustomAttributes(typeof (XmlIgnoreAttribute), false).Length > 0)
                {
                    continue;
                }

                var elementName = sourceProperty.Name;

                // retrieve the KRL element name from the XmlElementAttribute
                var attributes = sourceProperty.GetCustomAttributes(typeof (XmlElementAttribute), false);
                // Only a single XmlElement attribute is honoured; with none or several, the
                // property name is used unchanged.
                if (attributes.Length == 1)
                {
                    // there is only one attribute allowed
                    string name = ((XmlElementAttribute) attributes[0]).ElementName;
                    if (!string.IsNullOrEmpty(name))
                    {
                        // there is a user defined name for the KRL element, use that
                        elementName = name;
                    }
                }

                var propertyType = sourceProperty.PropertyType;
                // Primitives, strings and enums become leaf constants through the factory, which
                // throws for primitives it does not map, such as long or float.
                if (propertyType.IsPrimitive || propertyType == typeof (string) || propertyType.IsEnum)
                {
                    // add handle of primitive as aggregate component
                    var constant = ConstantFactory.CreateConstant(sourceProperty.GetValue(newValue, null));

                    aggregate.AddAggregateComponent(elementName, constant);
                }
                else if (propertyType.IsValueType && propertyType != sourceType)
                {
                    // add handle of struct as aggregate component
                    var childAggregate = NewAggregat(sourceProperty.GetValue(newValue, null));

                    aggregate.AddAggregateComponent(elementName, childAggregate);
                }
                else
                {
                    // Any other property type, such as an array or a class, aborts the whole
                    // conversion.
                    throw new NotSupportedException("The type is not supported");
                }
            }
            return aggregate;
        }
    }
}
