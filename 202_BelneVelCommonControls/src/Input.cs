/*
 * Hooks WPF controls so that keyboard input drives an edit session on a bound source object.
 * Typing begins an edit of the processed property, Enter or losing keyboard focus ends it, and
 * Escape cancels it back to the stored value. All state lives in one lazily created instance
 * holding a list of UndoChangesData entries. That list is guarded by a static lock because a 100
 * ms timer, running on a thread-pool thread, prunes entries that report they are no longer alive.
 * Callers pair AddUndoHandler with RemoveUndoHandler for each control and property.
 */
using BelneVel.Common.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace BelneVel.Common.Controls
{
    public class Input
    {
        #region Fields

        /// <summary>
        /// Holds one entry per control and property pair, and is read or changed only inside
        /// lockObject.
        /// </summary>
        private List<UndoChangesData> observedElements;
        private static object lockObject = new object();
        private Dispatcher dispatcher;
        /// <summary>
        /// Elapsed runs on a thread-pool thread rather than the UI thread, which is why the pruning
        /// pass takes the lock.
        /// </summary>
        private System.Timers.Timer observerTimer;
        private static Input instance;

        #endregion

        #region Ctor

        private Input()
        {
            // Takes the dispatcher of whichever thread first reads Instance.
            this.dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            this.observedElements = new List<UndoChangesData>(); 
            observerTimer = new System.Timers.Timer(100);
            observerTimer.Elapsed += OnObserverTimer;
        }
        #endregion

        #region Properties

        #region Instance
        /// <summary>
        /// Created on the first call to any of the static methods, since each of them goes through
        /// this property.
        /// </summary>
        private static Input Instance
        {
            get
            {
                if (instance == null)
                    instance = new Input();
                return instance;
            }
        }

        #endregion

        #endregion

        #region Methods


        #region AddUndoHandler
        public static void AddUndoHandler(Control control, DependencyProperty valueInputProperty) 
        {
            if (control == null) throw new ArgumentNullException("control");
            if (valueInputProperty == null) throw new ArgumentNullException("valueInputProperty");

            // Clearing any earlier registration first keeps a single entry per pair and leaves
            // each handler subscribed once after a repeated add.
            RemoveUndoHandler(control, valueInputProperty);

            UndoChangesData data = new UndoChangesData(control, valueInputProperty);
            lock (lockObject)
            {
                Instance.observedElements.Add(data);
            }
            control.KeyDown += Instance.OnPreviewKeyDown;
            control.LostKeyboardFocus += Instance.OnLostKeyboardFocus;

            // The timer is started only when it is not already enabled, so any number of
            // registrations share one pruning loop.
            if(!Instance.observerTimer.Enabled) Instance.observerTimer.Start();
        }

        #endregion

        #region RemoveUndoHandler
        public static void RemoveUndoHandler(Control control, DependencyProperty valueInputProperty)
        {
            if (control == null) throw new ArgumentNullException("control");
            if (valueInputProperty == null) throw new ArgumentNullException("valueInputProperty");

            lock (lockObject)
            {
                // The break after Remove is required because continuing a foreach over a modified
                // list throws InvalidOperationException.
                foreach (UndoChangesData undoViewableElement in Instance.observedElements)
                {
                    if (undoViewableElement.Control == control && 
                        undoViewableElement.ValueInputPropertyDescriptor.DependencyProperty == valueInputProperty)
                    {
                        undoViewableElement.Dispose();
                        Instance.observedElements.Remove(undoViewableElement);
                        break;
                    }
                }
            }

            // Removing a handler that was never subscribed does nothing, so this is harmless when
            // no entry matched.
            control.LostKeyboardFocus -= Instance.OnLostKeyboardFocus;
            control.KeyDown -= Instance.OnPreviewKeyDown;
        }
        #endregion

        #region OnLostKeyboardFocus
        /// <summary>
        /// Losing focus commits the edit, just as Enter does.
        /// </summary>
        private void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            EndEdit(sender);
        }
        #endregion

        #region OnPreviewKeyDown
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            UndoChangesData data;
            // Get the element instance so we can get the source object and the property to edit
            if (!TryGetObservedElementFromControl(sender as Control, out data)) return;

            // Keys are ignored unless focus is inside the registered control.
            if (!data.Control.IsKeyboardFocusWithin) return;

            if (data.EditableSourceObject == null)
                return; // we need the source object

            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // Reset the edited property to its original value
                UndoChanges(data);
            }
            else if (e.Key == System.Windows.Input.Key.Return)
            {
                // If the user hits enter we end the edit
                EndEdit(sender);
            }
            else
            {
                // Any key other than Escape or Return starts or continues the edit, for example
                // typing a letter into the control.
                data.EditableSourceObject.BeginEdit(data.GetCurrentProcessedValuePropertyName());
            }
        }
        #endregion

        #region OnObserverTimer
        private void OnObserverTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (lockObject)
            {
                // Walking backwards keeps RemoveAt from shifting unvisited items; with three
                // entries, removing index 2 leaves indices 1 and 0 unchanged.
                for (int i = this.observedElements.Count-1; i >= 0; i--)
                {
                    if (!this.observedElements[i].IsAlive)
                    {
                        this.observedElements[i].Dispose();
                        this.observedElements.RemoveAt(i);
                    } 
                }
            }
        }
        #endregion

        #region EndEdit
        /// <summary>
        /// Shared by Enter and lost focus, and it does nothing when the control is unregistered or
        /// has no source object.
        /// </summary>
        private void EndEdit(object sender)
        {
            UndoChangesData data;
            if (!TryGetObservedElementFromControl(sender as Control, out data)) return;
            if (data.EditableSourceObject == null) return;

            data.EditableSourceObject.EndEdit(data.GetCurrentProcessedValuePropertyName());
        }
        #endregion

        #region TryGetObservedElementFromControl
        private bool TryGetObservedElementFromControl(Control control, out UndoChangesData data)
        {
            data = null;
            lock (lockObject)
            {
                // Matches on the control alone, so a control registered with several properties
                // resolves to its earliest entry.
                data = this.observedElements.FirstOrDefault(ele => ele.Control == control);
            }

            return data != null;
        }
        #endregion

        #region UndoChanges
        private void UndoChanges(UndoChangesData data)
        {
            string propertyName = data.GetCurrentProcessedValuePropertyName();
            // No cancel is issued when the property name is null or empty.
            if (!string.IsNullOrEmpty(propertyName))
                data.EditableSourceObject.CancelEdit(propertyName);
        }
        #endregion

        #endregion
    }
}
