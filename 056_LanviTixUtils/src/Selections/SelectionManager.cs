/*
 * Keeps one local selected object and, when synchronization is on, mirrors it with the
 * application-wide selection manager resolved from Caliburn.Micro's IoC container. Global changes
 * come in through OnGlobalSelectionChanged and UpdateLocalSelection, which write SelectedObject.
 * Setting SelectedObject raises SelectionChanged and then pushes the value out through
 * UpdateGlobalSelection. lastGlobalSelection holds the object both sides last agreed on, and a
 * push outward happens only while the global side still shows that object. Dispose must run to
 * detach from the global event.
 */
using System;
using System.Linq;
using LanviTix.Utils.Disposables;
using Caliburn.Micro;
using TelveVo.Create3D;

namespace LanviTix.Utils.Selections
{
    /// <summary>
    ///     A class that manages a local selection.
    /// </summary>
    public class SelectionManager : Disposable, ISelectionManager, ISelectionProvider
    {
        private readonly TelveVo.Create3D.ISelectionManager globalSelectionManager;
        /// <summary>
        /// The global selection's first item as of the last sync in either direction;
        /// UpdateGlobalSelection uses it to tell a stale global selection, which it may overwrite,
        /// from one changed elsewhere.
        /// </summary>
        private object lastGlobalSelection;

        private object selectedObject;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SelectionManager" /> class.
        /// </summary>
        public SelectionManager(bool isSynchronizedWithGlobalSelection)
        {
            IsSynchronizedWithGlobalSelection = isSynchronizedWithGlobalSelection;
            globalSelectionManager = IoC.Get<TelveVo.Create3D.ISelectionManager>();
            // The flag is assigned first because this initial pull returns at once when
            // synchronization is off.
            UpdateLocalSelection();

            if (globalSelectionManager is object)
            {
                // When IoC supplies no global manager, the instance works as a purely local
                // selection.
                globalSelectionManager.SelectionChanged += OnGlobalSelectionChanged;
            }
        }

        /// <inheritdoc />
        public object SelectedObject
        {
            get => selectedObject;
            set
            {
                // Reference comparison on object: reassigning the same instance raises no event
                // and pushes nothing globally.
                if (value == selectedObject)
                {
                    return;
                }

                selectedObject = value;
                // The event fires before the global push, so handlers see the new local value
                // while the global selection still holds the old one.
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                UpdateGlobalSelection();
            }
        }

        /// <inheritdoc />
        public bool IsSynchronizedWithGlobalSelection { get; set; }

        /// <inheritdoc />
        /// <summary>
        ///     Occurs when the selection has changed.
        /// </summary>
        public event EventHandler<EventArgs> SelectionChanged;

        /// <inheritdoc />
        protected override void DisposeUnmanagedResources()
        {
            if (globalSelectionManager is object)
            {
                // The event holds a delegate to this instance; removing it stops the global
                // manager from calling into a disposed object.
                globalSelectionManager.SelectionChanged -= OnGlobalSelectionChanged;
            }

            base.DisposeUnmanagedResources();
        }

        private void OnGlobalSelectionChanged(object sender, EventArgs e)
        {
            if (!IsSynchronizedWithGlobalSelection)
            {
                return;
            }

            UpdateLocalSelection();
        }

        private void UpdateGlobalSelection()
        {
            if ((globalSelectionManager is null) || !IsSynchronizedWithGlobalSelection)
            {
                return;
            }

            var currentGlobalSelection = globalSelectionManager.GetAllSelected();
            var isSingleGlobalSelection = currentGlobalSelection?.Length == 1;
            // A null result makes isSingleGlobalSelection false, and the short-circuit then skips
            // the [0] index; exactly one global item equal to the local one means nothing to do.
            var needToChangeGlobalSelection = !isSingleGlobalSelection || (currentGlobalSelection[0] != SelectedObject);
            if (!needToChangeGlobalSelection)
            {
                return;
            }

            // A first global item that differs from lastGlobalSelection means the global side
            // changed elsewhere, and the local value is not forced over it: last sync A, global
            // now B, local set to C, and global stays B.
            if ((currentGlobalSelection?.FirstOrDefault() ?? null) != lastGlobalSelection)
            {
                return;
            }

            //// Replace selection when local selection is set to not null.
            //// Otherwise, if local selection is null clear selection.
            var isLocalSelectionEmpty = SelectedObject is null;
            if (!isLocalSelectionEmpty)
            {
                globalSelectionManager.SetSelection(SelectedObject);
            }
            else
            {
                globalSelectionManager.Clear();
            }

            lastGlobalSelection = SelectedObject;
        }

        private void UpdateLocalSelection()
        {
            if (!IsSynchronizedWithGlobalSelection)
            {
                return;
            }

            var globalSelection = globalSelectionManager?.GetAllSelected();
            var globalSelectionExists = (globalSelection is object) && (globalSelection.Length > 0);
            if (!globalSelectionExists)
            {
                // An empty or missing global selection leaves the local selection as it is rather
                // than clearing it.
                return;
            }

            // The setter runs here, so UpdateGlobalSelection sees the previous
            // lastGlobalSelection: with global [A, B] and previous value X, two items need a
            // change but A differs from X, so the multi-selection is left alone.
            SelectedObject = globalSelection[0];
            lastGlobalSelection = SelectedObject;
        }
    }
}
