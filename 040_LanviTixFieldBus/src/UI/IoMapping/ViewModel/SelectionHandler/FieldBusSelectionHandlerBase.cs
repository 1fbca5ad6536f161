/*
 * Handles selection of IO tree node wrappers for the selection manager and is exported through MEF
 * as an ISelectionHandler. AddToSelection either replaces the selection or toggles items in append
 * mode. Both paths raise Selecting, which a subscriber can cancel through Handled, then call the
 * supplied add method and clear the translation/rotation gizmo target. They then raise Selected
 * and publish an ItemSelectedMessage with the last item. Removal is split into
 * RemovingFromSelection, which only raises Deselecting, and RemovedFromSelection, which
 * republishes the remaining selection. IsActive starts true; when false, adding and pre-removal
 * notification do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.SelectionHandler
{
  [Export(typeof(ISelectionHandler))]
  internal class FieldBusSelectionHandlerBase : ISelectionHandler
  {
    private readonly IEventAggregator eventAggregator;
    private readonly ITranslationRotationService translationRotationService;

    [ImportingConstructor]
    public FieldBusSelectionHandlerBase([Import] IEventAggregator eventAggregator, [Import] ITranslationRotationService translationRotationService)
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

    public Type HandledType => typeof(ITreeNodeWrapper);

    public bool CanHandle(object item)
    {
      return item is ITreeNodeWrapper;
    }

    public bool CanHandle<T>()
    {
      return typeof(T) == typeof(ITreeNodeWrapper);
    }

    public virtual void AddToSelection(object[] itemsToAdd, bool appendToSelection, ISelectionManager selectionManager, Action<object[]> methodToAddToSelection, Action<object[]> methodToRemoveFromSelection)
    {
      // Inactivity and null items are checked before argument validation, so an inactive handler
      // ignores null arguments.
      if (IsActive == false || itemsToAdd == null)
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

      var lastSelection = selectionManager.GetSelection<ITreeNodeWrapper>();
      if (appendToSelection == false)
      {
        // Replace mode returns here and never reaches the append path.
        PublishIfNotAppendToSelection(itemsToAdd, selectionManager, methodToAddToSelection, lastSelection);
        return;
      }

      PublishIfAppendToSelection(itemsToAdd, methodToAddToSelection, methodToRemoveFromSelection, lastSelection);
    }

    private void PublishIfAppendToSelection(object[] itemsToAdd, Action<object[]> methodToAddToSelection, Action<object[]> methodToRemoveFromSelection, ITreeNodeWrapper[] lastSelection)
    {
      // Catch handled items from item selected framework event
      object[] toRemove = itemsToAdd.Where(item => lastSelection.Contains(item)).ToArray();
      // Example: current selection {A, B} and items {B, C} give toRemove {B} and toAdd {C}, so B
      // is toggled off and C is added. Except uses default equality and drops duplicates.
      object[] toAdd = itemsToAdd.Except(toRemove).ToArray();

      // Removal runs before Selecting is raised, so cancelling the add does not restore the
      // removed items. With no remove method, items already selected are simply not re-added.
      if (methodToRemoveFromSelection != null && toRemove.Length > 0)
      {
        methodToRemoveFromSelection(toRemove.OfType<object>().ToArray());
      }

      if (toAdd.Length > 0)
      {
        // Publish it to every interested prism client
        ItemsSelectingEventArgs eventArgs = new ItemsSelectingEventArgs(toAdd, true);
        // The handler is copied to a local first so an unsubscribe between the null check and the
        // call cannot leave it null.
        var selecting = Selecting;
        if (selecting != null)
        {
          selecting(this, eventArgs);
        }

        if (eventArgs.Handled)
        {
          return;
        }

        // Call inner method
        methodToAddToSelection(toAdd);

        ClearManipulationTarget();

        // Send internal adapter system events
        var selected = Selected;
        if (selected != null)
        {
          selected(this, new ItemsSelectedEventArgs(toAdd, true));
        }

        eventAggregator.Publish(new ItemSelectedMessage<ITreeNodeWrapper>
        {
          SelectedObject = toAdd.LastOrDefault() as ITreeNodeWrapper
        });
      }
    }

    private void PublishIfNotAppendToSelection(object[] itemsToAdd, ISelectionManager selectionManager, Action<object[]> methodToAddToSelection, ITreeNodeWrapper[] lastSelection)
    {
      var equalCollections = new HashSet<object>(lastSelection);
      // Comparison ignores order and duplicates: a request for exactly the current set does
      // nothing and raises no events.
      if (equalCollections.SetEquals(itemsToAdd))
      {
        return;
      }

      // Publish it to every interested prism client
      ItemsSelectingEventArgs eventArgs = new ItemsSelectingEventArgs(itemsToAdd, false);
      var selecting = Selecting;
      if (selecting != null)
      {
        selecting(this, eventArgs);
      }

      if (eventArgs.Handled)
      {
        return;
      }

      // The selection is cleared only after Selecting was not handled, so a cancelled replace
      // leaves the old selection intact.
      selectionManager.Clear(false, false);

      // Call inner method
      methodToAddToSelection(itemsToAdd);

      ClearManipulationTarget();

      // Send internal adapter system events
      var selected = Selected;
      if (selected != null)
      {
        selected(this, new ItemsSelectedEventArgs(itemsToAdd, false));
      }

      eventAggregator.Publish(new ItemSelectedMessage<ITreeNodeWrapper>
      {
        SelectedObject = itemsToAdd.LastOrDefault() as ITreeNodeWrapper
      });
    }

    /// <summary>
    /// Only notifies; the selection manager argument is not used here.
    /// </summary>
    public virtual void RemovingFromSelection(object[] itemsToRemove, ISelectionManager selectionManager)
    {
      if (IsActive == false)
      {
        return;
      }

      // Publish it to every interested prism client
      var deselecting = Deselecting;
      if (deselecting != null)
      {
        deselecting(this, new ItemsDeselectingEventArgs(itemsToRemove));
      }
    }

    /// <summary>
    /// IsActive is not checked here. The message carries the last tree node still selected, or null
    /// when none remain or no selection is returned. It is published before Deselected is raised.
    /// </summary>
    public virtual void RemovedFromSelection(object[] itemsToRemove, ISelectionManager selectionManager)
    {
      ClearManipulationTarget();
      eventAggregator.Publish(new ItemSelectedMessage<ITreeNodeWrapper>
      {
        SelectedObject = selectionManager.GetSelection<ITreeNodeWrapper>()?.LastOrDefault()
      });

      var deselected = Deselected;
      if (deselected != null)
      {
        deselected(this, new ItemsDeselectedEventArgs(itemsToRemove));
      }
    }

    private void ClearManipulationTarget()
    {
      // Clear the manipulation gizmo
      translationRotationService.Target = null;
    }
  }
}
