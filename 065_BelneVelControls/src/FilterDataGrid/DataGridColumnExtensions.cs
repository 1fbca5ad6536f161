/*
 * Attached properties that configure filtering on DataGrid columns. FilterPath names a property
 * path on row items, FilterValue holds the user's filter, UseComboBoxFilterControl selects exact
 * matching, and ComboBoxFilterItemsSource supplies the choices for a combo filter. Each change of
 * FilterValue converts the value to text, splits it into search terms and stores them in the
 * read-only HighlightingTerms property. FilterDataGrid reads all of these from a column whenever
 * that column's FilterValue changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace BelneVel.Controls.FilterDataGrid
{
    public class DataGridColumnExtensions
    {
        public static readonly DependencyProperty ComboBoxFilterItemsSourceProperty =
            DependencyProperty.RegisterAttached(
                "ComboBoxFilterItemsSource",
                typeof(IEnumerable),
                typeof(DataGridColumnExtensions),
                new PropertyMetadata(null));

        public static readonly DependencyProperty FilterPathProperty = DependencyProperty.RegisterAttached(
            "FilterPath",
            typeof(string),
            typeof(DataGridColumnExtensions),
            new PropertyMetadata(null));

        /// <summary>
        /// The default value is null; the only metadata argument is the change callback.
        /// </summary>
        public static readonly DependencyProperty FilterValueProperty = DependencyProperty.RegisterAttached(
            "FilterValue",
            typeof(object),
            typeof(DataGridColumnExtensions),
            new PropertyMetadata(OnFilterValuePropertyChanged));

        public static readonly DependencyProperty UseComboBoxFilterControlProperty =
            DependencyProperty.RegisterAttached(
                "UseComboBoxFilterControl",
                typeof(bool),
                typeof(DataGridColumnExtensions),
                new PropertyMetadata(false));

        /// <summary>
        /// Assigned in the static constructor because static initializers run in textual order and
        /// this field comes before the key; an initializer here would read the key while it is
        /// still null.
        /// </summary>
        public static readonly DependencyProperty HighlightingTermsProperty;
        /// <summary>
        /// The key is internal, so only this assembly can write the read-only property, through
        /// SetHighlightingTerms.
        /// </summary>
        internal static readonly DependencyPropertyKey HighlightingTermsPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly(
                "HighlightingTerms",
                typeof(IEnumerable<string>),
                typeof(DataGridColumnExtensions),
                new PropertyMetadata(null));

        static DataGridColumnExtensions()
        {
            HighlightingTermsProperty = HighlightingTermsPropertyKey.DependencyProperty;
        }

        public static IEnumerable GetComboBoxFilterItemsSource(DependencyObject obj)
        {
            return (IEnumerable) obj.GetValue(ComboBoxFilterItemsSourceProperty);
        }

        public static string GetFilterPath(DependencyObject obj)
        {
            return (string) obj.GetValue(FilterPathProperty);
        }

        public static object GetFilterValue(DependencyObject obj)
        {
            return obj.GetValue(FilterValueProperty);
        }

        public static IEnumerable<string> GetHighlightingTerms(DependencyObject obj)
        {
            return (IEnumerable<string>) obj.GetValue(HighlightingTermsProperty);
        }

        public static bool GetUseComboBoxFilterControl(DependencyObject obj)
        {
            return (bool) obj.GetValue(UseComboBoxFilterControlProperty);
        }

        public static void SetComboBoxFilterItemsSource(DependencyObject obj, IEnumerable value)
        {
            obj.SetValue(ComboBoxFilterItemsSourceProperty, value);
        }

        public static void SetFilterPath(DependencyObject obj, string value)
        {
            obj.SetValue(FilterPathProperty, value);
        }

        public static void SetFilterValue(DependencyObject obj, object value)
        {
            obj.SetValue(FilterValueProperty, value);
        }

        public static void SetUseComboBoxFilterControl(DependencyObject obj, bool value)
        {
            obj.SetValue(UseComboBoxFilterControlProperty, value);
        }

        /// <summary>
        /// Read-only attached properties can be set only through their key, not through the public
        /// property field.
        /// </summary>
        internal static void SetHighlightingTerms(DependencyObject obj, IEnumerable<string> value)
        {
            obj.SetValue(HighlightingTermsPropertyKey, value);
        }

        private static void OnFilterValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A cleared filter (null) is treated as empty text, so ToString never runs on null and
            // the terms are rebuilt for an empty filter instead of keeping the previous ones.
            var newFilterValue = e.NewValue ?? string.Empty;

            SetHighlightingTerms(d,
                HighlightingTextBlock.SearchTermsHelper.SplitSearchTextToTerms(newFilterValue.ToString()));
        }
    }
}
