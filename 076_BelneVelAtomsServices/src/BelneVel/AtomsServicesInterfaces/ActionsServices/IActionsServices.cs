using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using Path = BelneVel.Atoms.Path;

namespace BelneVel.AtomsServicesInterfaces.ActionsServices
{
    /// <summary>
    /// This interface provides services for all actions in a path
    /// </summary>
    public interface IActionsServices
    {
        /// <summary>
        /// Order all profile nodes in parameter profile
        /// </summary>
        /// <param name="path">given path</param>
        /// <param name="target">global parameter description of the parameter profile</param>
        /// <returns>the parameter profile</returns>
        IParameterProfile GetParameterProfile(Path.IPath path, IParameterDescription target);

        /// <summary>
        /// Move the profile node to another motion node at distance and change the actions expression to the new passed expression.
        /// </summary>
        /// <param name="profileNode">profile node to move</param>
        /// <param name="newMotionNode">new motion node where the node will be moved in</param>
        /// <param name="newDistance">new distance on motion node</param>
        /// <param name="expression">new expression of the actionnode</param>
        void MoveProfileNode(IProfileNode profileNode, Path.IMotionNode newMotionNode, double newDistance, string expression);

        /// <summary>
        /// Change the profile nodes expression.
        /// </summary>
        /// <param name="profileNode">profile node to change expression</param>
        /// <param name="expression">new expression</param>
        void MoveProfileNode(IProfileNode profileNode, string expression);

        /// <summary>
        /// Move the profile node to another motion node at distance.
        /// </summary>
        /// <param name="profileNode">profile node to move</param>
        /// <param name="newMotionNode">new motion node where the node will be moved in</param>
        /// <param name="newDistance">new distance on motion node</param>
        void MoveProfileNode(IProfileNode profileNode, Path.IMotionNode newMotionNode, double newDistance);

        /// <summary>
        /// Moves the action node to another position. If dropped on another node of the same type, the target position is desired to be the same.
        /// </summary>
        /// <param name="actionNode">The action node to move.</param>
        /// <param name="newMotionNode">The new motion node.</param>
        /// <param name="newDistance">The new distance.</param>
        void MoveActionNode(Path.IActionNode actionNode, Path.IMotionNode newMotionNode, double newDistance);

        /// <summary>
        /// remove the profile node from parameter profile
        /// </summary>
        /// <param name="profileNode">profilenode to remove</param>
        void RemoveProfileNode(IProfileNode profileNode);

        /// <summary>
        /// remove the action node from enclosing action cell
        /// </summary>
        /// <param name="actionNode">action node to remove</param>
        void RemoveActionNode(Path.IActionNode actionNode);

        /// <summary>
        /// Create a new action node for the given path and insert it in given action cell at distance
        /// </summary>
        /// <param name="displayName">name of the action node to create</param>
        /// <param name="motionNode">motion node where the action node will be inserted</param>
        /// <param name="distance">distance on the motion node</param>
        /// <returns>created action node</returns>
        Path.IActionNode CreateActionNode(string displayName, Path.IMotionNode motionNode, double distance);

        /// <summary>
        /// Add execute command action to the given action node.
        /// </summary>
        /// <param name="actionNode">given action node</param>
        /// <param name="activeDevice">active device containing the command subroutine</param>
        /// <param name="command">command to be executed</param>
        /// <param name="parameters">parameters for the given command</param>
        /// <returns>the added action</returns>
        IAction AddExecuteCommandAction(Path.IActionNode actionNode, ICommandSubroutineDescription command, IActiveDevice activeDevice, object[] parameters);
    }
}
