/*
 * A key/value holder that can be bound and edited in place. Each property setter compares the new
 * value with the stored one and raises PropertyChanged with the property's name only when they
 * differ. ObservableKeyValuePairCollection subscribes to that event to pass on edits of single
 * entries.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class ObservableKeyValuePair<TKey, TValue> : INotifyPropertyChanged
    {
        private TKey key;
        private TValue value;

        public ObservableKeyValuePair()
        {
        }

        /// <summary>
        /// Values go through the setters, but no handler can be attached yet, so construction
        /// raises nothing observable.
        /// </summary>
        public ObservableKeyValuePair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public ObservableKeyValuePair(KeyValuePair<TKey, TValue> keyValuePair)
        {
            Key = keyValuePair.Key;
            Value = keyValuePair.Value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [SuppressMessage("ReSharper", "S1309", Justification = "Type parameter makes as cast invalid in SuppressWarning parameter.")]
        [SonarSuppression("S1309", "S1067", "S2955")]
        public TKey Key
        {
            get => key;

            set
            {
                // Equality is null-aware: two nulls count as equal, and one null never equals a
                // non-null; otherwise the key's own Equals decides. For value-type keys the null
                // checks are simply false.
                if (key == null && value == null ||
                    key != null && value != null && key.Equals(value))
                {
                    return;
                }

                key = value;
                RaisePropertyChanged();
            }
        }

        [SuppressMessage("ReSharper", "S1309", Justification = "Type parameter makes as cast invalid in SuppressWarning parameter.")]
        [SonarSuppression("S1309", "S1067", "S2955")]
        public TValue Value
        {
            get => value;

            set
            {
                if (this.value == null && value == null ||
                    this.value != null && value != null && this.value.Equals(value))
                {
                    return;
                }

                this.value = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName fills in "Key" or "Value" from the calling setter.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
