namespace LanviTix.Properties.Editors
{
    using System.Collections.Generic;
    using System.Linq;
    using LanviTix.Properties.Editors.ItemContainer;

    public partial class MultiTextBoxEditor
    {
        /// <summary>
        /// Values that are adaptable descriptors raise the edited item's value change when they
        /// change, as the container editor does for its children.
        /// </summary>
        private void SetupOnPropertyChanged()
        {
            foreach (var obj in CurrentItem.SelectedObjects)
            {
                if (!(obj.Value is IMultiTextBoxData data) || !(data.Values is IEnumerable<object> values))
                {
                    continue;
                }

                foreach (var property in values.OfType<AdaptablePropertyDescriptor>())
                {
                    property.OnPropertyValueChanged(CurrentItem.RaiseValueChanged);
                }
            }
        }
    }
}
