namespace Landalia.TechnologyCore
{
    using System;
    using BelneVel.Krl2.Annotations;

    /// <summary>
    /// Provides access to the changed <see cref="ICommandParameter"/>.
    /// </summary>
    /// <seealso cref="EventArgs"/>
    public class AttributeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of an <see cref="AttributeChangedEventArgs"/> class.
        /// </summary>
        /// <param name="parameter"> The instance of the parameter that has changed. </param>
        /// <param name="attribute"> The instance of the attribute that has changed. </param>
        /// <exception cref="ArgumentNullException">
        /// Either of the parameters <paramref name="parameter"/> or <paramref name="attribute"/> is
        /// <see langword="null"/>.
        /// </exception>
        public AttributeChangedEventArgs([NotNull] ICommandParameter parameter, [NotNull] IParameterAttribute attribute)
        {
            // Both arguments are checked eagerly so that a handler can always dereference
            // Parameter and Attribute without a null test.
            this.Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
            // The attribute instance is passed through as is, so handlers see its current state,
            // not a snapshot taken at the time of the change.
            this.Attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
        }

        /// <summary>
        /// Gets the instance of the parameter that has changed.
        /// </summary>
        /// <value>The instance of the parameter that has changed.</value>
        public ICommandParameter Parameter { get; }

        /// <summary>
        /// Gets the instance of the attribute that has changed.
        /// </summary>
        /// <value>The instance of the attribute that has changed.</value>
        public IParameterAttribute Attribute { get; }
    }
}
