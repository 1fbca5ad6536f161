/*
 * A description attribute whose constructor text serves as a key: every read of Description passes
 * that key and the stored resource type to LocalizedText.Get and returns its result instead of the
 * raw text.
 */
namespace BelneVel.CoreUtil.Attributes
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Description read from a resources class by its key.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly Type resourceObjectType;

        public LocalizedDescriptionAttribute(string displayName, Type resourceObjectType)
            : base(displayName)
        {
            this.resourceObjectType = resourceObjectType;
        }

        public override string Description => LocalizedText.Get(this.DescriptionValue, this.resourceObjectType);
    }
}
