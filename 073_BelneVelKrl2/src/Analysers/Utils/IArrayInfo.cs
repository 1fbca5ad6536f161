namespace BelneVel.Krl2.Analysers.Utils
{
    /// <summary>
    /// Array dimensions and sizes for a declared object; for RealVar[3,2], Dimensions is 2 and
    /// GetSize(0) is 3.
    /// </summary>
    interface IArrayInfo
    {
        /// <summary>
        /// Gets the the number of dimensions of the declarated object (i.e. RealVar[3,2] is 2).
        /// </summary>
        int Dimensions { get; }

        /// <summary>
        /// Returns the size of a specific dimension.
        /// </summary>
        /// <param name="dimension">
        /// The dimension for which the size should be returned.
        /// </param>
        /// <returns>
        /// Returns the size of the dimension if successful, otherwise -1.
        /// </returns>
        int GetSize(int dimension);
    }
}
