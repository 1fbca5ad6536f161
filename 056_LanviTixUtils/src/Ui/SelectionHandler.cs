/*
 * Generic ISelectionHandler for items of type T that wraps adding and removing in the
 * Selecting/Selected and Deselecting/Deselected events. The actual change to the selection is made
 * by delegates the caller passes in, so this class only decides which items to add or drop and
 * when to notify. Handlers of Selecting can cancel an add by setting Handled, and IsActive
 * switches off adding and the Deselecting notice.
 */
using System;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.Utils.Ui
{
    /// <summary>
    /// A support class to ease the implementation of an <see cref="ISelectionHandler"/>.
    /// </summary>
    public class SelectionHandler<T> : ISelectionHandler
        where T : class
    {
        /// <inheritdoc />
        public event EventHandler<ItemsDeselectedEventArgs> Deselected;

        /// <inheritdoc />
        public event EventHandler<ItemsDeselectingEventArgs> Deselecting;

        /// <inheritdoc />
        public event EventHandler<ItemsSelectedEventArgs> Selected;

        /// <inheritdoc />
        public event EventHandler<ItemsSelectingEventArgs> Selecting;

        /// <inheritdoc />
        public bool CanHandle(object item)
        {
            // Pattern test: instances of subclasses of T count too, while the generic overload
            // below demands the exact type. With T = Base, a Derived object passes here, but
            // CanHandle<Derived>() is false.
            return item is T;
        }

        /// <summary>
        /// Gets a value indicating whether a specified type can be handled.
        /// </summary>
        public bool CanHandle<TCandidate>()
        {
            return typeof(TCandidate) == typeof(T);
        }

        /// <inheritdoc />
        public void AddToSelection(object[] itemsToAdd, bool appendToSelection, ISelectionManager selectionManager, Action<object[]> methodToAddToSelection, Action<object[]> methodToRemoveFromSelection)
        {
            // An inactive handler or a null list returns quietly before the argument checks, so a
            // null manager is only reported when there is work to do.
            if (!IsActive || itemsToAdd is null)
            {
                return;
            }

            if (selectionManager is null)
            {
                throw new ArgumentNullException(nameof(selectionManager));
            }

            if (methodToAddToSelection is null)
            {
                throw new ArgumentNullException(nameof(methodToAddToSelection));
            }

            if (!appendToSelection)
            {
                PublishIfNotAppendToSelection(itemsToAdd, selectionManager, methodToAddToSelection);
                return;
            }

            var lastSelection = selectionManager.GetSelection<T>();
            PublishIfAppendToSelection(itemsToAdd, methodToAddToSelection, methodToRemoveFromSelection, lastSelection);
        }

        /// <inheritdoc />
        public virtual void RemovingFromSelection(object[] itemsToRemove, ISelectionManager selectionManager)
        {
            if (!IsActive)
            {
                return;
            }

            Deselecting?.Invoke(this, new ItemsDeselectingEventArgs(itemsToRemove));
        }

        /// <inheritdoc />
        public virtual void RemovedFromSelection(object[] itemsToRemove, ISelectionManager selectionManager)
        {
            // Unlike RemovingFromSelection, this raises Deselected even when IsActive is false.
            Deselected?.Invoke(this, new ItemsDeselectedEventArgs(itemsToRemove));
        }

        /// <inheritdoc />
        public Type HandledType => typeof(T);

        /// <inheritdoc />
        public bool IsActive { get; set; } = true;

        private void PublishIfAppendToSelection(object[] itemsToAdd, Action<object[]> methodToAddToSelection, Action<object[]> methodToRemoveFromSelection, System.Collections.Generic.IEnumerable<object> lastSelection)
        {
            // Intersect and Except also drop duplicates. Items already selected are toggled off
            // and the rest are added: with selection {A, B} and items [B, C, C], B is removed and
            // C is added once.
            var intersectionItems = itemsToAdd.Intersect(lastSelection).ToArray();
            var reallyNewItems = itemsToAdd.Except(intersectionItems).ToArray();
            // The removal happens before Selecting is raised and is not undone when a handler
            // cancels; without a remove delegate, already-selected items are simply skipped.
            if ((methodToRemoveFromSelection is object) && (intersectionItems.Length > 0))
            {
                methodToRemoveFromSelection(intersectionItems.ToArray());
            }

            // When every item was already selected, neither Selecting nor Selected fires.
            if (reallyNewItems.Length == 0)
            {
                return;
            }

            var eventArgs = new ItemsSelectingEventArgs(reallyNewItems, true);
            Selecting?.Invoke(this, eventArgs);
            if (eventArgs.Handled)
            {
                return;
            }

            methodToAddToSelection(reallyNewItems);
            Selected?.Invoke(this, new ItemsSelectedEventArgs(reallyNewItems, true));
        }

        private void PublishIfNotAppendToSelection(object[] itemsToAdd, ISelectionManager selectionManager, Action<object[]> methodToAddToSelection)
        {
            var eventArgs = new ItemsSelectingEventArgs(itemsToAdd, false);
            Selecting?.Invoke(this, eventArgs);
            if (eventArgs.Handled)
            {
                return;
            }

            // Replace mode clears the manager only after Selecting was not handled, so a cancelled
            // replace keeps the old selection.
            selectionManager.Clear(false, false);
            methodToAddToSelection(itemsToAdd);
            Selected?.Invoke(this, new ItemsSelectedEventArgs(itemsToAdd, false));
        }
    }
}
