using System;
using System.Linq;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Selection
{
    /// <summary>
    /// Default selection behavior for IProgramAttachable objects (programs and directories).
    /// </summary>
    public abstract class SelectionHandlerBase<TItem> : ISelectionHandler
        where TItem : class
    {
        private readonly IEventAggregator eventAggregator;
        private readonly ITranslationRotationService translationRotationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionHandlerBase{TItem}"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="translationRotationService">The common translation rotation service.</param>
        protected SelectionHandlerBase(IEventAggregator eventAggregator, ITranslationRotationService translationRotationService)
        {
            this.eventAggregator = eventAggregator;
            this.translationRotationService = translationRotationService;

            // Handlers start active, so they receive selection calls right after composition.
            IsActive = true;
        }

        /// <summary>
        /// Is fired just before the selection has been changed.
        /// </summary>
        public event EventHandler<ItemsSelectingEventArgs> Selecting;

        /// <summary>
        /// Is fired when after the selection has been changed.
        /// </summary>
        public event EventHandler<ItemsSelectedEventArgs> Selected;

        /// <summary>
        /// Is fired before an item is removed from the selection.
        /// </summary>
        public event EventHandler<ItemsDeselectingEventArgs> Deselecting;

        /// <summary>
        /// Is fired after an item has been removed from the selection.
        /// </summary>
        public event EventHandler<ItemsDeselectedEventArgs> Deselected;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ISelectionHandler"/> is active.
        /// </summary>
        /// <value><c>true</c> if <c>true</c> the handler receives <see cref="AddToSelection"/> calls, otherwise <c>false</c>.</value>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets a type that is handled by this interface.
        /// </summary>
        public Type HandledType
        {
            get { return typeof(TItem); }
        }

        /// <summary>
        /// Checks if an object is handled by this handler.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>True if handled, otherwise false.</returns>
        public bool CanHandle(object item)
        {
            return item is TItem;
        }

        /// <summary>
        /// Checks if an object is handled by this handler.
        /// </summary>
        /// <returns>True if handled, otherwise false.</returns>
        public bool CanHandle<T>()
        {
            return typeof(T) == typeof(TItem);
        }

        /// <summary>
        /// Adds item to the selection.
        /// </summary>
        /// <param name="itemsToAdd">The items the user selected.</param>
        /// <param name="appendToSelection">If true, the items the user has selected will be added to the previous selection.
        /// If false the new selection replaces the old one.</param>
        /// <param name="selectionManager">The selection manager.</param>
        /// <param name="methodToAddToSelection">The method to ensure that given items are added to selection.</param>
        /// <param name="methodToRemoveFromSelection">The method to ensure that given items are removed from selection.</param>
        /// <exception cref="ArgumentNullException"><c>selectionManager</c> is <c>Null</c>.</exception>
        /// <exception cref="ArgumentNullException"><c>methodToAddToSelection</c> is <c>Null</c>.</exception>
        public virtual void AddToSelection(object[] itemsToAdd, bool appendToSelection, ISelectionManager selectionManager, Action<object[]> methodToAddToSelection, Action<object[]> methodToRemoveFromSelection)
        {
            // An inactive handler or a null item array ends silently before the argument checks,
            // so null managers are not reported in that case.
            if (!IsActive || itemsToAdd == null)
            {
                return;
            }

            if (selectionManager == null)
            {
                throw new ArgumentNullException("selectionManager");
            }

            if (methodToAddToSelection == null)
            {
                throw new ArgumentNullException("methodToAddToSelection");
            }

            var lastSelection = selectionManager.GetSelection<TItem>();

            if (!appendToSelection)
            {
                // Replacing with the same set, in any order, changes nothing and raises no events.
                // Example: selection {A,B} and items [B,A] return here.
                if (new System.Collections.Generic.HashSet<object>(lastSelection).SetEquals(itemsToAdd))
                {
                    return; // no selection change 
                }
                
                var selectingEventArgs = new ItemsSelectingEventArgs(itemsToAdd, false);
                Selecting?.Invoke(this, selectingEventArgs);
                
                // A Selecting subscriber that sets Handled vetoes the change before the old
                // selection is cleared, so the old selection stays as it was.
                if (selectingEventArgs.Handled)
                {
                    // selection change was prohibited by some other handler
                    return;
                }

                selectionManager.Clear(false, false);
                methodToAddToSelection(itemsToAdd);

                // Runs after the items are in the selection so a later step does not reuse the
                // robot as the manipulation target.
                ClearManipulationTarget();

                Selected?.Invoke(this, new ItemsSelectedEventArgs(itemsToAdd, false));
                // The last item of the array is published as the current object; it is null when
                // it is not a TItem.
                eventAggregator.Publish(new ItemSelectedMessage<TItem> { SelectedObject = itemsToAdd.LastOrDefault() as TItem });
            }
            else
            {
                // Appending toggles: items already selected are removed, and only new ones are
                // added. Example: selected {A}, items [A,B] removes A and adds B.
                var toBeRemovedFromSelection = itemsToAdd.Where(item => lastSelection.Contains(item)).ToArray();
                var toBeAddedToSelection = itemsToAdd.Except(toBeRemovedFromSelection).ToArray();

                // Removal happens before the veto check, so a vetoed append still deselects the
                // toggled items.
                if (methodToRemoveFromSelection != null && toBeRemovedFromSelection.Length > 0)
                {
                    methodToRemoveFromSelection(toBeRemovedFromSelection.ToArray());
                }

                if (toBeAddedToSelection.Length == 0)
                {
                    return;
                }

                var selectingEventArgs = new ItemsSelectingEventArgs(toBeAddedToSelection, true);
                Selecting?.Invoke(this, selectingEventArgs);

                if (selectingEventArgs.Handled)
                {
                    // selection change was prohibited by some other handler
                    return;
                }

                methodToAddToSelection(toBeAddedToSelection);

                ClearManipulationTarget();

                Selected?.Invoke(this, new ItemsSelectedEventArgs(toBeAddedToSelection, true));
                eventAggregator.Publish(new ItemSelectedMessage<TItem> { SelectedObject = toBeAddedToSelection.LastOrDefault() as TItem });
            }
        }

        /// <summary>
        ///  Is called when an item is about to be removed from selection
        /// </summary>
        /// <param name="itemsToRemove">The items to remove from the selection.</param>
        /// <param name="selectionManager">The selection manager.</param>
        public virtual void RemovingFromSelection(object[] itemsToRemove, ISelectionManager selectionManager)
        {
            if (!IsActive)
            {
                return;
            }

            Deselecting?.Invoke(this, new ItemsDeselectingEventArgs(itemsToRemove));
        }

        /// <summary>
        ///  Is called when an item has been removed from selection
        /// </summary>
        /// <param name="itemsToRemove">The items to remove from the selection.</param>
        /// <param name="selectionManager">The selection manager.</param>
        public virtual void RemovedFromSelection(object[] itemsToRemove, ISelectionManager selectionManager)
        {
            ClearManipulationTarget();
            // The newest remaining item is published, or null once nothing of this type is left
            // selected.
            eventAggregator.Publish(new ItemSelectedMessage<TItem> { SelectedObject = selectionManager.GetSelection<TItem>()?.LastOrDefault() });

            Deselected?.Invoke(this, new ItemsDeselectedEventArgs(itemsToRemove));
        }

        // Clear the current manipulation target as we do not want to use the current manipulation target (i.e. robot) on this point.
        private void ClearManipulationTarget()
        {
            translationRotationService.Target = null;
        }
    }
}
