/// <summary>
/// Markers of the 8.2 kernel for values not set.
/// </summary>
internal static class CMadaWForCSharp
{
    public static double DInvalid() => NativeMethods.DInvalid();

    public static int IInvalid() => NativeMethods.IInvalid();
}
