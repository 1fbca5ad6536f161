namespace BelneVel.RoboTeam.SafetyTreeModel.Interfaces
{
    using System.Collections.Generic;

    using BelneVel.Atoms.Device;

    /// <summary>
    /// Interface for a tree which gets information about 
    /// the new resp. removed controller and updates the parental-ship according to this update.
    /// </summary>
    public interface ISafetyTree
    {
        /// <summary>
        /// Sets the data accessor.
        /// </summary>
        ISafetyDataAccessor DataAccessor { set; }

        /// <summary>
        /// Gets or sets the max child node count.
        /// </summary>
        int MaxChildCount { get; set; }

        /// <summary>
        /// Sets the specific node template factory.
        /// </summary>
        ISafetyNodeFactory NodeFactory { set; }

        /// <summary>
        /// Gets or sets the type of the safety tree.
        /// </summary>
        SafetyTreeType SafetyTreeType { get; set; }

        /// <summary>
        /// Adds a new node to the tree. Updates the parental ship and depth.
        /// </summary>
        /// <param name="controller">A new controller.</param>
        void AddNewNode(IDeviceController controller);

        /// <summary>
        /// Initialises safety tree - inserts all controllers into the tree.
        /// </summary>
        /// <param name="controllers">List of controllers.</param>
        void InitTree(IEnumerable<IDeviceController> controllers);

        /// <summary>
        /// Removes a node from the tree. Updates the parental ship and depth.
        /// </summary>
        /// <param name="controller">A removed controller.</param>
        void RemoveNode(IDeviceController controller);

        /// <summary>
        /// Sets specific constraints for this safety tree.
        /// </summary>
        /// <param name="parameters">Parameters, may be null.</param>
        void SetConstraints(params object[] parameters);
    }
}
