namespace Landalia.TechnologyCore
{
    using System.Collections.Generic;

    /// <summary>
    /// An inline form that holds positions the user can add and remove.
    /// </summary>
    public interface ICustomPositionHandler
    {
        /// <summary>Gets whether a position can be created.</summary>
        bool CanCreatePosition();

        /// <summary>Gets whether the position can be removed.</summary>
        bool CanRemove(IVariableCommandParameter position);

        /// <summary>Gets whether the position of the given name can be removed.</summary>
        bool CanRemove(string name);

        /// <summary>Creates a position.</summary>
        IVariableCommandParameter CreatePosition();

        /// <summary>Gets the position of the given name.</summary>
        IVariableCommandParameter GetPosition(string name);

        /// <summary>Gets the positions.</summary>
        IEnumerable<IVariableCommandParameter> GetPositions();

        /// <summary>Removes the position.</summary>
        bool RemovePosition(IVariableCommandParameter position);

        /// <summary>Removes the position of the given name.</summary>
        bool RemovePosition(string name);
    }
}
