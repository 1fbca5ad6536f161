/*
 * Code-behind for an editor window whose tabs use radio buttons as page selectors. A checked
 * button shows the page at its own index among its StackPanel siblings. A button outside a
 * StackPanel shows the tab's last page instead, with the button's DataContext. When a selector
 * button's visibility changes, the first enabled button in its panel is checked. For the spaces
 * and tools tabs, the items source update handlers remember the items control and subscribe to the
 * bound collection, so each later collection change re-checks the first button in that control's
 * parent panel.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Syritia.Components;

using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.WorkVisualImpl;
using BelneVel.Common.ViewModel;
using System;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    [ExcludeFromAutomaticTest]
    public partial class EditorWindow82
    {
        public EditorWindow82()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Null when the connected view model does not implement ISafetyConfigWorkVisualVM, because
        /// of the as cast.
        /// </summary>
        protected ISafetyConfigWorkVisualVM ViewModel
        {
            get { return ConnectedViewModel as ISafetyConfigWorkVisualVM; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks the first enabled child of the sender's panel, not the child after the sender,
        /// then stops; a sender outside a StackPanel is ignored. Each child is cast to Control, and
        /// the first enabled one is checked through an as cast to RadioButton.
        /// </summary>
        private static void SelectNextEnabledPage(RadioButton senderButton)
        {
            if (!(senderButton.Parent is StackPanel))
                return;

            var stack = senderButton.Parent as StackPanel;
            foreach (Control child in stack.Children)
            {
                if (!child.IsEnabled)
                    continue;

                RadioButton button = child as RadioButton;
                button.IsChecked = true;
                break;
            }
        }

        private static void SelectPage(UIElement sender, ExtendedHeaderTabItem tabItem)
        {
            var button = (RadioButton)sender;

            if (button.Parent is StackPanel)
            {
                // The button's position among its siblings is the page index, e.g. the third
                // button selects page 2.
                var index = ((StackPanel)button.Parent).Children.IndexOf(sender);
                if (index < 0)
                    return;

                tabItem.SelectPage(index);
            }
            else
            {
                // Outside a StackPanel the last page is shown and given the button's DataContext,
                // so one page displays the data of whichever button was checked; with no pages
                // nothing happens.
                var index = tabItem.Pages.Count - 1;
                if (index < 0)
                    return;

                var page = tabItem.Pages[index];
                ((Control)page).DataContext = button.DataContext;

                tabItem.SelectPage(index);
            }
        }

        private void OnAxisMonitoringTabHeaderRadioButtonChecked(object sender,
                                                                 RoutedEventArgs e)
        {
            SelectPage((UIElement)sender, AxisMonitoringTab);
        }

        private void OnAxisMonitoringTabRadioButtonVisibilityChanged(object sender,
                                                                     DependencyPropertyChangedEventArgs e)
        {
            SelectNextEnabledPage((RadioButton)sender);
        }

        private void OnCommonTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            SelectPage((UIElement)sender, CommonTab);
        }

        private void OnCommonTabRadioButtonVisibilityChanged(object sender,
                                                             DependencyPropertyChangedEventArgs e)
        {
            SelectNextEnabledPage((RadioButton)sender);
        }

        private void OnReferencePositionTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            SelectPage((UIElement)sender, ReferencePositionTab);
        }

        private void OnSpacesTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            SelectPage((UIElement)sender, SpacesTab);
        }

        private void OnSpacesTabItemsSourceUpdated(object sender,
                                                   DataTransferEventArgs e)
        {
            // Remembered for the collection-change handler, which reads this control's parent
            // panel.
            spacesItemsControl = sender as ItemsControl;

            // The target property's current value is the newly bound items source. Each update
            // adds a subscription to that collection, and earlier subscriptions are not removed.
            var target = e.TargetObject.GetValue(e.Property);
            if (target != null)
            {
                var collectionView = target as INotifyCollectionChanged;
                if (collectionView != null)
                    collectionView.CollectionChanged += OnSpacesViewCollectionChanged;
            }
        }

        private void OnSpacesTabRadioButtonVisibilityChanged(object sender,
                                                             DependencyPropertyChangedEventArgs e)
        {
            SelectNextEnabledPage((RadioButton)sender);
        }

        private void OnSpacesViewCollectionChanged(object sender,
                                                 NotifyCollectionChangedEventArgs e)
        {
            if (spacesItemsControl == null)
                return;

            // After any change in the spaces collection, the first child of the items control's
            // parent panel is checked as a RadioButton, moving the selection back to the first
            // button.
            var stack = spacesItemsControl.Parent as StackPanel;
            var button = stack.Children[0] as RadioButton;
            button.IsChecked = true;
        }

        private void OnToolsTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            SelectPage((UIElement)sender, ToolsTab);
        }

        private void OnToolsTabItemsSourceUpdated(object sender,
                                                  DataTransferEventArgs e)
        {
            toolsItemsControl = sender as ItemsControl;

            var target = e.TargetObject.GetValue(e.Property);
            if (target != null)
            {
                var collectionView = target as INotifyCollectionChanged;
                if (collectionView != null)
                    collectionView.CollectionChanged += OnToolsViewCollectionChanged;
            }
        }

        private void OnToolsViewCollectionChanged(object sender,
                                                  NotifyCollectionChangedEventArgs e)
        {
            if (toolsItemsControl == null)
                return;

            // Same as the spaces handler: any change re-checks the first button in the tools
            // panel.
            var stack = toolsItemsControl.Parent as StackPanel;
            var button = stack.Children[0] as RadioButton;
            button.IsChecked = true;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set by the items source update handlers; until then they are null and collection changes
        /// are ignored.
        /// </summary>
        private ItemsControl spacesItemsControl;

        private ItemsControl toolsItemsControl;

        #endregion
    }
}
