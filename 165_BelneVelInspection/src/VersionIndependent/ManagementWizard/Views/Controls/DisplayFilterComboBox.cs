namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Controls {
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using Contracts.Data;
    using System;
    using System.Collections.Specialized;
    using System.Linq;

    /// <summary>
    ///     Combobox that allows the selection of multiple display filters.
    /// </summary>
    public class DisplayFilterComboBox : ComboBox {
        /// <summary>
        ///     Identifies the <see cref="AllCheckedText" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllCheckedTextProperty = DependencyProperty.Register("AllCheckedText", typeof(string), typeof(DisplayFilterComboBox), new PropertyMetadata(null));

        /// <summary>
        ///     Identifies the <see cref="NoneCheckedText" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty NoneCheckedTextProperty = DependencyProperty.Register("NoneCheckedText", typeof(string), typeof(DisplayFilterComboBox), new UIPropertyMetadata(null));

        /// <summary>
        ///     Identifies the <see cref="Text" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(DisplayFilterComboBox), new UIPropertyMetadata(null));

        /// <summary>
        ///     Identifies the <see cref="ItemsSource" /> dependency property.
        /// </summary>
        public new static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(ObservableCollection<IDisplayFilter>), typeof(DisplayFilterComboBox), new PropertyMetadata(null, ItemsSourceChanged));

        /// <summary>
        ///     Identifies the <see cref="TextTrimming" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextTrimmingProperty = DependencyProperty.Register("TextTrimming", typeof(TextTrimming), typeof(DisplayFilterComboBox), new PropertyMetadata(TextTrimming.None));

        /// <summary>
        ///     Identifies the <see cref="TextWrapping" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(DisplayFilterComboBox), new PropertyMetadata(TextWrapping.WrapWithOverflow));

        /// <summary>
        ///     Gets or sets the localized text to display, if all <see cref="IDisplayFilter" />s are checked.
        /// </summary>
        public string AllCheckedText {
            get {
                return (string)GetValue(AllCheckedTextProperty);
            }

            set {
                SetValue(AllCheckedTextProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the collection from which the items are retrieved.
        /// </summary>
        public new ObservableCollection<IDisplayFilter> ItemsSource {
            get {
                // This property hides ComboBox.ItemsSource. Its value reaches the base property
                // only in HandleNewItemsSource.
                return (ObservableCollection<IDisplayFilter>)GetValue(ItemsSourceProperty);
            }

            set {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the localized text to display, if no <see cref="IDisplayFilter" />s is checked.
        /// </summary>
        public string NoneCheckedText {
            get {
                return (string)GetValue(NoneCheckedTextProperty);
            }

            set {
                SetValue(NoneCheckedTextProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets a text that represents the state of the <see cref="IDisplayFilter" /> selection.
        /// </summary>
        public string Text {
            get {
                return (string)GetValue(TextProperty);
            }

            set {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets text trimming behavior.
        /// </summary>
        public TextTrimming TextTrimming {
            get {
                return (TextTrimming)GetValue(TextTrimmingProperty);
            }

            set {
                SetValue(TextTrimmingProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets text wrapping settings of this <see cref="TextBlock" />.
        /// </summary>
        public TextWrapping TextWrapping {
            get {
                return (TextWrapping)GetValue(TextWrappingProperty);
            }

            set {
                SetValue(TextWrappingProperty, value);
            }
        }

        /// <summary>
        /// Joins the display names of the given filters with ", ". For example, checked "A" and "B"
        /// give "A, B", and an empty list gives an empty string. A null argument also gives an
        /// empty string.
        /// </summary>
        private static string GetDisplayText(IEnumerable<IDisplayFilter> checkedDisplayFilters) {
            if(checkedDisplayFilters == null) {
                return string.Empty;
            }

            var selectedDisplayFilters = checkedDisplayFilters.Select(df => df.DisplayName).ToList();
            return string.Join(", ", selectedDisplayFilters);
        }

        /// <summary>
        /// Static callback for the hiding ItemsSource property. It hands the old and new
        /// collections to the instance so the event subscriptions move with the value. A value that
        /// is not an ObservableCollection&lt;IDisplayFilter&gt; arrives here as null.
        /// </summary>
        private static void ItemsSourceChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs) {
            var oldValue = dependencyPropertyChangedEventArgs.OldValue as ObservableCollection<IDisplayFilter>;
            var newValue = dependencyPropertyChangedEventArgs.NewValue as ObservableCollection<IDisplayFilter>;

            var dfcb = dependencyObject as DisplayFilterComboBox;
            if(dfcb == null) {
                return;
            }

            dfcb.OnItemsSourceChanged(oldValue, newValue);
        }

        /// <summary>
        /// Any property change on any filter recomputes the whole Text from the current collection,
        /// not only changes of IsChecked.
        /// </summary>
        private void DisplayFilterPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs) {
            ItemsSourceChangedCore(ItemsSource);
        }

        private void HandleChangedItems(NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) {
            // While the condition toolcalls may not notify us about property value changes (because the IsChecked property is readonly),
            // displayFilters (read writable) do. Consequently we have to listen for IsChecked value changes of all display filters.
            if(notifyCollectionChangedEventArgs.OldItems != null) {
                // OfType skips items that do not raise PropertyChanged, so every += below has a
                // matching -= here when the item leaves the collection.
                foreach(var oldItem in notifyCollectionChangedEventArgs.OldItems.OfType<INotifyPropertyChanged>()) {
                    oldItem.PropertyChanged -= DisplayFilterPropertyChanged;
                }
            }

            if(notifyCollectionChangedEventArgs.NewItems != null) {
                foreach(var newItem in notifyCollectionChangedEventArgs.NewItems.OfType<INotifyPropertyChanged>()) {
                    newItem.PropertyChanged += DisplayFilterPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Subscribes to the collection and to every filter already in it, then computes Text at
        /// once, so the initial state is shown without waiting for a change. base.ItemsSource is
        /// assigned even for null, so clearing the property also empties the drop-down.
        /// </summary>
        private void HandleNewItemsSource(ObservableCollection<IDisplayFilter> newItemsSource) {
            if (newItemsSource != null) {
                newItemsSource.CollectionChanged += ItemsSourceChanged;

                foreach(var displayFilter in newItemsSource) {
                    displayFilter.PropertyChanged += DisplayFilterPropertyChanged;
                }

                ItemsSourceChangedCore(newItemsSource);
            }

            // We have to update the real item source to update ui accordingly.
            base.ItemsSource = newItemsSource;
        }

        /// <summary>
        /// Detaches from the previous collection and its filters, so they no longer rewrite Text
        /// after the source has been replaced.
        /// </summary>
        private void HandleOldItemsSource(ObservableCollection<IDisplayFilter> oldItemsSource) {
            if(oldItemsSource != null) {
                oldItemsSource.CollectionChanged -= ItemsSourceChanged;

                foreach(var displayFilter in oldItemsSource) {
                    displayFilter.PropertyChanged -= DisplayFilterPropertyChanged;
                }
            }
        }

        /// <summary>
        /// The sender is the collection itself. ObservableCollection implements
        /// ICollection&lt;T&gt;, so the cast succeeds for every collection this handler is attached
        /// to.
        /// </summary>
        private void ItemsSourceChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) {
            HandleChangedItems(notifyCollectionChangedEventArgs);
            ItemsSourceChangedCore(sender as ICollection<IDisplayFilter>);
        }

        /// <summary>
        /// The rules: all checked shows AllCheckedText, or the joined names if AllCheckedText is
        /// unset. None checked shows NoneCheckedText. Otherwise the joined names of the checked
        /// filters are shown. The all-checked test comes first, so an empty collection (0 of 0
        /// checked) takes that branch and never shows NoneCheckedText. For example, with 3 filters
        /// and only "X" checked, Text becomes "X".
        /// </summary>
        private void ItemsSourceChangedCore(ICollection<IDisplayFilter> displayFilters) {
            if(displayFilters == null) {
                return;
            }

            var checkedDisplayFilters = displayFilters.Where(df => df.IsChecked).ToList();
            if(displayFilters.Count == checkedDisplayFilters.Count) {
                Text = string.IsNullOrEmpty(AllCheckedText) ? GetDisplayText(checkedDisplayFilters) : AllCheckedText;
                return;
            }

            if(checkedDisplayFilters.Count == 0) {
                Text = NoneCheckedText;
                return;
            }

            Text = GetDisplayText(checkedDisplayFilters);
        }

        /// <summary>
        /// The old source is unsubscribed before the new one is subscribed. A filter that is in
        /// both collections then ends up with exactly one handler.
        /// </summary>
        private void OnItemsSourceChanged(ObservableCollection<IDisplayFilter> oldItemsSource, ObservableCollection<IDisplayFilter> newItemsSource) {
            HandleOldItemsSource(oldItemsSource);
            HandleNewItemsSource(newItemsSource);
        }
    }
}
