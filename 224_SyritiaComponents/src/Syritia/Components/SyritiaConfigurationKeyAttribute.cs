using System;

namespace Syritia.Components
{
    /// <summary>
    /// Marks the properties that identify a list item: a user item replaces the application item with the same key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SyritiaConfigurationKeyAttribute : Attribute
    {
    }
}
