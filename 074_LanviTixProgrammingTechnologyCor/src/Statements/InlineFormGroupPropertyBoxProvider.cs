using System;
using LanviTix.Properties;
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    /// <summary>
    /// A property box provider that returns instances of <see cref="InlineFormGroupPropertyBox" />.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("InlineFormGroupPropertyBoxProvider : {Parameter.Name}")]
    internal class InlineFormGroupPropertyBoxProvider : IPropertyBoxProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormGroupPropertyBoxProvider" /> class.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public InlineFormGroupPropertyBoxProvider(ICommandParameter parameter)
        {
            // The parameter is required at construction and never changes afterwards, so Parameter
            // is never null.
            Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
        }

        /// <summary>
        /// Gets or sets a delegate to the predicate which is used to test if property boxes should be ignored.
        /// </summary>
        /// <value>
        /// The predicate.
        /// </value>
        public Predicate<ICommandParameter>? Ignore { get; set; }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        /// <value>
        /// The parameter.
        /// </value>
        public ICommandParameter Parameter { get; }

        /// <summary>
        /// Returns the grouped properties.
        /// </summary>
        /// <returns>
        /// The property box.
        /// </returns>
        public IPropertyBox GetProperties()
        {
            // A new box is built on every call; the Ignore predicate is not passed on to it.
            return new InlineFormGroupPropertyBox(Parameter);
        }
    }
}
