using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    /// <summary>
    /// Fluent value setting on <see cref="Create3D.IProperty"/>.
    /// </summary>
    public static class PropertyValueExtensions
    {
        /// <summary>
        /// Sets the value (converted to the property's type like <see cref="PropertyExtensions.SetValueTypeSafe{T}"/>)
        /// and returns the property, e.g. to give a newly added property its default.
        /// </summary>
        public static Create3D.IProperty AddValue(this Create3D.IProperty property, object value)
        {
            property.SetValueTypeSafe(value);
            return property;
        }
    }
}
