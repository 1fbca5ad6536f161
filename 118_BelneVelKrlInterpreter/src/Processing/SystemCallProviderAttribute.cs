using System;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>Defines that the specified class contains system calls.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SystemCallProviderAttribute : Attribute
    {
    }
}
