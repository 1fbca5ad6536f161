namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Compiler attribute (built into newer frameworks, missing on net48): among applicable overloads the
    /// one with the higher priority is chosen.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    internal sealed class OverloadResolutionPriorityAttribute : Attribute
    {
        public OverloadResolutionPriorityAttribute(int priority)
        {
            this.Priority = priority;
        }

        public int Priority { get; }
    }
}
