using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Basic Description of an object store Action
    /// </summary>
    public abstract class AddObjectStoreAction : AddElementMappingAction
    {
        /// <summary>
        /// mapping must not be null here, because CatalogName is read without a check.
        /// </summary>
        protected AddObjectStoreAction(ElementMapping mapping, string parentElement, ActionExecutionOrder executionOrder)
            : base(mapping, parentElement, executionOrder)
        {
            // The catalog is copied at construction and can still be replaced inside the assembly.
            Catalog = mapping.CatalogName;
        }

        /// <summary>
        /// ObjectStore catalog of the object
        /// </summary>
        public string Catalog { get; internal set; }

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            return $@"Add TopologyItem ""{Catalog}\{Name}"" below ""{ParentElement}""";
        }
    }
}
