/*
 * A display name attribute whose constructor text serves as a key, usable only on classes,
 * properties, methods and events: every read of DisplayName passes that key and the stored
 * resource type to LocalizedText.Get and returns its result.
 */
namespace BelneVel.CoreUtil.Attributes
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Display name read from a resources class by its key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Event)]
    public sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly Type resourceObjectType;

        public LocalizedDisplayNameAttribute(string displayName, Type resourceObjectType)
            : base(displayName)
        {
            this.resourceObjectType = resourceObjectType;
        }

        public override string DisplayName => LocalizedText.Get(this.DisplayNameValue, this.resourceObjectType);
    }
}
