using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Basic Description of an object store Action
    /// </summary>
    public class AddControllerComponentAction : AddObjectStoreAction
    {
        public AddControllerComponentAction(ElementMapping mapping, string parentElement, ActionExecutionOrder executionOrder = ActionExecutionOrder.AddControllerComponent)
            : base(mapping, parentElement, executionOrder)
        {
        }

        /// <summary>
        ///     Description of the version
        /// </summary>
        public string Description
        {
            get
            {
                // The catalog element with its "ControllerComponents#" prefix removed is
                // preferred; for example "ControllerComponents#Foo" gives "Foo".
                if (Mapping is ElementMapping elementMapping)
                {
                    string id = elementMapping.CatalogElement;

                    if (id != null)
                    {
                        string description = id.Replace("ControllerComponents#", string.Empty);
                        // A catalog element that is only the prefix leaves an empty text, so the
                        // code falls back to the mapping description.
                        if (description != string.Empty)
                        {
                            return elementMapping.CatalogElement.Replace("ControllerComponents#", string.Empty);
                        }
                    }
                }

                // Mapping is dereferenced here without a null check, so this getter needs a
                // non-null mapping.
                if (!string.IsNullOrEmpty(Mapping.Description))
                {
                    return Mapping.Description;
                }

                return "<unknown>";
            }
        }

        /// <summary>
        /// Name of the creator, contains the BaseType and the version of the point data model
        /// </summary>
        public override string Name
        {
            get
            {
                var mapping = Mapping as ElementMapping;
                if ((mapping == null) || (mapping.CatalogElement == null))
                {
                    // Shows a placeholder instead of null when the mapping is not an
                    // ElementMapping or has no catalog element.
                    return "<unknown>";
                }

                return mapping.CatalogElement;
            }
        }

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            return $"Add Controller Component \"{Description}\" below \"{ParentElement}\"";
        }
    }
}
