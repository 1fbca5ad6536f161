/*
 * Shows a property's string value in a templated control whose border, padding, label mode and
 * height limits come from MarkDownOptions stored in the property's metadata. Load subscribes to
 * value and metadata changes, then applies the options and reads the value. Value changes rerun
 * RefreshPropertyItem on the dispatcher thread, while metadata changes only reapply the layout.
 * Close unsubscribes and clears Value but leaves the layout as it was.
 */
namespace LanviTix.Properties.Editors
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public class MarkDownItemEditor : Control, IPropertyItemEditor
    {
        public static readonly DependencyProperty ShowBorderProperty = DependencyProperty.Register(
            "ShowBorder",
            typeof(bool),
            typeof(MarkDownItemEditor),
            new PropertyMetadata(false));

        public static readonly DependencyProperty ShowDisplayNameProperty = DependencyProperty.Register(
            "ShowDisplayName",
            typeof(bool),
            typeof(MarkDownItemEditor),
            new PropertyMetadata(false));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(string),
            typeof(MarkDownItemEditor),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The default metadata value is zero, matching the int property type.
        /// </summary>
        public static readonly DependencyProperty ViewHeightProperty = DependencyProperty.Register(
            "ViewHeight",
            typeof(int),
            typeof(MarkDownItemEditor),
            new PropertyMetadata(0));

        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(
            "LabelMode", typeof(LabelMode), typeof(MarkDownItemEditor), 
            new PropertyMetadata(LabelMode.Default));
        public static DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        static MarkDownItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(MarkDownItemEditor), new FrameworkPropertyMetadata(typeof(MarkDownItemEditor)));
        }

        public bool MultiSelectionSupport => false;

        public void Load(IPropertyItem propertyItem)
        {
            this.CurrentItem = propertyItem;
            this.CurrentItem.ObjectValueChanged += this.OnChanged;
            this.CurrentItem.MetadataChanged += this.OnMetadataChanged;
            // Layout options are applied before the text and view height are read.
            RefreshMarkDownScrollViewer();
            this.RefreshPropertyItem();
        }


        public void Close()
        {
            if (this.CurrentItem == null)
            {
                return;
            }

            this.CurrentItem.ObjectValueChanged -= this.OnChanged;
            this.CurrentItem.MetadataChanged -= this.OnMetadataChanged;
            this.CurrentItem = null;
            // Value becomes null rather than the empty-string default; border, padding and
            // MaxHeight keep their last values.
            this.Value = null;
        }

        public bool ShowBorder
        {
            get { return (bool)this.GetValue(ShowBorderProperty); }
            set { this.SetValue(ShowBorderProperty, value); }
        }

        public bool ShowDisplayName
        {
            get { return (bool)this.GetValue(ShowDisplayNameProperty); }
            set { this.SetValue(ShowDisplayNameProperty, value); }
        }

        public string Value
        {
            get { return (string)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public int ViewHeight
        {
            get { return (int)this.GetValue(ViewHeightProperty); }
            set { this.SetValue(ViewHeightProperty, value); }
        }

        public LabelMode LabelMode
        {
            get { return (LabelMode)GetValue(LabelModeProperty); }
            set { SetValue(LabelModePropertyKey, value); }
        }

        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// Indexes the first selected object without a check, so callers test for an empty
        /// selection first, as RefreshMarkDownScrollViewer does.
        /// </summary>
        private IPropertyItemObject SelectedObject => this.CurrentItem.SelectedObjects[0];

        /// <summary>
        /// When the "MarkDownOptions" entry is absent or of another type, a fresh MarkDownOptions
        /// with its own defaults is returned, so callers never get null.
        /// </summary>
        private MarkDownOptions ComputeOptions(IPropertyItemObject propertyItem)
        {
            if (propertyItem.Metadata.TryGetValue("MarkDownOptions", out object propertyValue))
            {
                if (propertyValue is MarkDownOptions options)
                {
                    return options;
                }
            }

            return new MarkDownOptions();
        }

        private void OnChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            // Dispatcher.Invoke runs the refresh synchronously on the thread that owns the control
            // and blocks the raising thread until it finishes, so the event may be raised from
            // another thread.
            this.Dispatcher.Invoke(this.RefreshPropertyItem);
        }

        private void OnMetadataChanged(object sender, EventArgs e)
        {
            // Metadata changes reapply layout only; Value and ViewHeight are not reread here.
            RefreshMarkDownScrollViewer();
        }

        private void RefreshMarkDownScrollViewer()
        {
            if (!this.CurrentItem.SelectedObjects.Any())
            {
                return;
            }

            MarkDownOptions options = this.ComputeOptions(this.SelectedObject);
            this.ShowDisplayName = options.ShowDisplayName;
            // The label shows only when the options ask for the display name; otherwise LabelMode
            // None removes it.
            this.LabelMode = this.ShowDisplayName ? LabelMode.Default : LabelMode.None;
            if (options.ShowBorder)
            {
                this.BorderThickness = new Thickness(1);
                // Thickness(3, 0, 3, 5) is left, top, right, bottom: 3 on each side, nothing on
                // top and 5 below.
                this.Padding = new Thickness(3, 0, 3, 5);
            }
            else
            {
                this.BorderThickness = new Thickness(0);
                this.Padding = new Thickness(0);
            }

            this.MaxHeight = options.MaxHeight;
        }


        private void RefreshPropertyItem()
        {
            if (this.CurrentItem == null)
            {
                return;
            }

            IPropertyItemObject firstObject = this.CurrentItem.SelectedObjects.FirstOrDefault();

            if (firstObject == null)
            {
                return;
            }

            // A null or non-string value leaves Value null.
            this.Value = firstObject.Value as string;

            MarkDownOptions options = this.ComputeOptions(firstObject);
            this.ShowDisplayName = options.ShowDisplayName;

            // ViewHeight changes only when the "MarkDownItemEditor.ViewHeight" entry holds an int;
            // otherwise the previous height stays.
            if (this.CurrentItem.SelectedObjects[0].Metadata.TryGetValue("MarkDownItemEditor.ViewHeight", out object viewHeightObj))
            {
                if (viewHeightObj is int viewHeight)
                {
                    this.ViewHeight = viewHeight;
                }
            }
        }
    }
}
