namespace Landalia.TechnologyCore
{
    /// <summary>
    /// A structure holding information about a robot base.
    /// </summary>
    /// <seealso cref="IBase"/>
    public struct Base : IBase
    {
        #region Implementation of IBase

        /// <inheritdoc />
        public int Index { get; set; }

        /// <inheritdoc />
        public string Name { get; set; }

        #endregion
    }
}
