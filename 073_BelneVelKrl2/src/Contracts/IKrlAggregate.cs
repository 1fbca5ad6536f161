namespace BelneVel.Krl2.Contracts
{
    using System.Collections.Generic;

    using BelneVel.Krl2.Interfaces;

    /// <summary>
    /// A struc literal built from named components, tied to its struc declaration when one can be
    /// resolved.
    /// </summary>
    public interface IKrlAggregate : IKrlNode, IDataTypedItem
    {
        /// <summary>
        /// Gets a list of the agregate components.
        /// </summary>
        IList<IKrlAggregateComponent> Components { get; }

        /// <summary>
        /// Determines if the struc declaration of this aggregate, if there is one.
        /// </summary>
        /// <returns>
        /// The struc declaration if successful, otherwise null.
        /// </returns>
        IKrlStrucDeclaration GetStrucDeclaration();

        /// <summary>
        /// Gets an IKrlAggregateComponent by its name.
        /// </summary>
        /// <param name="componentName">
        /// Name of the component that should be returned.
        /// </param>
        /// <returns>
        /// Returns the KrlAggregateComponent if it exists, otherwise null.
        /// </returns>
        IKrlAggregateComponent GetComponent(string componentName);
    }
}
