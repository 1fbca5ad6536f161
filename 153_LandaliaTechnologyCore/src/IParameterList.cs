using System.Collections.Generic;

namespace Landalia.TechnologyCore
{
	/// <summary>
	/// Defines an interface for a list of elements.
	/// </summary>
	public interface IParameterList
    {
        /// <summary>
        /// Gets the elements in this instance.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        IEnumerable<object> GetElements();

		/// <summary>
		/// Gets the element type of this instance.
		/// </summary>
		/// <value>The element type.</value>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETERLIST_GET_ELEMENT_TYPE</r>
		/// </requirements>
		System.Type ElementType { get; }

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the element at a given index.
        /// </summary>
        /// <param name="index">The index of the element to return.</param>
        /// <returns>The element at the specific index.</returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETERLIST_GET_ELEMENT_AT</r>
		/// </requirements>
		object GetElementAt(int index);

        /// <summary>
        /// Adds an element.
        /// </summary>
        /// <param name="element">The element to add.</param>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETERLIST_ADD_ELEMENT</r>
		/// </requirements>
		void AddElement(object element);
    }
}
