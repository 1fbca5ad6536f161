// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Describes one property entry of the host's component editor layout.</summary>
    public class PropertyDescription
    {
        public PropertyDescription(int id, bool isVisible, string name, string displayName, int order, string category, object defaultValue, bool isReadOnly, object editor, object tag)
        {
            Id = id;
            IsVisible = isVisible;
            Name = name;
            DisplayName = displayName;
            Order = order;
            Category = category;
            DefaultValue = defaultValue;
            IsReadOnly = isReadOnly;
            Editor = editor;
            Tag = tag;
        }

        public int Id { get; }

        public bool IsVisible { get; }

        public string Name { get; }

        public string DisplayName { get; }

        public int Order { get; }

        public string Category { get; }

        public object DefaultValue { get; }

        public bool IsReadOnly { get; }

        public object Editor { get; }

        public object Tag { get; }
    }
}
