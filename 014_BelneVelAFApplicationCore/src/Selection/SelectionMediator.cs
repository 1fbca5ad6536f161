/*
 * Mirrors the selection both ways between the UI framework's SelectedObject and a
 * SelectionManager: each side's change event pushes its state into the other. Two flags mark which
 * side is currently being written, so the echo event raised by that write is ignored instead of
 * bouncing back.
 */
using System;
using System.Collections.Generic;
using Syritia.UIFramework;

namespace BelneVel.AFApplicationCore.Selection
{
    /// <summary>
    /// Helper class that helps to keep <see cref="IUIFramework"/> and <see cref="SelectionManager"/> in sync.
    /// </summary>
    internal class SelectionMediator
    {
        public SelectionMediator(IUIFramework2 uiFramework, SelectionManager selection)
        {
            this.uiFramework = uiFramework;
            this.selection = selection;

            // the uif has a default selection, read it now
            OnUifSelectedObjectChanged(this, EventArgs.Empty);

            // Subscribing only after the initial read means that read's Changed event reaches no
            // handler, so the framework's default selection is not written back to it.
            selection.Changed += OnSelectionChanged;
            uiFramework.SelectedObjectChanged += OnUifSelectedObjectChanged;
        }

        /// <summary>Called on changes of the selection.</summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (settingSelection) {
                return;
            }
            try {
                // Set around the write so that a synchronous SelectedObjectChanged from the
                // framework is skipped. The finally block clears it even if the setter throws.
                settingUifSelectedObject = true;

                SelectionObject selected = new SelectionObject(selection.SelectedObjects, selection.FocusedObject);
                uiFramework.SelectedObject = selected;
            } finally {
                settingUifSelectedObject = false;
            }
        }

        /// <summary>Called on changes of UIF selection.</summary>
        private void OnUifSelectedObjectChanged(object sender, EventArgs e)
        {
            if (settingUifSelectedObject) {
                return;
            }
            // Example: a SelectionObject holding a and b with focus b becomes Replace([a, b], b).
            // A plain non-null object becomes both the only selected object and the focused
            // object. Null, or a SelectionObject with no items, clears selection and focus.
            SelectionObject selected = uiFramework.SelectedObject as SelectionObject;
            if (selected == null) {
                if (uiFramework.SelectedObject != null) {
                    SetSelection(uiFramework.SelectedObject, new List<object> { uiFramework.SelectedObject });
                } else {
                    SetSelection(null, new List<object>());
                }
            } else {
                if (selected.SelectedObject == null) {
                    List<object> newSelection = new List<object>();
                    if (selected.SelectedObjects != null) {
                        foreach (object sel in selected.SelectedObjects) {
                            newSelection.Add(sel);
                        }
                    }
                    if (newSelection.Count > 0) {
                        SetSelection(selected.FocusedObject, newSelection);
                    } else {
                        SetSelection(null, new List<object>());
                    }
                } else {
                    SetSelection(selected.FocusedObject, new List<object> { selected.SelectedObject });
                }
            }
        }

        private void SetSelection(object focusedObject, IEnumerable<object> selectedObjects)
        {
            try {
                settingSelection = true;
                // Replace raises Changed only when the set of objects or the focus actually
                // differs.
                selection.Replace(selectedObjects, focusedObject);
            } finally {
                settingSelection = false;
            }
        }

        private readonly SelectionManager selection;
        private readonly IUIFramework2 uiFramework;
        private bool settingSelection;
        private bool settingUifSelectedObject;
    }
}
