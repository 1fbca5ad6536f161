/*
 * Immutable key/value pair whose string form is only the value.
 */
namespace LanviTix.FieldBus.Behavior
{
    public readonly struct OptionValue
        {
            public OptionValue(string key, object value)
            {
                Key = key;
                Value = value;
            }

            public string Key { get; }

            public object Value { get; }

            public override string ToString()
            {
                // Throws NullReferenceException when Value is null; the key is never part of the
                // text.
                return Value.ToString();
            }
        }
}
