using LanviTix.ProgrammingCore.Statements;

using System;

namespace LanviTix.ProgrammingCore.Programs.Synchronization
{
    /// <summary>
    /// Encapsulates the context of updating the program managed within an update context.
    /// i.e. it is used to signalize subscribers that originate from the program manager e.g.
    /// to not react e.g. on file changed events, because of the running synchronization process of the program manager
    /// (e.g. synchronization of source to model).
    /// </summary>
    internal class ProgramManagerUpdatingContext
    {
        /// <summary>
        /// Saving or closing a layout counts as updating too, so watchers stay passive during those
        /// phases even with no update context open.
        /// </summary>
        public bool IsUpdating => IsUpdateContextActive || IsClosingLayout || IsSavingLayout;

        public bool IsSavingLayout => ApplicationEvents.IsSavingLayout;

        public bool IsClosingLayout => ApplicationEvents.IsClosingLayout;

        private bool IsUpdateContextActive { get; set; }

        /// <summary>
        /// Contexts do not nest: disposing any one context sets the flag back to false, even if
        /// another is still open.
        /// </summary>
        public IDisposable Update() => new UpdatingContext(this);

        private class UpdatingContext : IDisposable
        {
            private readonly ProgramManagerUpdatingContext owner;

            public UpdatingContext(ProgramManagerUpdatingContext owner)
            {
                this.owner = owner;
                owner.IsUpdateContextActive = true;
            }

            public void Dispose()
            {
                owner.IsUpdateContextActive = false;
            }
        }
    }
}
