// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>
    /// Collects changes into one step of the host's undo stack, closed when the scope is disposed. The stand-in
    /// host keeps no undo stack: the changes are taken and let go.
    /// </summary>
    public sealed class UndoScope : IDisposable
    {
        private UndoScope()
        {
        }

        public static UndoScope CreateNew() => new UndoScope();

        public void AddChange(IUndoChange change)
        {
        }

        public void Dispose()
        {
        }
    }
}
