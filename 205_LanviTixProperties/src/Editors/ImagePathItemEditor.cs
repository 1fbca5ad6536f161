namespace LanviTix.Properties.Editors
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Utils.Images;

    /// <summary>
    /// Defines an editor for <see cref="IPropertyItem"/> objects which use an <see cref="ImagePath"/> value.
    /// </summary>
    [StyleTypedPropertyAttribute(Property = "ItemContainerStyle", StyleTargetType = typeof(LanviTix.Properties.Grid.PropertyItem))]
    public class ImagePathItemEditor : Control, IStylablePropertyItemEditor
    {
        /// <summary>
        /// Identifies the <see cref="ImagePath"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey ImagePathPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ImagePath), typeof(ImagePath), typeof(ImagePathItemEditor), new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="ImagePath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ImagePathProperty = ImagePathPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(ImagePathItemEditor), new PropertyMetadata(Editors.LabelMode.Default));

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register(nameof(ViewMode), typeof(PropertyViewMode), typeof(ImagePathItemEditor), new PropertyMetadata(PropertyViewMode.PropertyGrid));

        /// <summary>
        /// Initializes static members of the <see cref="ImagePathItemEditor"/> class.
        /// </summary>
        static ImagePathItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImagePathItemEditor), new FrameworkPropertyMetadata(typeof(ImagePathItemEditor)));
        }

        /// <summary>
        /// Gets or sets a value indicating whether the editor supports multi selection.
        /// </summary>
        public bool MultiSelectionSupport
        {
            // Always false; only the first selected object's value is shown.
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
        /// Gets or sets the display mode.
        /// </summary>
        public PropertyViewMode ViewMode
        {
            get => (PropertyViewMode)this.GetValue(ViewModeProperty);

            set => this.SetValue(ViewModeProperty, value);
        }

        /// <summary>
        /// Gets or sets the image source.
        /// </summary>
        public ImagePath ImagePath
        {
            get => (ImagePath)this.GetValue(ImagePathProperty);

            set => this.SetValue(ImagePathPropertyKey, value);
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
        /// Loads the property item.
        /// </summary>
        /// <param name="propertyItem">The property item.</param>
        public void Load(IPropertyItem propertyItem)
        {
            this.CurrentItem = propertyItem;

            // Only value changes are watched; metadata changes do not refresh this editor.
            this.CurrentItem.ObjectValueChanged += this.OnObjectValueChanged;

            this.RefreshPropertyItem();
        }

        /// <summary>
        /// Closes the connection to the <see cref="IPropertyItem" />.
        /// </summary>
        public void Close()
        {
            // Safe to call twice or before Load, unlike the other image editors.
            if (this.CurrentItem == null)
            {
                return;
            }

            this.CurrentItem.ObjectValueChanged -= this.OnObjectValueChanged;

            this.CurrentItem = null;

            // With CurrentItem null this clears ImagePath, so no stale image stays shown.
            this.RefreshPropertyItem();
        }

        /// <summary>
        /// Occurs when the object value has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyItemObjectValueChangedEventArgs" /> instance containing the event data.</param>
        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            this.RefreshPropertyItem();
        }

        /// <summary>
        /// Refreshes the item.
        /// </summary>
        [SuppressMessage("Style", "RCS1261:Remove 'else' clause and move its content after 'if' block", Justification = "Complete if - else cascade is more readable")]
        [SuppressMessage("Design", "RCS1159:Use a logging framework.", Justification = "Logging currently not supported.")]
        private void RefreshPropertyItem()
        {
            if (this.CurrentItem == null)
            {
                this.ImagePath = null;
                return;
            }

            // A value that is not an ImagePath results in null, which shows no image instead of
            // throwing.
            this.ImagePath = this.CurrentItem.SelectedObjects[0].Value as ImagePath;
        }
    }
}
