namespace BelneVel.Krl2.Compare
{
    /// <summary>
    /// Creates the comparers of this assembly for callers outside it.
    /// </summary>
    public static class ComparerFactory
    {
        public static IDatFileComparer CreateDatFileComparer()
        {
            return new DatFileComparer();
        }
    }
}
