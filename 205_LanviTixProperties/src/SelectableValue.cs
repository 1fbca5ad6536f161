/*
 * Immutable option for a selection list: a value, its display text, whether it starts selected and
 * whether it may be edited. The three-argument constructor sets IsEditable to true, and ToString
 * leaves IsEditable out.
 */
namespace LanviTix.Properties
{
    public class SelectableValue
    {
        public SelectableValue(object value, string displayName, bool isSelected)
            : this(value, displayName, isSelected, true)
        {
        }

        public SelectableValue(object value, string displayName, bool isSelected, bool isEditable)
        {
            Value = value;
            DisplayName = displayName;
            IsSelected = isSelected;
            IsEditable = isEditable;
        }

        public string DisplayName { get; }

        public object Value { get; }

        public bool IsSelected { get; }

        public bool IsEditable { get; }

        /// <exclude />
        public override string ToString()
        {
            return $"DisplayName: {DisplayName}, Value: {Value}, IsSelected: {IsSelected}";
        }
    }
}
