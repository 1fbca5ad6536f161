/*
 * Shared selection logic for handlers of one item type: it decides which items actually enter or
 * leave the selection, raises the cancellable Selecting event and the Selected, Deselecting and
 * Deselected notifications, clears the translation/rotation target after items are added or
 * removed, and publishes an ItemSelectedMessage naming the last selected item. The selection
 * manager passes in its own add and remove methods, so the handler decides whether and when they
 * are called.
 */
using System;
using System.Linq;

using Caliburn.Micro;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.TechnologyCore.Interactive
{
    internal abstract class SelectionHandlerBase<TItem> : ISelectionHandler where TItem : class
    {
        private readonly IEventAggregator eventAggregator;
        private readonly ITranslationRotationService translationRotationService;
        protected SelectionHandlerBase(
        IEventAggregator eventAggregator,
        ITranslationRotationService translationRotationService)
        {
            this.eventAggregator = eventAggregator;
            this.translationRotationService = translationRotationService;

            IsActive = true;
        }

        public event EventHandler<ItemsSelectingEventArgs> Selecting;

        public event EventHandler<ItemsSelectedEventArgs> Selected;

        public event EventHandler<ItemsDeselectingEventArgs> Deselecting;

        public event EventHandler<ItemsDeselectedEventArgs> Deselected;

        public bool IsActive { get; set; }
        public Type HandledType => typeof(TItem);

        public bool CanHandle(object item)
        {
            return item is TItem;
        }

        /// <summary>
        /// Exact type match, unlike CanHandle(object), which also accepts subclasses of TItem.
        /// </summary>
        public bool CanHandle<T>()
        {
            return typeof(T) == typeof(TItem);
        }

        public virtual void AddToSelection(
              object[] itemsToAdd,
              bool appendToSelection,
              ISelectionManager selectionManager,
              Action<object[]> methodToAddToSelection,
              Action<object[]> methodToRemoveFromSelection)
        {
            // An inactive handler or a null item array ignores the request silently, before the
            // argument checks run.
            if (!IsActive || itemsToAdd == null)
                return;

            if (selectionManager == null)
                throw new ArgumentNullException(nameof(selectionManager));
            if (methodToAddToSelection == null)
                throw new ArgumentNullException(nameof(methodToAddToSelection));

            var lastSelection = selectionManager.GetSelection<TItem>();
            ItemsSelectingEventArgs eventArgs;
            if (!appendToSelection)
            {
                // Replace mode: a request for the same items as already selected, ignoring order
                // and duplicates, returns without events; for example current {A, B} and request
                // [B, A] stops here.
                if (new System.Collections.Generic.HashSet<object>(lastSelection).SetEquals(itemsToAdd))
                    return;

                eventArgs = new ItemsSelectingEventArgs(itemsToAdd, false);
                Selecting?.Invoke(this, eventArgs);
                // A Selecting handler that sets Handled cancels the change before the current
                // selection is cleared.
                if (eventArgs.Handled)
                    return;

                selectionManager.Clear(false, false);
                methodToAddToSelection(itemsToAdd);
                ClearManipulationTarget();

                Selected?.Invoke(this, new ItemsSelectedEventArgs(itemsToAdd, false));

                // The message names only the last requested item, or null when that item is not a
                // TItem.
                eventAggregator.Publish(new ItemSelectedMessage<TItem>
                {
                    SelectedObject = itemsToAdd.LastOrDefault() as TItem
                });
            }
            else
            {
                // Append mode toggles when a remove method is given: items already selected are
                // removed and the rest are added; for example current {A} and request [A, B]
                // leaves {B}.
                var itemsSelectedBefore = itemsToAdd.Where(item => lastSelection.Contains(item)).ToArray();
                var itemsNotSelectedBefore = itemsToAdd.Except(itemsSelectedBefore).ToArray();

                if (methodToRemoveFromSelection != null && itemsSelectedBefore.Length != 0)
                    // remove the already selected items from the selection to avoid duplicates
                    methodToRemoveFromSelection(itemsSelectedBefore.ToArray());

                // add the new items that should be selected
                if (itemsNotSelectedBefore.Length != 0)
                {
                    // Selecting is raised only for the new items and after the removal, so
                    // cancelling it does not restore the removed ones.
                    eventArgs = new ItemsSelectingEventArgs(itemsNotSelectedBefore, true);
                    Selecting?.Invoke(this, eventArgs);
                    if (eventArgs.Handled)
                        return;

                    methodToAddToSelection(itemsNotSelectedBefore);
                    ClearManipulationTarget();
                    Selected?.Invoke(this, new ItemsSelectedEventArgs(itemsNotSelectedBefore, true));

                    eventAggregator.Publish(new ItemSelectedMessage<TItem>
                    {
                        SelectedObject = itemsNotSelectedBefore.LastOrDefault() as TItem
                    });
                }
            }
        }

        public virtual void RemovingFromSelection(object[] itemsToRemove, ISelectionManager selectionManager)
        {
            if (!IsActive)
                return;

            Deselecting?.Invoke(this, new ItemsDeselectingEventArgs(itemsToRemove));
        }

        public virtual void RemovedFromSelection(object[] itemsToRemove, ISelectionManager selectionManager)
        {
            ClearManipulationTarget();
            // Runs even when the handler is inactive, publishing the last item still selected, or
            // null when none remains.
            eventAggregator.Publish(new ItemSelectedMessage<TItem>()
            {
                SelectedObject = selectionManager.GetSelection<TItem>()?.LastOrDefault()
            });

            Deselected?.Invoke(this, new ItemsDeselectedEventArgs(itemsToRemove));
        }

        private void ClearManipulationTarget()
        {
            translationRotationService.Target = null;
        }
    }
}
