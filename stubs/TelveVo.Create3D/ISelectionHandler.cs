// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public interface ISelectionHandler
    {
        event EventHandler<ItemsDeselectedEventArgs> Deselected;

        event EventHandler<ItemsDeselectingEventArgs> Deselecting;

        event EventHandler<ItemsSelectedEventArgs> Selected;

        event EventHandler<ItemsSelectingEventArgs> Selecting;

        Type HandledType { get; }

        bool IsActive { get; set; }

        bool CanHandle(object item);

        void AddToSelection(object[] itemsToAdd, bool appendToSelection, ISelectionManager selectionManager, Action<object[]> methodToAddToSelection, Action<object[]> methodToRemoveFromSelection);

        void RemovingFromSelection(object[] itemsToRemove, ISelectionManager selectionManager);

        void RemovedFromSelection(object[] itemsToRemove, ISelectionManager selectionManager);
    }
}
