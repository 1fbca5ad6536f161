using System.Collections.Generic;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// A group in the configuration data.
    /// </summary>
    public interface IGroup : IXElement
    {
        /// <summary>
        /// Gets the display name of the group.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets a value indicating whether the object is a KRC group.
        /// </summary>
        bool IsKrcGroup { get; }

        /// <summary>
        /// Gets the system name of the data-supplying DTM.
        /// </summary>
        string SignalProviderSystemName { get; }

        /// <summary>
        /// Gets the child signals of the signal group.
        /// </summary>
        IList<ISignal> Signals { get; }

        /// <summary>
        /// Gets the system name of the signal group.
        /// </summary>
        string SystemName { get; }

        /// <summary>
        /// Adjusts the KRC group signal data.
        /// </summary>
        /// <param name="oldIndex">If offset = 0 , then krcIndex. Otherwise, old index with applied offset</param>
        /// <param name="krcIndex">new krcIndex</param>
        void AdjustKrcData(int oldIndex, int krcIndex);

        /// <summary>
        /// Sets new id
        /// </summary>
        /// <param name="newId">new id</param>
        void SetNewId(string newId);
    }
}
