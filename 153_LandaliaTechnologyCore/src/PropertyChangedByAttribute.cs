using System;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Indicates parameters which will be modified if the value of an associated <see cref="ICommandParameter"/>
    /// value has been changed. <br />
    /// Example: Consider a ConditionalStop action with parameters interruptMotion and navEval. If the value of 
    /// interruptMotion will be changed from true to false, also the value of navEval must change to false.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyChangedByAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="PropertyChangedByAttribute"/> class.
        /// </summary>
        /// <param name="parameter">Comma seperated list of parameters which value will be changed if the value of the associated parameter changes.</param>
        public PropertyChangedByAttribute([NotNull] string parameter)
            : this(new[] { parameter })
        {
            // The this(...) call runs first, so a null argument has already been wrapped as a
            // one-element array; this check is what rejects it.
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="PropertyChangedByAttribute"/> class.
        /// </summary>
        /// <param name="parameters">Array of parameters which value will be changed if the properties
        /// value of the associated parameter will be changed.</param>
        public PropertyChangedByAttribute([NotNull] params string[] parameters)
        {
            // Stored as given, without splitting on commas or copying the array.
            Parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
        }

        /// <summary>
        /// Gets the paramer names which values will be modified.
        /// </summary>
        public string[] Parameters { get; }
    }
}
