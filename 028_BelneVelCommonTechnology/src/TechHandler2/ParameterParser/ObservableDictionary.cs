using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace BelneVel.Common.Technology.TechHandler2.ParameterParser
{
    /// <summary>
    /// Implementiert ein einfaches Dictionary, zusätzlich INotifyPropertyChanged und INotifyCollectionChanged
    /// </summary>
    /// <typeparam name="TKey">Der type des Keys</typeparam>
    /// <typeparam name="TValue">der Type des Values</typeparam>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private const string PropertyNameCount = "Count";
        private const string PropertyNameKeys = "Keys";
        private const string PropertyNameValues = "Values";

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ObservableDictionary() { }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="comparer"></param>
        public ObservableDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }

        /// <summary>
        /// Wird aufgerufen, wenn die Collection sich ändert
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// Wird aufgerufen, wenn eine Eigenschaft geändert wird
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fügt der Collection ein Element hinzu
        /// </summary>
        /// <param name="key">Key des hinzugefügten Elements</param>
        /// <param name="value">Value des hinzugefügten Elements</param>
        public void Add(TKey key, TValue value)
        {
            // Hides rather than overrides Dictionary.Add, so a call through a Dictionary or
            // IDictionary reference reaches the base method and raises no events. A duplicate key
            // throws here, before any notification.
            base.Add(key, value);

            // Exceptions thrown by event handlers are swallowed, so the entry stays added even if
            // a listener fails.
            try
            {
                TValue tmpDict;
                if (!TryGetValue(key, out tmpDict))
                    return;

                // The new entry's position in key enumeration order; it may take a slot freed by
                // an earlier Remove rather than the last position.
                var index = GetIndexOfKey(Keys, key);

                OnPropertyChanged(PropertyNameCount);
                OnPropertyChanged(PropertyNameKeys);
                OnPropertyChanged(PropertyNameValues);
                OnCollectionChanged(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value), index);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Entfernt alle Elemente aus der Collection
        /// </summary>
        public void Clear()
        {
            base.Clear();

            try
            {
                // Events are raised after base.Clear, so handlers see the emptied collection, and
                // a failing handler does not affect the clear.
                OnPropertyChanged(PropertyNameCount);
                OnPropertyChanged(PropertyNameKeys);
                OnPropertyChanged(PropertyNameValues);
                OnCollectionChanged(NotifyCollectionChangedAction.Reset);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Entfernt ein Element aus der Collection
        /// </summary>
        /// <param name="key">Key des zu enfernenden Elements</param>
        public void Remove(TKey key)
        {
            try
            {
                TValue tmpDict;
                // An absent key returns here, with no events and no removal.
                if (!TryGetValue(key, out tmpDict))
                    return;

                // Looked up before base.Remove, so the index is the entry's current position in
                // key enumeration order.
                var index = GetIndexOfKey(Keys, key);

                // Runs before the events, so a failing handler cannot prevent the removal.
                base.Remove(key);

                OnPropertyChanged(PropertyNameCount);
                OnPropertyChanged(PropertyNameKeys);
                OnPropertyChanged(PropertyNameValues);
                OnCollectionChanged(NotifyCollectionChangedAction.Remove,
                             new KeyValuePair<TKey, TValue>(key, tmpDict), index);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Wird aufgerufen, wenn sich die Collection ändert
        /// </summary>
        /// <param name="action">Aktion, welche die Veränderung verursacht hat</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        /// <summary>
        /// Wird aufgerufen, wenn sich die Collection ändert
        /// </summary>
        /// <param name="e">Eventargument</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Wird aufgerufen, wenn sich eine Eigenschaft ändert
        /// </summary>
        /// <param name="e">Eventargument</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Liefert den Index eines Elements in der Collection
        /// </summary>
        /// <param name="keys">Alle Keys der Collection</param>
        /// <param name="key">Key des zu suchenden Elements</param>
        /// <returns>Index des Elements oder -1 im Fehlerfall</returns>
        private int GetIndexOfKey(KeyCollection keys, TKey key)
        {
            // Compares with the key's own Equals rather than the dictionary's comparer, so a key
            // matched only by a custom comparer yields -1. For keys a, b, c and key b, the result
            // is 1.
            for (int i = 0; i < keys.Count; ++i)
            {
                if (keys.ElementAt(i).Equals(key))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Wird aufgerufen, wenn sich die Collection ändert
        /// </summary>
        /// <param name="action">Aktion, welche die Veränderung verursacht hat</param>
        /// <param name="item">veränderes Element</param>
        /// <param name="index">Index des veränderten Elements</param>
        private void OnCollectionChanged(NotifyCollectionChangedAction action, object item, int index)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, item, index));
        }

        /// <summary>
        /// Wird aufgerufen, wenn sich eine Eigenschaft ändert
        /// </summary>
        /// <param name="propertyName">Name der Eigenschaft</param>
        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
