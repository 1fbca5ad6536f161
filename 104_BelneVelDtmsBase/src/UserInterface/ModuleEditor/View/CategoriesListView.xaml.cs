/*
 * Code-behind for a WPF list of module categories shown as expanders. It remembers which expanders
 * the user opened or closed, keyed by header text, and restores those states when expanders are
 * initialized again. States are recorded and restored only while the view model's search text is
 * empty, so expanding during a search does not overwrite them. Double-clicking hands over to the
 * view model, and leaving the catalog list clears its selection.
 */
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TextBlock = System.Windows.Controls.TextBlock;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.View
{
    /// <summary>
    /// Interaction logic for CategoriesListView.xaml
    /// </summary>
    public partial class CategoriesListView : UserControl
    {
        /// <summary>
        /// Open state per expander header text. It lives as long as this view instance and holds
        /// one entry per distinct header the user has toggled outside a search.
        /// </summary>
        private readonly Dictionary<string, bool> expandStates = new Dictionary<string, bool>();

        public CategoriesListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the header text as the key, or null for a null expander or a null header. The
        /// header must be a TextBlock, because the cast throws InvalidCastException for any other
        /// header object.
        /// </summary>
        [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2100:ReadabilityRules", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodPerformanceRules", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2108:ConstantPatternRule", Justification = "Reviewed. Suppression is OK here.")]
        private static string GetExpanderKey(Expander expander)
        {
            string key = null;

            if (expander != null)
            {
                TextBlock textBlock = (TextBlock)expander.Header;
                if (textBlock != null)
                {
                    key = textBlock.Text;
                }
            }

            return key;
        }

        /// <summary>
        /// Restores a state only when no search is active and at least one state has been recorded.
        /// For example, with {"A": true}, header "A" expands and header "B" collapses because it
        /// has no entry. While nothing is recorded, expanders keep their markup default.
        /// </summary>
        [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2100:ReadabilityRules", Justification = "Reviewed. Suppression is OK here.")]
        private void Initialize(object sender, System.EventArgs e)
        {
            if (!(sender is Expander expander))
            {
                return;
            }

            if (string.IsNullOrEmpty(((CategoriesListViewModel)DataContext).SearchText) && expandStates.Any())
            {
                string key = GetExpanderKey(expander);
                expander.IsExpanded = key != null && expandStates.ContainsKey(key) && expandStates[key];
            }
        }

        /// <summary>
        /// Calls the view model's TryPlugInModule; the view adds no checks of its own.
        /// </summary>
        private void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ((CategoriesListViewModel)DataContext).TryPlugInModule();
        }

        /// <summary>
        /// Records the new state after each expand or collapse. It is skipped during a search, so
        /// changes made while filtering do not replace the remembered ones, and it is skipped when
        /// the header yields no key.
        /// </summary>
        [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2100:ReadabilityRules", Justification = "Reviewed. Suppression is OK here.")]
        private void OnExpandOrCollaps(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(((CategoriesListViewModel)DataContext).SearchText))
            {
                return;
            }

            if (!(sender is Expander expander))
            {
                return;
            }

            string key = GetExpanderKey(expander);
            if (key == null)
            {
                return;
            }

            if (expandStates.ContainsKey(key))
            {
                expandStates[key] = expander.IsExpanded;
            }
            else
            {
                expandStates.Add(key, expander.IsExpanded);
            }
        }

        /// <summary>
        /// Clearing the selection means no item stays selected once focus leaves the list.
        /// </summary>
        private void OnModulesCatalogListLostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is ListBox list)
            {
                list.SelectedItem = null;
            }
        }
    }
}
