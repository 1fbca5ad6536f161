namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Selects one template for the selected item of a combo box and another one for the items of its drop-down list.
    /// </summary>
    public class ComboBoxItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> for the selected item.
        /// </summary>
        public DataTemplate SelectedTemplate { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> for the items of the drop-down list.
        /// </summary>
        public DataTemplate DropDownTemplate { get; set; }

        /// <summary>
        /// Selects the drop-down template if the container lies within a <see cref="ComboBoxItem"/>, otherwise the selected template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only items inside the drop-down list are hosted in a ComboBoxItem. The selection box
            // is not, so it gets SelectedTemplate.
            if (GetVisualParent<ComboBoxItem>(container) == null)
            {
                return this.SelectedTemplate;
            }

            return this.DropDownTemplate;
        }

        /// <summary>
        /// Walks up the visual tree starting at the given element and returns the first element of type <typeparamref name="T"/>.
        /// </summary>
        public static T GetVisualParent<T>(DependencyObject child) where T : Visual
        {
            // The starting element itself is returned if it is already of type T.
            while (child != null && !(child is T))
            {
                child = VisualTreeHelper.GetParent(child);
            }

            // Returns null when the root is reached without a match, or when child is null.
            return child as T;
        }
    }
}
