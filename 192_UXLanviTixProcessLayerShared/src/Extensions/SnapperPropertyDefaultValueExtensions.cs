using System;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    /// <summary>
    /// The form 021's version calls without a default: the stored value, or the type's default value when the
    /// container has no such property.
    /// </summary>
    public static class SnapperPropertyDefaultValueExtensions
    {
        public static T GetPropertyValueOrDefaultValue<T>(this TelveVo.Create3D.ISnapperPropertyContainer propertyContainer, String propertyName)
        {
            return propertyContainer.GetPropertyValueOrDefaultValue(propertyName, default(T));
        }
    }
}
