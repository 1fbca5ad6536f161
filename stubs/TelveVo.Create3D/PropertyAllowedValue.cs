// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>One value a list property may take.</summary>
    public partial class PropertyAllowedValue : IAllowedValue
    {
        public PropertyAllowedValue(object value, string name, string localizedName)
        {
            this.Value = value;
            this.Name = name;
            this.LocalizedName = localizedName;
        }

        public object Value { get; set; }

        public string Name { get; set; }

        public string LocalizedName { get; set; }

        /// <summary>An allowed value filled by an object initializer (021).</summary>
        public PropertyAllowedValue()
        {
        }
    }
}
