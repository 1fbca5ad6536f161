namespace BelneVel.Update.PackageUtils.Parsing
{
    /// <summary>
    /// One "key=value" line of a section.
    /// </summary>
    public class IniFileElement
    {
        public IniFileElement(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }

        public string Value { get; }
    }
}
