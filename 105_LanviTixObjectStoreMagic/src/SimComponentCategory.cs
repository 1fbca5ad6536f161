namespace LanviTix.ObjectStoreMagic
{
    /// <summary>
    /// This enum specifies the category value for a node.
    /// </summary>
    internal enum SimComponentCategory
    {
        /// <summary>
        /// The values are spaced by 10, which leaves room for new categories between the existing
        /// ones.
        /// </summary>
        NormalObject = 0,
        Controllers = 10,
        WorkpiecePositioners = 20,
        LinearUnits = 30,
        Robots = 40
    }
}
