namespace BelneVel.Krl2.Contracts
{
    using BelneVel.Krl2.Annotations;

    /// <summary>
    /// Fluent builder for aggregates; every With and Remove call returns the builder so calls can
    /// be chained before Build.
    /// </summary>
    public interface IAggregateBuilder
    {
        /// <summary>
        /// Builds an instance of an aggregate and validates it.
        /// </summary>
        /// <returns>
        /// Returns an instance of <see cref="IKrlAggregate"/>.
        /// </returns>
        IKrlAggregate Build();

        /// <summary>
        /// Removes the the component with the specified name from the component list.
        /// </summary>
        /// <param name="name">
        /// The name of the component that should be removed.
        /// </param>
        /// <returns>
        /// Returns the IAggregateBuilder instance.
        /// </returns>
        IAggregateBuilder RemoveComponent(string name);

        /// <summary>
        /// Creates a constant as type <see cref="IKrlConstantInteger"/> 
        /// and adds it to the list of components.
        /// </summary>
        /// <param name="name">
        /// The name of the component.
        /// </param>
        /// <param name="value">
        /// The value of the constant.
        /// </param>
        /// <returns>
        /// Returns the IAggregateBuilder instance.
        /// </returns>
        IAggregateBuilder WithComponent(string name, int value);

        /// <summary>
        /// Creates a component with the specified <paramref name="name"/> and 
        /// with a <paramref name="value"/> as type <see cref="IKrlConstantBool"/> 
        /// and adds it to the list of components.
        /// </summary>
        /// <param name="name">
        /// The name of the component.
        /// </param>
        /// <param name="value">
        /// The value of the constant.
        /// </param>
        /// <returns>
        /// Returns the IAggregateBuilder instance.
        /// </returns>
        IAggregateBuilder WithComponent(string name, bool value);

        /// <summary>
        /// Creates a component with the specified <paramref name="name"/> and 
        /// with a <paramref name="value"/> as type <see cref="IKrlConstantChar"/> 
        /// and adds it to the list of components.
        /// </summary>
        /// <param name="name">
        /// The name of the component.
        /// </param>
        /// <param name="value">
        /// The value of the constant.
        /// </param>
        /// <returns>
        /// Returns the IAggregateBuilder instance.
        /// </returns>
        IAggregateBuilder WithComponent(string name, char value);

        /// <summary>
        /// Creates a component with the specified <paramref name="name"/> and 
        /// with a <paramref name="value"/> as type <see cref="IKrlConstantReal"/> 
        /// and adds it to the list of components.
        /// </summary>
        /// <param name="name">
        /// The name of the component.
        /// </param>
        /// <param name="value">
        /// The value of the constant.
        /// </param>
        /// <returns>
        /// Returns the IAggregateBuilder instance.
        /// </returns>
        IAggregateBuilder WithComponent(string name, double value);

        /// <summary>
        /// Creates a component with the specified <paramref name="name"/> and 
        /// with a <paramref name="value"/> as type <see cref="IKrlConstantString"/> 
        /// and adds it to the list of components.
        /// </summary>
        /// <param name="name">
        /// The name of the component.
        /// </param>
        /// <param name="value">
        /// The value of the constant.
        /// </param>
        /// <returns>
        /// Returns the IAggregateBuilder instance.
        /// </returns>
        IAggregateBuilder WithComponent(string name, string value);

        /// <summary>
        /// Creates a component with the specified <paramref name="name"/> and 
        /// with a <paramref name="constant"/> and adds it to the list of components.
        /// </summary>
        /// <param name="name">
        /// The name of the component.
        /// </param>
        /// <param name="constant">
        /// The constant that should be used for the component.
        /// </param>
        /// <returns>
        /// Returns the IAggregateBuilder instance.
        /// </returns>
        IAggregateBuilder WithComponent(string name, IKrlConstant constant);

        /// <summary>
        /// Creates a component with the specified <paramref name="name"/> and 
        /// with a <paramref name="value"/> as type <see cref="IKrlConstantString"/> 
        /// and adds it to the list of components.
        /// </summary>
        /// <param name="name">
        /// The name of the component.
        /// </param>
        /// <param name="value">
        /// The value of the constant.
        /// </param>
        /// <returns>
        /// Returns the IAggregateBuilder instance.
        /// </returns>
        IAggregateBuilder WithEnumComponent(string name, string value);
    }
}
