using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Shapes;
using BelneVel.Controls.TreeList;
using BelneVel.CoreUtil.Windows;
using System.Collections;

namespace BelneVel.Controls.ChangeBar
{
    public partial class ChangeBar
    {
        /// <summary>
        /// Identifies the <see cref="ChangeIndicatorTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChangeIndicatorTemplateProperty =
            DependencyProperty.Register("ChangeIndicatorTemplate", typeof(DataTemplate), typeof(ChangeBar),
                new PropertyMetadata(null, ChangeIndicatorTemplateChanged));

        /// <summary>
        /// Identifies the <see cref="ChangeIndicatorTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChangeIndicatorTemplateSelectorProperty =
            DependencyProperty.Register("ChangeIndicatorTemplateSelector", typeof(DataTemplateSelector), typeof(ChangeBar),
                new PropertyMetadata(null, ChangeIndicatorTemplateSelectorChanged));

        /// <summary>
        /// Holds the tree list whose ItemsSource feeds the indicators; only a non-null value is
        /// forwarded to the items control.
        /// </summary>
        public static readonly DependencyProperty TreeListControlProperty =
            DependencyProperty.Register("TreeListControl", typeof(Controls.TreeList.TreeList), typeof(ChangeBar),
                new PropertyMetadata(null, TreeListControlChanged));

        public ChangeBar()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        /// <summary>
        /// <para>Obtains or sets a data template that will be used to display the items of the <see cref="ChangeBar"/>.</para>
        /// <para>If you want to use different templates based in the item type use the <see cref="ChangeIndicatorTemplateSelector"/>.</para>
        /// </summary>
        /// <value>The <see cref="DataTemplate"/> for the items representations.</value>
        public DataTemplate ChangeIndicatorTemplate
        {
            get { return (DataTemplate)GetValue(ChangeIndicatorTemplateProperty); }
            set { SetValue(ChangeIndicatorTemplateProperty, value); }
        }

        /// <summary>
        /// <para>Obtains or sets a selector that provides custom <see cref="System.Windows.DataTemplate"/> selection logic for groups.</para>
        /// <para>If you only need a template that is valid for all of the items use the <see cref="ChangeIndicatorTemplate"/> property for better performance.</para>
        /// </summary>
        /// <value> A <see cref="System.Windows.Controls.DataTemplateSelector"/> that provides custom <see cref="System.Windows.DataTemplate"/> selection logic for the groups.</value>
        public DataTemplateSelector ChangeIndicatorTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ChangeIndicatorTemplateSelectorProperty); }
            set { SetValue(ChangeIndicatorTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// The tree list that indicator clicks scroll; it is also the source of the indicator
        /// items.
        /// </summary>
        public Controls.TreeList.TreeList TreeListControl
        {
            get { return (Controls.TreeList.TreeList)GetValue(TreeListControlProperty); }
            set { SetValue(TreeListControlProperty, value); }
        }

        #region Overrides

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new ChangeBarAutomationPeer(this);
        }

        /// <summary>
        /// Mirrors the new template onto the inner items control; a value that is not a
        /// DataTemplate clears it.
        /// </summary>
        private static void ChangeIndicatorTemplateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ((ChangeBar)dependencyObject).ChangeIndicators.ItemTemplate = dependencyPropertyChangedEventArgs.NewValue as DataTemplate;
        }

        /// <summary>
        /// Clears both templates before the selector is applied, so the selector is what picks each
        /// indicator's template.
        /// </summary>
        private static void ChangeIndicatorTemplateSelectorChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var change = (ChangeBar)dependencyObject;
            // Setting this property to null also runs ChangeIndicatorTemplateChanged, which clears
            // the inner template as well.
            change.ChangeIndicatorTemplate = null;
            change.ChangeIndicators.ItemTemplate = null;
            change.ChangeIndicators.ItemTemplateSelector = dependencyPropertyChangedEventArgs.NewValue as DataTemplateSelector;
        }

        /// <summary>
        /// Copies the tree list's ItemsSource once, so a later change to that ItemsSource is not
        /// picked up here.
        /// </summary>
        private static void TreeListControlChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var change = (ChangeBar)dependencyObject;
            var treeList = dependencyPropertyChangedEventArgs.NewValue as TreeList.TreeList;

            // Setting the property to null leaves the previous items in place rather than clearing
            // them.
            if (treeList == null)
            {
                return;
            }

            change.ChangeIndicators.ItemsSource = treeList.ItemsSource;
        }

        /// <summary>
        /// Scrolls the tree list to the node behind the indicator that was clicked; clicks on
        /// anything but a Rectangle are ignored.
        /// </summary>
        private void NodeIndicatorClicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!(e.OriginalSource is Rectangle))
            {
                return;
            }

            // The rectangle's DataContext is expected to be the TreeNode that the indicator stands
            // for.
            var node = ((Rectangle)e.OriginalSource).DataContext as TreeNode;

            if (node == null)
            {
                return;
            }

            // The first ScrollViewer found under the tree list is taken as the one that scrolls
            // its rows.
            var scrollViewer = this.TreeListControl.GetFirstDescendantControl<ScrollViewer>();
            var nodes = ChangeIndicators.ItemsSource as IList;
            // The index is used as the vertical offset, which matches a row only when the scroll
            // viewer scrolls by item; for example, node index 5 scrolls to offset 5.
            scrollViewer.ScrollToVerticalOffset(nodes.IndexOf(node));
        }

        #endregion
    }
}
