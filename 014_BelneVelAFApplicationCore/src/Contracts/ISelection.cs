namespace BelneVel.AFApplicationCore.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    ///   Provides access to the global selection.
    /// </summary>
    public interface ISelection
    {
        /// <summary>
        /// Event is fired when selection was changed
        /// </summary>
        event EventHandler Changed;

        /// <summary>
        ///   The object currently focussed within all selected objects.
        /// </summary>
        object FocusedObject { get; }

        /// <summary>
        ///   The objects currently selected.
        /// </summary>
        ReadOnlyCollection<object> SelectedObjects { get; }

        /// <summary>
        ///   Adds the specified selected object to the selection.
        /// </summary>
        /// <param name="selectedObject"> The selected object. </param>
        void Add(object selectedObject);

        /// <summary>
        ///   Clears the selection.
        /// </summary>
        void Clear();

        /// <summary>
        ///   Replaces the selection with the specified selected objects.
        /// </summary>
        /// <param name="newSelectedObjects"> The new selected objects. </param>
        /// <remarks> Raises the Selection.SelectionChanged event. </remarks>
        void Replace(IEnumerable<object> newSelectedObjects);

        /// <summary>
        ///   Replaces the selection with the specified selected objects and focuses on the specified focused object.
        /// </summary>
        /// <param name="newSelectedObjects"> The new selected objects. </param>
        /// <param name="focusedObject"> The focused object. </param>
        /// <remarks> Raises the Selection.SelectionChanged event. </remarks>
        void Replace(IEnumerable<object> newSelectedObjects, object focusedObject);

        /// <summary>
        ///   Replaces the selected object with the specified one.
        /// </summary>
        /// <param name="selectedObject"> The new selected object. </param>
        /// <remarks> Raises the Selection.SelectionChanged event. </remarks>
        void ReplaceAndFocus(object selectedObject);

        /// <summary>
        /// Replaces the focused object when it is in the selection.
        /// </summary>
        /// <param name="focusedObject">the new focused object</param>
        void ReplaceFocused(object focusedObject);
    }
}
