namespace System.Runtime.CompilerServices
{
    // Lets the C# compiler emit records and init accessors for net48.
    internal static class IsExternalInit
    {
    }
}
