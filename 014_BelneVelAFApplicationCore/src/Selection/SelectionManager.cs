using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.AFApplicationCore.Contracts;

namespace BelneVel.AFApplicationCore.Selection
{
    /// <summary>
    /// Keeps a duplicate-free selection list and a focused object, and raises Changed only when one
    /// of them really changes.
    /// </summary>
    internal class SelectionManager : ISelection
    {
        public SelectionManager()
        {
            // The read-only wrapper shows this same list, so callers see later changes without
            // getting a way to edit it.
            selectedObjects = new List<object>();
            // User die ReadOnly-Liste über den Service herausgeben
            SelectedObjects = new ReadOnlyCollection<object>(selectedObjects);
        }

        /// <summary>
        /// Das fokussierte Objekt.
        /// </summary>
        public object FocusedObject { get; private set; }

        /// <summary>
        /// Die aktuell selektierten Objekte.
        /// </summary>
        public ReadOnlyCollection<Object> SelectedObjects { get; private set; }

        /// <summary>
        /// Fügt ein neues Objekt der Selektion hinzu.
        /// </summary>
        /// <param name="selectedObject">Das neue Objekt.</param>
        public void Add(object selectedObject)
        {
            bool sthHasChanged = false;

            // Adding an object that is already selected raises no event.
            if (selectedObjects.Contains(selectedObject)) {
                return;
            }
            selectedObjects.Add(selectedObject);
            sthHasChanged = true;

            FireIfChanged(sthHasChanged);
        }

        /// <summary>
        /// Entfernt alle selektierten Objekte.
        /// </summary>
        public void Clear()
        {
            bool sthHasChanged = false;

            // Changed fires once even when both the list and the focus are cleared.
            if (selectedObjects.Count > 0) {
                selectedObjects.Clear();
                sthHasChanged = true;
            }

            if (FocusedObject != null) {
                FocusedObject = null;
                sthHasChanged = true;
            }

            FireIfChanged(sthHasChanged);
        }

        /// <summary>
        /// Ersetzt die Auswahl mit den neuen selektierten Objekten.
        /// </summary>
        /// <param name="newSelectedObjects">Die neuen selektierten Objekten.</param>
        public void Replace(IEnumerable<object> newSelectedObjects)
        {
            bool sthHasChanged = ReplaceSelectedObjects(newSelectedObjects);
            FireIfChanged(sthHasChanged);
        }

        /// <summary>
        /// Replaces the selected objects with a new selected object and set the focused object
        /// to the new selected object.
        /// </summary>
        /// <param name="selectedObject">The new selected objects.</param>
        public void ReplaceAndFocus(object selectedObject)
        {
            // A null argument gives a selection holding one null entry, not an empty one.
            List<object> selectedObjectsList = new List<object> { selectedObject };

            bool sthHasChanged = ReplaceSelectedObjects(selectedObjectsList);
            sthHasChanged = ReplaceFocusedObject(selectedObject, sthHasChanged);
            FireIfChanged(sthHasChanged);
        }

        /// <summary>
        /// Ersetzt die Auswahl mit den neuen selektierten Objekten und weißt
        /// das fokussierte Objekt neu zu.
        /// </summary>
        /// <param name="newSelectedObjects">Die neuen selektierten Objekten.</param>
        /// <param name="focusedObject">The focused object.</param>
        public void Replace(IEnumerable<object> newSelectedObjects, object focusedObject)
        {
            bool sthHasChanged = ReplaceSelectedObjects(newSelectedObjects);
            sthHasChanged = ReplaceFocusedObject(focusedObject, sthHasChanged);
            FireIfChanged(sthHasChanged);
        }

        /// <summary>
        /// Replaces the focused object.
        /// </summary>
        /// <param name="focusedObject">The focused object.</param>
        public void ReplaceFocused(object focusedObject)
        {
            bool sthHasChanged = ReplaceFocusedObject(focusedObject, false);
            FireIfChanged(sthHasChanged);
        }

        /// <summary>
        /// Handles the selection changed event.
        /// </summary>
        public event EventHandler Changed;

        #region AuxiliaryMethods

        /// <summary>
        /// Compares as sets: order is ignored, so reordering the same objects is no change.
        /// Duplicates may fool it, e.g. [a,a] and [a,b] differ yet [a,b] vs [a,a] counts as equal.
        /// </summary>
        private static bool ContainsSame(List<object> list1, List<object> list2)
        {
            if (list1.Count != list2.Count) {
                return false;
            }

            foreach (object item in list1) {
                if (!list2.Contains(item)) {
                    return false;
                }
            }
            return true;
        }

        private void FireIfChanged(bool sthHasChanged)
        {
            if (sthHasChanged && Changed != null) {
                Changed(this, EventArgs.Empty);
            }
        }

        private bool ReplaceFocusedObject(object focusedObject, bool sthHasChanged)
        {
            // Reference comparison; an equal but distinct object counts as a change.
            if (FocusedObject != focusedObject) {
                FocusedObject = focusedObject;
                sthHasChanged = true;
            }
            return sthHasChanged;
        }

        private bool ReplaceSelectedObjects(IEnumerable<object> newSelectedObjects)
        {
            bool sthHasChanged = false;

            // Copied first so a lazy or live source is read only once.
            List<object> newSelectedObjectsList = newSelectedObjects.ToList();
            if (!ContainsSame(selectedObjects, newSelectedObjectsList)) {
                selectedObjects.Clear();
                selectedObjects.AddRange(newSelectedObjectsList);
                sthHasChanged = true;
            }
            return sthHasChanged;
        }
        #endregion

        #region Fields
        private readonly List<object> selectedObjects;
        #endregion
    }
}
