namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;

    /// <summary>
    /// Marks the constructor the container uses; without it the public constructor with the most
    /// parameters is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectionConstructorAttribute : Attribute
    {
    }
}
