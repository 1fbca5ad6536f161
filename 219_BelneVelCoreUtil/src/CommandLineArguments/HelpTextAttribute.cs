namespace BelneVel.CoreUtil.CommandLineArguments
{
    using System;

    /// <summary>
    /// Help text of an argument: the key of a translated text, and the text used when the key is
    /// empty or not found.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class HelpTextAttribute : Attribute
    {
        public HelpTextAttribute(string resourceKey, string description)
        {
            this.ResourceKey = resourceKey;
            this.Description = description;
        }

        public string ResourceKey { get; }

        public string Description { get; }
    }
}
