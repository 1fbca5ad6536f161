/*
 * An observable collection of ObservableKeyValuePair entries that also relays each entry's
 * PropertyChanged through its own PropertyChanged event, so one handler hears edits to any key or
 * value. The event is declared new and therefore hides the base collection's event rather than
 * replacing it. Subscribers receive the edited entry as sender, not the collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class ObservableKeyValuePairCollection<TKey, TValue> : ObservableCollection<ObservableKeyValuePair<TKey, TValue>>
    {
        public ObservableKeyValuePairCollection()
        {
        }

        public ObservableKeyValuePairCollection(IEnumerable<ObservableKeyValuePair<TKey, TValue>> enumerable)
        : base(enumerable)
        {
            // The base constructor copies the items without calling InsertItem, so each copied
            // entry is subscribed here; later insertions subscribe in InsertItem.
            foreach (var item in Items)
            {
                item.PropertyChanged += RaisePropertyChanged;
            }
        }

        public ObservableKeyValuePairCollection(IList<ObservableKeyValuePair<TKey, TValue>> list)
        : base(list)
        {
            foreach (var item in Items)
            {
                item.PropertyChanged += RaisePropertyChanged;
            }
        }

        public ObservableKeyValuePairCollection(IDictionary<TKey, TValue> dictionary)
        {
            // Entries are added through Add, which goes through InsertItem and so subscribes each
            // one.
            foreach (var keyValue in dictionary)
            {
                Add(new ObservableKeyValuePair<TKey, TValue>(keyValue));
            }
        }

        public new event PropertyChangedEventHandler PropertyChanged;

        public void Add(TKey key, TValue value)
        {
            Add(new ObservableKeyValuePair<TKey, TValue>(key, value));
        }

        protected override void InsertItem(int index, ObservableKeyValuePair<TKey, TValue> item)
        {
            item.PropertyChanged += RaisePropertyChanged;
            base.InsertItem(index, item);
        }

        private void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, e);
        }
    }
}
