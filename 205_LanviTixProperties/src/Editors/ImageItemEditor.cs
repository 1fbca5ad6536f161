namespace LanviTix.Properties.Editors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>
    /// Defines an editor for <see cref="IPropertyItem"/> objects which use <see cref="Uri"/> or <see cref="Image"/> values.
    /// </summary>
    [StyleTypedPropertyAttribute(Property = "ItemContainerStyle", StyleTargetType = typeof(LanviTix.Properties.Grid.PropertyItem))]
    public class ImageItemEditor : Control, IStylablePropertyItemEditor, IPropertyItemEditorRefresh
    {
        /// <summary>
        /// Identifies the <see cref="Source"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(nameof(Source), typeof(object), typeof(ImageItemEditor), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="MaxImageHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxImageHeightProperty = DependencyProperty.Register(nameof(MaxImageHeight), typeof(double), typeof(ImageItemEditor), new PropertyMetadata(double.PositiveInfinity));

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(ImageItemEditor), new PropertyMetadata(Editors.LabelMode.Default));

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register(nameof(ViewMode), typeof(PropertyViewMode), typeof(ImageItemEditor), new PropertyMetadata(PropertyViewMode.PropertyGrid));

        /// <summary>
        /// Initializes static members of the <see cref="ImageItemEditor"/> class. 
        /// </summary>
        static ImageItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageItemEditor), new FrameworkPropertyMetadata(typeof(ImageItemEditor)));
        }

        /// <summary>
        /// Gets or sets a value indicating whether the editor supports multi selection.
        /// </summary>
        public bool MultiSelectionSupport
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the current item.
        /// </summary>
        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// Gets the selected object.
        /// </summary>
        private IPropertyItemObject SelectedObject => this.CurrentItem?.SelectedObjects[0];

        /// <summary>
        /// Gets or sets the display mode.
        /// </summary>
        public PropertyViewMode ViewMode
        {
            get => (PropertyViewMode)this.GetValue(ViewModeProperty);

            set => this.SetValue(ViewModeProperty, value);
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

            this.RefreshImage();
        }

        /// <summary>
        /// Closes the connection to the <see cref="IPropertyItem" />.
        /// </summary>
        public void Close()
        {
            // Like IconItemEditor, Close throws if no item is loaded.
            this.CurrentItem.ObjectValueChanged -= this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged -= this.OnMetadataChanged;

            this.CurrentItem = null;

            this.RefreshImage();
        }

        /// <summary>
        /// Occurs when the metadata has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnMetadataChanged(object sender, EventArgs e)
        {
            this.RefreshImage();
        }

        /// <summary>
        /// Occurs when the object value has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyItemObjectValueChangedEventArgs" /> instance containing the event data.</param>
        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            this.RefreshImage();
        }

        /// <summary>
        /// Implements <see cref="IPropertyItemEditorRefresh.Refresh"/> which is called when the bound entry should manually be refreshed.
        /// </summary>
        public void Refresh()
        {
            this.RefreshImage();
        }

        /// <summary>
        /// Gets or sets the maximum height of the image.
        /// </summary>
        public double MaxImageHeight
        {
            get => (double)this.GetValue(MaxImageHeightProperty);

            set => this.SetValue(MaxImageHeightProperty, value);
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
        /// Gets or sets the image source for the <see cref="ImageItemEditor" />.
        /// </summary>
        public object Source
        {
            get => this.GetValue(SourceProperty);

            set => this.SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Refreshes the image.
        /// </summary>
        private void RefreshImage()
        {
            // Reached after Close; clearing the source and restoring the default label leaves no
            // image from the previous item.
            if (this.SelectedObject == null)
            {
                this.Source = null;
                this.LabelMode = Editors.LabelMode.Default;
                return;
            }

            // Uri values are turned into an ImageSource; any other value, such as an ImageSource,
            // is passed to Source unchanged.
            this.Source = this.SelectedObject.Value is Uri uri
                ? new ImageSourceConverter().ConvertFrom(uri)
                : this.SelectedObject.Value;

            bool showLabel;
            // The label shows only if "ShowDisplayName" is present and is the boolean true; a
            // missing key or another type hides it.
            showLabel = this.SelectedObject.Metadata.TryGetValue("ShowDisplayName", out object obj) && obj is bool && (bool)obj;
            this.LabelMode = showLabel ? Editors.LabelMode.Default : Editors.LabelMode.None;

            // "MaxImageHeight" must be a boxed double; any other type or a missing key means no
            // height limit.
            this.MaxImageHeight = this.SelectedObject.Metadata.TryGetValue("MaxImageHeight", out obj) && obj is double d ? d : double.PositiveInfinity;
        }
    }
}
