namespace LanviTix.Properties.Editors
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for IconItemEditor.xaml
    /// </summary>
    [StyleTypedPropertyAttribute(Property = "ItemContainerStyle", StyleTargetType = typeof(LanviTix.Properties.Grid.PropertyItem))]
    public partial class IconItemEditor : UserControl, IStylablePropertyItemEditor
    {
        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(IconItemEditor), new PropertyMetadata(Editors.LabelMode.None));

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="SourceHorizontalAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceHorizontalAlignmentProperty = DependencyProperty.Register(nameof(SourceHorizontalAlignment), typeof(HorizontalAlignment), typeof(IconItemEditor), new PropertyMetadata(HorizontalAlignment.Left));

        /// <summary>
        /// Identifies the <see cref="Source"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(nameof(Source), typeof(object), typeof(IconItemEditor), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="SvgSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SvgSourceProperty = DependencyProperty.Register(nameof(SvgSource), typeof(object), typeof(IconItemEditor), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register(nameof(ViewMode), typeof(PropertyViewMode), typeof(IconItemEditor), new PropertyMetadata(PropertyViewMode.PropertyGrid));

        /// <summary>
        /// -1 means no proportion is set; only values in (0,1] set it, and AdjustMainGridHeight
        /// then sizes the image from the grid width.
        /// </summary>
        private double imageHeightProportion = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="IconItemEditor"/> class.
        /// </summary>
        public IconItemEditor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets a value indicating whether the editor supports multi selection.
        /// </summary>
        public bool MultiSelectionSupport
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the display mode.
        /// </summary>
        public PropertyViewMode ViewMode
        {
            get => (PropertyViewMode)this.GetValue(ViewModeProperty);

            set => this.SetValue(ViewModeProperty, value);
        }

        /// <summary>
        /// Gets a value indicating how labels are shown.
        /// </summary>
        /// <value>The label mode.</value>
        public LabelMode LabelMode
        {
            get => (LabelMode)this.GetValue(LabelModeProperty);

            set => this.SetValue(LabelModePropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the image source of a non-svg icon.
        /// </summary>
        public object Source
        {
            get => this.GetValue(SourceProperty);

            set => this.SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the icon.
        /// </summary>
        public HorizontalAlignment SourceHorizontalAlignment
        {
            get => (HorizontalAlignment)this.GetValue(SourceHorizontalAlignmentProperty);

            set => this.SetValue(SourceHorizontalAlignmentProperty, value);
        }

        /// <summary>
        /// Gets or sets the source of a svg icon.
        /// </summary>
        public object SvgSource
        {
            get => this.GetValue(SvgSourceProperty);

            set => this.SetValue(SvgSourceProperty, value);
        }

        /// <summary>
        /// Gets or sets the current item.
        /// </summary>
        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// Gets the selected object.
        /// </summary>
        /// <value>
        /// The selected object.
        /// </value>
        private IPropertyItemObject SelectedObject
        {
            get
            {
                // Shows only the first selected object, matching MultiSelectionSupport being
                // false; null once Close has cleared CurrentItem.
                return this.CurrentItem?.SelectedObjects[0];
            }
        }

        /// <summary>
        /// Loads the property item.
        /// </summary>
        /// <param name="propertyItem">The property item.</param>
        public void Load(IPropertyItem propertyItem)
        {
            this.CurrentItem = propertyItem;

            this.CurrentItem.ObjectValueChanged += this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged += this.OnMetadataChanged;
            this.mainGrid.SizeChanged += this.AdjustMainGridHeight;

            this.RefreshImage();
            this.SetViewMode();
        }

        /// <summary>
        /// Closes the connection to the <see cref="IPropertyItem" />.
        /// </summary>
        public void Close()
        {
            // Close has no null check, so calling it twice or before Load throws.
            this.CurrentItem.ObjectValueChanged -= this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged -= this.OnMetadataChanged;

            this.CurrentItem = null;

            this.mainGrid.SizeChanged -= this.AdjustMainGridHeight;

            // Called after CurrentItem is cleared, which makes RefreshImage clear both sources.
            this.RefreshImage();
        }

        private void AdjustMainGridHeight(object sender, RoutedEventArgs e)
        {
            double icitemImageProportion = this.imageHeightProportion;
            if (icitemImageProportion > 0 && icitemImageProportion <= 1)
            {
                // Width follows the grid, e.g. a 200 px wide grid with proportion 0.25 gives a 50
                // px image.
                this.Image.Width = this.mainGrid.ActualWidth * this.imageHeightProportion;
            }
        }

        private string GetSourceFromSelectedObjectValue()
        {
            if (this.SelectedObject.Value is IconItemData iiData)
            {
                return iiData.Source;
            }

            if (this.SelectedObject.Value is string fsiData)
            {
                return fsiData;
            }

            // Any other value type throws, so this editor may only be bound to IconItemData or
            // string values.
            throw new InvalidCastException("Value must be of type IconItemData or string.");
        }

        /// <summary>
        /// Occurs when the metadata has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnMetadataChanged(object sender, EventArgs e)
        {
            this.RefreshImage();
        }

        /// <summary>
        /// Occurs when the object value has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyItemObjectValueChangedEventArgs"/> instance containing the event data.</param>
        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            this.RefreshImage();
        }

        /// <summary>
        /// Refreshes the image.
        /// </summary>
        private void RefreshImage()
        {
            if (this.SelectedObject == null)
            {
                this.Source = this.SvgSource = null;
                return;
            }

            // Both images are hidden first so only the one chosen below is shown, and neither is
            // shown for an empty value.
            this.SvgImage.Visibility = this.Image.Visibility = Visibility.Hidden;
            if (!string.IsNullOrEmpty(this.SelectedObject?.Value?.ToString()))
            {
                var path = this.GetSourceFromSelectedObjectValue();

                // if full path, the icon is most likely a svg or png
                if (File.Exists(path))
                {
                    // The extension test is case sensitive, so ".SVG" goes to the bitmap Image.
                    if (path.EndsWith(".svg"))
                    {
                        this.SvgSource = path;
                        this.SvgImage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.Source = path;
                        this.Image.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    // if icon path is not found on harddrive, the icon is most likely embedded as a resource,
                    // meaning that it must be a svg because the icon reading mechanism only converts them to svg.
                    this.SvgSource = path;
                    this.SvgImage.Visibility = Visibility.Visible;
                }

                // The alignment is only set when the key is present, and the value must be a
                // HorizontalAlignment or the cast throws.
                if (this.CurrentItem.SelectedObjects[0].Metadata.Keys.Contains(PropertyDescriptorMetadata.IconItemEditorHorizontalAlignmentKey))
                {
                    this.SourceHorizontalAlignment = (HorizontalAlignment)this.CurrentItem.SelectedObjects[0].Metadata[PropertyDescriptorMetadata.IconItemEditorHorizontalAlignmentKey];
                }
            }

            // Multi-extendable items read the proportion from their descriptor metadata, others
            // from the first object's metadata.
            if (this.CurrentItem is Editors.MultiExtendable.MultiExtendablePropertyItem multiExtendablePropertyItem)
            {
                this.SetValuesMultiExtendable(multiExtendablePropertyItem);
            }
            else
            {
                this.SetValuesStandard();
            }
        }

        private void SetImageHeight(
            string imageProportionKey,
            IDictionary<string, object> metadata)
        {
            const double defaultHeightInPixel = 16;
            if (metadata.Keys.Contains(imageProportionKey))
            {
                // The metadata value must be a boxed double; an int throws on this unbox.
                double value = (double)metadata[imageProportionKey];

                // (0,1] is a share of the grid width, above 1 a fixed height in pixels with the
                // fraction cut off, and 0 or below falls back to 16 pixels.
                if (value > 0 && value <= 1)
                {
                    this.imageHeightProportion = value;
                }
                else if (value > 1)
                {
                    this.Image.Height = (int)value;
                }
                else
                {
                    this.Image.Height = defaultHeightInPixel;
                }
            }
        }

        private void SetValuesMultiExtendable(Editors.MultiExtendable.MultiExtendablePropertyItem multiExtendablePropertyItem)
        {
            this.SetImageHeight(
                Editors.MultiExtendable.Extensions.PropertyDescriptorExtensions.MultiExtendableImageProportionKey,
                multiExtendablePropertyItem.Descriptor.Metadata);
        }

        private void SetValuesStandard()
        {
            this.LabelMode = Editors.LabelMode.Default;
            this.SetImageHeight(
                PropertyDescriptorMetadata.IconItemEditorImageProportionKey,
                this.CurrentItem.SelectedObjects[0].Metadata);
        }

        private void SetViewMode()
        {
            switch (this.ViewMode)
            {
                case PropertyViewMode.PropertyGrid:
                case PropertyViewMode.PropertyPanel:
                case PropertyViewMode.QuickInfo:
                    {
                        // All three listed view modes hide the label; other modes keep the current
                        // LabelMode.
                        this.LabelMode = LabelMode.None;
                        break;
                    }
            }
        }
    }
}
