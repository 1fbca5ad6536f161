using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Action Description for the Add-KinematicMachine action
    /// </summary>
    public class AddKinematicMachineAction : AddObjectStoreAction
    {
        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="mapping">The mapping of the kinematic machine</param>
        /// <param name="parentElement">Name of the parent element</param>
        /// <param name="executionOrder">Execution order</param>
        public AddKinematicMachineAction(ElementMapping mapping, string parentElement, ActionExecutionOrder executionOrder = ActionExecutionOrder.KinematicMachine)
            : base(mapping, parentElement, executionOrder)
        {
        }

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            // Catalog and Name together form the catalog path shown, for example "Cat\Elem".
            return $@"Add KinematicMachine ""{Catalog}\{Name}"" below ""{ParentElement}""";
        }
    }
}
