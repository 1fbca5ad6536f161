using TelveVo.Create3D;

namespace LanviTix.Properties
{
    /// <summary>
    /// Fluent forms of <see cref="PropertySetup"/> and the descriptors' settings for callers that
    /// start from a host property or a descriptor they hold.
    /// </summary>
    public static class HostPropertyDescriptorExtensions
    {
        /// <summary>
        /// The descriptor of the host property (see <see cref="PropertySetup.For(IProperty)"/>).
        /// </summary>
        public static SimPropertyDescriptor For(this IProperty property)
        {
            return PropertySetup.For(property);
        }

        /// <summary>
        /// Shows or hides the descriptor's property in the property box.
        /// </summary>
        public static T SetVisibility<T>(this T descriptor, bool isVisible)
            where T : AdaptablePropertyDescriptor
        {
            descriptor.IsVisible = isVisible;
            return descriptor;
        }
    }
}
