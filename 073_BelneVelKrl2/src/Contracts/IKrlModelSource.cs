using System;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Describes a source for a KRL model
    /// </summary>
    public interface IKrlModelSource
    {
        /// <summary>
        /// The path to the file source
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// The text of the model
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Name of the model source.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Event, which occurs if the text of the file changes
        /// </summary>
        event EventHandler Changed;

        /// <summary>
        /// Called once a model has been built from this source.
        /// </summary>
        void UpdateComplete(KrlModel model);
    }
}
