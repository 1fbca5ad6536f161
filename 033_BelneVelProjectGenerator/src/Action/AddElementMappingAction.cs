using System;

using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    /// Abstract class a add element mapping action. Those have all mappings within.
    /// </summary>
    public abstract class AddElementMappingAction : ActionDescription
    {
        /// <summary>
        /// Only element mappings are accepted, so Name can read the catalog element.
        /// </summary>
        protected AddElementMappingAction(ElementMapping mapping, string parentElement, ActionExecutionOrder executionOrder)
            : base(mapping, executionOrder)
        {
            ParentElement = parentElement;
        }

        /// <summary>
        /// Name of the action
        /// </summary>
        public override string Name
        {
            get
            {
                var mapping = Mapping as ElementMapping;

                // The placeholder stands in for a null mapping; a null CatalogElement is passed
                // through unchanged.
                if (mapping == null)
                {
                    return "<unknown>";
                }

                return mapping.CatalogElement;
            }
        }
    }
}
