using System;
using System.Collections.Generic;
using System.Diagnostics;

using BelneVel.Common.Technology.Commands.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// Represents a single command parameter.
    /// </summary>
    [DebuggerDisplay("{Name}={Value}")]
    public class CommandParameter : ICommandParameter
    {
        private object parameterValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandParameter"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the parameter as it is used in the command.
        /// </param>
        /// <param name="type">
        /// The type of the value of the parameter.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="name"/> and/or <paramref name="type"/> is <see langword="null"/>.
        /// </exception>
        public CommandParameter([NotNull] string name, [NotNull] Type type)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Type = type ?? throw new ArgumentNullException(nameof(type));
        }

        /// <summary>
        /// Gets the name of the parameter as used in the command.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the type of the value of the parameter.
        /// </summary>
        public Type Type { get; }

        /// <summary>
        /// Gets or sets the nice name of the parameter.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the unit of the parameter.
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// Gets or sets the children parameters to this parameter.
        /// </summary>
        public IEnumerable<ICommandParameter> Children { get; set; }

        /// <summary>
        /// Gets or sets the value of the parameter. Reading or writing with a value that
        /// does not match the <see cref="Type"/> will result in an exception.
        /// </summary>
        public object Value
        {
            get { return parameterValue; }
            set
            {
                // A null value has no type and so also goes through Convert.ChangeType; a failed
                // conversion is reported as ArgumentOutOfRangeException, not as the
                // InvalidCastException that SetValue documents.
                if (value?.GetType() != Type)
                {
                    try
                    {
                        // Convertible values are stored in the declared Type, for example int 5
                        // for a double parameter is stored as 5.0.
                        parameterValue = Convert.ChangeType(value, Type);
                    }
                    catch (Exception )
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), $"The value must be of type {Type}");
                    }
                }
                else
                {
                    parameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets the value of the parameter.
        /// </summary>
        /// <typeparam name="T">
        /// The required type of the parameter value.
        /// </typeparam>
        /// <returns>
        /// The value of the parameter.
        /// </returns>
        /// <exception cref="InvalidCastException">
        /// The parameter value type does not match with <typeparamref name="T"/>.
        /// </exception>
        public T GetValue<T>()
        {
            if (parameterValue == null)
            {
                // An unset value reads as default(T), for example 0 or false, not as an error.
                return default(T);
            }

            // The conversion uses the current culture, so a string value is parsed according to
            // the locale.
            return (T)Convert.ChangeType(Value, typeof(T));
        }

        /// <summary>
        /// Sets the parameter value.
        /// </summary>
        /// <typeparam name="T">
        /// The value type.
        /// </typeparam>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <exception cref="InvalidCastException">
        /// The value type does not match with <typeparamref name="T"/>.
        /// </exception>
        public void SetValue<T>(T value)
        {
            Value = value;
        }
    }
}
