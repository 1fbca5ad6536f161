/// <summary>
/// The Cartesian position records of the 8.4 kernel, done in managed code on their layout
/// (x, y, z, a, b, c, status, turn, then the external axes E1 to E6 at offset 56).
/// </summary>
internal static unsafe class NativeMethods
{
    public static void* New(uint size) => Module1.@new(size);

    public static void Delete(void* p) => Module1.delete(p);

    /// <summary>
    /// Marker of a value not set.
    /// </summary>
    public static double DInvalid() => double.MaxValue;

    public static int IInvalid() => int.MaxValue;

    public static CCartesianPosition* ConstructCartesianPosition(
        CCartesianPosition* p, double x, double y, double z, double a, double b, double c, int status, int turn,
        double e1, double e2, double e3, double e4, double e5, double e6)
    {
        double* v = (double*)p;
        v[0] = x;
        v[1] = y;
        v[2] = z;
        v[3] = a;
        v[4] = b;
        v[5] = c;
        ((int*)(v + 6))[0] = status;
        ((int*)(v + 6))[1] = turn;
        v[7] = e1;
        v[8] = e2;
        v[9] = e3;
        v[10] = e4;
        v[11] = e5;
        v[12] = e6;
        return p;
    }

    public static CCartesianPosition* ConstructCartesianPosition(CCartesianPosition* p, CCartesianPosition* source)
    {
        *p = *source;
        return p;
    }
}
