using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Action Description to complete the project.
    /// </summary>
    public class CompleteProjectAction : ActionDescription
    {
        /// <summary>
        ///     Basic constructor
        /// </summary>
        /// <param name="mapping">Mapping for the complete project action</param>
        /// <param name="parentElement">Name of the parent element</param>
        /// <param name="executionOrder">Execution order</param>
        public CompleteProjectAction(Mapping mapping, string parentElement, ActionExecutionOrder executionOrder = ActionExecutionOrder.CompleteProject)
            : base(mapping, executionOrder)
        {
            ParentElement = parentElement;
        }

        /// <summary>
        /// Name of the action
        /// </summary>
        public override string Name => "proposed components";
    }
}
