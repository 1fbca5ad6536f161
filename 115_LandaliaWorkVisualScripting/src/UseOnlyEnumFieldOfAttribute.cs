using System;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Marks a script API value that scripts set only with a field of the given enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class UseOnlyEnumFieldOfAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UseOnlyEnumFieldOfAttribute"/> class.
        /// </summary>
        /// <param name="enumType">The enum whose fields scripts may use.</param>
        public UseOnlyEnumFieldOfAttribute(Type enumType)
        {
            this.EnumType = enumType;
        }

        /// <summary>
        /// Gets the enum whose fields scripts may use.
        /// </summary>
        public Type EnumType { get; }
    }
}
