namespace BelneVel.Krl2.Compare
{
    using System.Collections.Generic;

    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Document;

    /// <summary>
    /// The IMergeElementDescription provides all functionalities that are necessary to be able to describe the merge
    /// of the specific nodes.
    /// </summary>
    public interface IMergeElementDescription
    {
        /// <summary>
        /// Gets the merge action that should be performed to merge the two trees.
        /// </summary>
        MergeAction Action { get; }

        /// <summary>
        /// Gets the textual representation of the action.
        /// </summary>
        string ActionDescription { get; }

        /// <summary>
        /// Gets the child elements of the merge description.
        /// </summary>
        IList<IMergeElementDescription> ChildElements { get; }

        /// <summary>
        /// Gets the destination nodes.
        /// </summary>
        IKrlNode Destination { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the element is enabled.
        /// Enable/disable are required for optionally merges of changes.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets the source node.
        /// </summary>
        IKrlNode Source { get; }

        /// <summary>
        /// Gets the TextDocument of the destination node.
        /// </summary>
        TextDocument DestinationDocument { get; }

        /// <summary>
        /// Gets the TextDocument of the source node.
        /// </summary>
        TextDocument SourceDocument { get; }

        /// <summary>
        /// Executes the merge operation.
        /// </summary>
        void Execute();

        /// <summary>
        /// Gets the relevant object from source or destination, depending of which not null.
        /// </summary>
        IKrlNode GetRelevantObject();

        /// <summary>
        /// Gets the relevant object from source or destination, depending of which not null.
        /// </summary>
        T GetRelevantObject<T>() where T : class;
    }
}
