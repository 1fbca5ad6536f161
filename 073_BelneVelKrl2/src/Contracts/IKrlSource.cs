/*
 * Source text contract with a path, a name, existence and read-only flags, a settable Text and a
 * Changed event. UpdateComplete takes the concrete KrlModel type.
 */
using System;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSource
    {
        event EventHandler<KrlSourceChangedEventArgs> Changed;

        string FilePath { get; }

        bool IsReadOnly { get; }

        bool Exists { get; }

        string Name { get; }

        string Text { get; set; }

        void UpdateComplete(KrlModel model);
    }
}
