namespace BelneVel.Editors.Merge
{
    /// <summary>
    /// Represents a node based on a <see cref="IMergeElement"/> which is part of either 
    /// the <see cref="IMergeElement.Source"/> or <see cref="IMergeElement.Destination"/> texts.
    /// </summary>
    public interface IMergeNode
    {
        /// <summary>
        /// Gets the column.
        /// </summary>
        int Column { get; }

        /// <summary>
        /// Gets the element.
        /// </summary>
        IMergeElement Element { get; }

        /// <summary>
        /// Gets the length to render.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Gets the line.
        /// </summary>
        int Line { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is selected.
        /// </summary>
        bool RenderSelection { get; }
    }
}
