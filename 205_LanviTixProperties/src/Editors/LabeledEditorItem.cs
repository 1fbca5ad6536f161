/*
 * Wraps an editor's content with a label and keeps the label text, read-only flag and tooltip data
 * in step with the assigned IPropertyItem. Setting PropertyItem moves the change subscription from
 * the old item to the new one and recomputes the values, and later PropertyChanged events from the
 * item recompute them again. LabelMode arranges the template parts labelTextBlock and
 * contentPresenter in a grid, and is applied both when it changes and when the template is
 * applied, since before that the parts do not exist.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Properties.Editors
{
    public class LabeledEditorItem : ContentControl
    {
        /// <summary>
        /// Before OnApplyTemplate the callback finds no parts and returns early; OnApplyTemplate
        /// then applies the current mode.
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = DependencyProperty.Register(
            "LabelMode", typeof(LabelMode), typeof(LabeledEditorItem), 
                new PropertyMetadata(LabelMode.Default, (d, e) => ((LabeledEditorItem)d).UpdateLabelMode((LabelMode)e.NewValue)));

        /// <summary>
        /// The callback receives only the new value; the previous item is remembered in
        /// currentPropertyItem so its handler can be removed.
        /// </summary>
        public static readonly DependencyProperty PropertyItemProperty = DependencyProperty.Register(
            "PropertyItem", typeof(IPropertyItem), typeof(LabeledEditorItem), 
                new PropertyMetadata(null, (d,e) => ((LabeledEditorItem)d).UpdatePropertyItem((IPropertyItem)e.NewValue)));

        private static readonly DependencyPropertyKey IsReadOnlyPropertyKey = DependencyProperty.RegisterReadOnly(
            "IsReadOnly", typeof(bool), typeof(LabeledEditorItem), new PropertyMetadata(false));

        public static DependencyProperty IsReadOnlyProperty = IsReadOnlyPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey LabelPropertyKey = DependencyProperty.RegisterReadOnly(
            "Label", typeof(string), typeof(LabeledEditorItem), new PropertyMetadata(string.Empty));

        public static DependencyProperty LabelProperty = LabelPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ToolTipDataPropertyKey = DependencyProperty.RegisterReadOnly(
            "ToolTipData", typeof(PropertyToolTipData), typeof(LabeledEditorItem), 
            new PropertyMetadata(PropertyToolTipData.Empty));

        public static DependencyProperty ToolTipDataProperty = ToolTipDataPropertyKey.DependencyProperty;

        static LabeledEditorItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(LabeledEditorItem),
                new FrameworkPropertyMetadata(typeof(LabeledEditorItem)));
        }

        public bool IsReadOnly
        {
            get { return (bool)this.GetValue(IsReadOnlyProperty); }
            private set { this.SetValue(IsReadOnlyPropertyKey, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            private set { SetValue(LabelPropertyKey, value); }
        }

        public LabelMode LabelMode
        {
            get { return (LabelMode)GetValue(LabelModeProperty); }
            set { SetValue(LabelModeProperty, value); }
        }

        public IPropertyItem PropertyItem
        {
            get { return (IPropertyItem)this.GetValue(PropertyItemProperty); }
            set { this.SetValue(PropertyItemProperty, value); }
        }

        /// <summary>
        /// Built from the item's Description and LockReasons; internal, so only code in this
        /// assembly can read it.
        /// </summary>
        internal PropertyToolTipData ToolTipData
        {
            get { return (PropertyToolTipData)GetValue(ToolTipDataProperty); }
            private set { SetValue(ToolTipDataPropertyKey, value); }
        }

        public override void OnApplyTemplate()
        {
            // A missing part yields null, which makes UpdateLabelMode do nothing.
            labelTextBlock = (UIElement)GetTemplateChild("labelTextBlock");
            contentPresenter = (UIElement)GetTemplateChild("contentPresenter");
            UpdateLabelMode(this.LabelMode);
        }

        private void OnCurrentItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateValues();
        }

        /// <summary>
        /// None collapses the label and lets the content span columns 0 to 2 of row 1; Empty keeps
        /// the label Hidden so it still reserves its space in column 0 and puts the content in
        /// column 2; Top shows the label in row 0 above content spanning all three columns; any
        /// other mode, including Default, shows the label in column 0 beside content in column 2.
        /// Column 1 is given to neither part.
        /// </summary>
        private void UpdateLabelMode(LabelMode labelMode)
        {
            if (labelTextBlock == null || contentPresenter == null)
            {
                return;
            }

            switch (labelMode)
            {
                case LabelMode.None:
                    System.Windows.Controls.Grid.SetColumn(labelTextBlock, 0);
                    System.Windows.Controls.Grid.SetColumnSpan(labelTextBlock, 1);
                    System.Windows.Controls.Grid.SetRow(labelTextBlock, 1);
                    System.Windows.Controls.Grid.SetColumn(contentPresenter, 0);
                    System.Windows.Controls.Grid.SetColumnSpan(contentPresenter, 3);
                    System.Windows.Controls.Grid.SetRow(contentPresenter, 1);
                    labelTextBlock.Visibility = Visibility.Collapsed;
                    break;
                case LabelMode.Empty:
                    System.Windows.Controls.Grid.SetColumn(labelTextBlock, 0);
                    System.Windows.Controls.Grid.SetColumnSpan(labelTextBlock, 1);
                    System.Windows.Controls.Grid.SetRow(labelTextBlock, 1);
                    System.Windows.Controls.Grid.SetColumn(contentPresenter, 2);
                    System.Windows.Controls.Grid.SetColumnSpan(contentPresenter, 1);
                    System.Windows.Controls.Grid.SetRow(contentPresenter, 1);
                    labelTextBlock.Visibility = Visibility.Hidden;
                    break;
                case LabelMode.Top:
                    System.Windows.Controls.Grid.SetColumn(labelTextBlock, 0);
                    System.Windows.Controls.Grid.SetColumnSpan(labelTextBlock, 1);
                    System.Windows.Controls.Grid.SetRow(labelTextBlock, 0);
                    System.Windows.Controls.Grid.SetColumn(contentPresenter, 0);
                    System.Windows.Controls.Grid.SetColumnSpan(contentPresenter, 3);
                    System.Windows.Controls.Grid.SetRow(contentPresenter, 1);
                    labelTextBlock.Visibility = Visibility.Visible;
                    break;
                default:
                    System.Windows.Controls.Grid.SetColumn(labelTextBlock, 0);
                    System.Windows.Controls.Grid.SetColumnSpan(labelTextBlock, 1);
                    System.Windows.Controls.Grid.SetRow(labelTextBlock, 1);
                    System.Windows.Controls.Grid.SetColumn(contentPresenter, 2);
                    System.Windows.Controls.Grid.SetColumnSpan(contentPresenter, 1);
                    System.Windows.Controls.Grid.SetRow(contentPresenter, 1);
                    labelTextBlock.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void UpdatePropertyItem(IPropertyItem propertyItem)
        {
            // The old item is unhooked before switching, so an item no longer assigned here stops
            // triggering updates.
            if (currentPropertyItem != null)
            {
                // PropertyChangedEventManager holds the subscription weakly, so the item does not
                // keep this control alive; the empty property name listens to every property
                // change.
                PropertyChangedEventManager.RemoveHandler(currentPropertyItem, OnCurrentItemPropertyChanged, string.Empty);
            }

            currentPropertyItem = propertyItem;
            UpdateValues();

            if (currentPropertyItem != null)
            {
                PropertyChangedEventManager.AddHandler(currentPropertyItem, OnCurrentItemPropertyChanged, string.Empty);
            }
        }

        private void UpdateValues()
        {
            // With no item the label is empty, the control is not read-only and the tooltip data
            // is PropertyToolTipData.Empty.
            Label = currentPropertyItem?.DisplayName ?? string.Empty;
            IsReadOnly = currentPropertyItem?.IsReadOnly ?? false;
            // A new tooltip data object is built on every update, including for property changes
            // unrelated to description or lock reasons.
            ToolTipData = currentPropertyItem == null
                ? PropertyToolTipData.Empty
                : new PropertyToolTipData(currentPropertyItem.Description, currentPropertyItem.LockReasons);
        }

        private IPropertyItem currentPropertyItem;
        private UIElement labelTextBlock;
        private UIElement contentPresenter;
    }
}
