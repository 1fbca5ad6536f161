namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;

    /// <summary>
    /// Marks a property that <see cref="IExtendedContainer.BuildUp"/> sets from the container.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DependencyAttribute : Attribute
    {
    }
}
