namespace BelneVel.MadaConfiguration
{
    using System;

    /// <summary>
    /// Marks a class whose members are never null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    internal sealed class NotNullStructureAttribute : Attribute
    {
    }
}
