// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public static class CollisionDetectorExtensions
    {
        /// <summary>Sets a setting of the detector (a property of that name, made when missing).</summary>
        public static IProperty SetPropertyValue(this ICollisionDetector detector, string name, object value)
        {
            IProperty property = detector.GetProperty(name)
                ?? detector.CreateProperty(value?.GetType() ?? typeof(object), PropertyConstraintType.Generic, name);
            property.Value = value;
            return property;
        }
    }
}
