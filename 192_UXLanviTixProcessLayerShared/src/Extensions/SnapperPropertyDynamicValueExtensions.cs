using System;
using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    /// <summary>
    /// The untyped read of a snapper property that 021's version calls without a type argument:
    /// the value as stored (null when the property is missing), used with its runtime type.
    /// </summary>
    public static class SnapperPropertyDynamicValueExtensions
    {
        public static dynamic GetPropertyValueOrDefault(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName)
        {
            return propertyContainer.GetPropertyValue(propertyName);
        }
    }
}
