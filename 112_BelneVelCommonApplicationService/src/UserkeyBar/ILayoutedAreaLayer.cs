namespace BelneVel.Common.ApplicationServices.UserkeyBar
{
    /// <summary>
    /// The basic interface to a layer assigned to a <see cref="IUserkey"/>.
    /// </summary>
    public interface ILayoutedAreaLayer
    {
        /// <summary>
        /// Clears a particular layout area.
        /// </summary>
        /// <param name="position">The position of the area.</param>
        void Clear(LayoutPosition position);

        /// <summary>
        /// Clears all settings and resources assigned to this layer
        /// </summary>
        void ClearAll();

        /// <summary>
        /// Determines if the layout position is used by a rendering object placed in this layer.
        /// </summary>
        /// <param name="position">The position to check.</param>
        /// <returns>True if the position is occupied with an existing object.</returns>
        bool IsOccupied(LayoutPosition position);

        /// <summary>
        /// Determines if this layer is empty or not.
        /// </summary>
        bool IsEmpty { get; }
    }
}
