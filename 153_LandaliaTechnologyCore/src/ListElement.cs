using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// This attribute marks a parameter as an element of a particular list; membership tests
    /// compare List against the owning list.
    /// </summary>
    internal class ListElement<TElement> : ParameterAttribute
    {
        public ListElement(ParameterList<TElement> list)
        {
            List = list ?? throw new System.ArgumentNullException(nameof(list));
        }

        /// <summary>
        /// Gets the list of this list element.
        /// </summary>
        public ParameterList<TElement> List { get; }

        /// <summary>
        /// Gets/sets the remove command which removes this parameter from the list.
        /// </summary>
        public ICommandParameter RemoveCommand { get; set; }
    }
}
