namespace LanviTix.Properties
{
    /// <summary>
    /// One value a property may take, with the name shown for it and an optional description.
    /// </summary>
    public class AllowedValue
    {
        public AllowedValue(object value, string displayName, string description = null)
        {
            this.Value = value;
            this.DisplayName = displayName;
            this.Description = description;
        }

        public object Value { get; }

        public string DisplayName { get; }

        public string Description { get; }

        public override string ToString() => this.DisplayName;
    }
}
