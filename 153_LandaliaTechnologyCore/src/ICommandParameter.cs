namespace Landalia.TechnologyCore
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A parameter of an inline form or code generator: a typed value with attributes (visibility, allowed values,
    /// validations ...) that validates each new value before it takes it.
    /// </summary>
    public interface ICommandParameter
    {
        /// <summary>Occurs when an attribute of this parameter changed.</summary>
        event EventHandler<AttributeChangedEventArgs> AttributeChanged;

        /// <summary>Occurs when the value changed.</summary>
        event EventHandler<ParameterChangedEventArgs> ParameterChanged;

        /// <summary>Occurs before the value changes; a handler may cancel the change.</summary>
        event EventHandler<ParameterChangingEventArgs> ParameterChanging;

        /// <summary>Gets the attributes of the parameter (visibility, allowed values, validations ...).</summary>
        IReadOnlyList<IParameterAttribute> Attributes { get; }

        /// <summary>Gets the name under which the parameter is found in its container.</summary>
        string Name { get; }

        /// <summary>Gets the container that holds the parameter.</summary>
        IParameterContainer Container { get; }

        /// <summary>Gets the type of the value.</summary>
        Type Type { get; }

        /// <summary>Gets or sets the value; a value of another type is converted into <see cref="Type"/>.</summary>
        object Value { get; set; }

        /// <summary>Adds an attribute and returns this parameter.</summary>
        ICommandParameter AddAttribute(IParameterAttribute attribute);

        /// <summary>Removes an attribute and returns this parameter.</summary>
        ICommandParameter RemoveAttribute(IParameterAttribute attribute);

        /// <summary>Gets the first attribute of the given type.</summary>
        bool TryGetAttribute<T>(out T attribute)
            where T : class, IParameterAttribute;

        /// <summary>Validates a value with the given context and returns the error messages.</summary>
        string[] ValidateValue(object value, IParameterValidationContext context);

        /// <summary>Validates a value with the parameter's own validation context and returns the error messages.</summary>
        string[] ValidateValue(object value);

        /// <summary>Validates a value and throws on the first error.</summary>
        void ValidateWithException(object value, IParameterValidationContext context);
    }
}
