using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Registers an option for the action handling
    /// </summary>
    public class RegisterOptionAction : AddElementMappingAction
    {
        /// <summary>
        /// Options are registered in their own stage, AddOption, unless the caller picks another.
        /// </summary>
        public RegisterOptionAction(ElementMapping mapping, string parentElement, ActionExecutionOrder executionOrder = ActionExecutionOrder.AddOption)
            : base(mapping, parentElement, executionOrder)
        {
            // Catalog and element are copied from the mapping, so mapping must not be null.
            Catalog = mapping.CatalogName;
            CatalogElement = mapping.CatalogElement;
        }

        /// <summary>
        /// Object store catalog of the option package
        /// </summary>
        public string Catalog { get; internal set; }

        /// <summary>
        /// Object store catalog element of the option package
        /// </summary>
        public string CatalogElement { get; internal set; }

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            // Name equals the catalog element, so this shows the same path as the copied fields.
            return $@"Register Option Package ""{Catalog}\{Name}"" below ""{ParentElement}""";
        }
    }
}
