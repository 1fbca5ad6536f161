/*
 * Immutable pair of a display string and a description object of any type, stored without
 * validation.
 */
namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    internal class ContentValue
    {
        public ContentValue(string value, object description)
        {
            Value = value;
            Description = description;
        }

        public string Value { get; }

        public object Description { get; }
    }
}
