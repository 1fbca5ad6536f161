// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>
    /// Collects changes into one step of the host's undo stack: the step is closed when the scope is disposed,
    /// and one undo takes back all its changes (in reverse order).
    /// </summary>
    public sealed class UndoScope : IDisposable
    {
        private static readonly List<UndoScope> UndoStack = new List<UndoScope>();

        private readonly List<IUndoChange> changes = new List<IUndoChange>();

        private UndoScope()
        {
        }

        /// <summary>The closed steps, the latest last.</summary>
        public static IReadOnlyList<UndoScope> Steps => UndoStack;

        public IReadOnlyList<IUndoChange> Changes => this.changes;

        public static UndoScope CreateNew() => new UndoScope();

        /// <summary>Takes back the latest step; false when there is none.</summary>
        public static bool UndoLast()
        {
            if (UndoStack.Count == 0)
            {
                return false;
            }

            UndoScope last = UndoStack[UndoStack.Count - 1];
            UndoStack.RemoveAt(UndoStack.Count - 1);
            for (int i = last.changes.Count - 1; i >= 0; i--)
            {
                last.changes[i].Undo();
            }

            return true;
        }

        public void AddChange(IUndoChange change)
        {
            if (change != null)
            {
                this.changes.Add(change);
            }
        }

        public void Dispose()
        {
            if (this.changes.Count > 0 && !UndoStack.Contains(this))
            {
                UndoStack.Add(this);
            }
        }
    }
}
