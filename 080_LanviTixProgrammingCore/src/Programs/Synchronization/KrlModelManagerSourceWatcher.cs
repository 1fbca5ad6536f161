/*
 * Tracks edits made in the KRL editor to non-default sources of the model manager and marks the
 * matching program as having newer KRL. The constructor subscribes to the model manager's
 * ActiveSourceChanged event. Each time a module that maps to a managed program switches to a
 * non-default source, that source's Changed event is subscribed and the source is stored under its
 * file path. A later text change moves a Synchronized program to KrlIsNewer. Both handlers do
 * nothing while the program manager is updating, so the manager's own synchronization does not
 * mark programs. Dispose detaches every subscription.
 */
using KrlModelManager = BelneVel.Krl2.Contracts.IKrlModelSourceManager;

using BelneVel.Krl2.Contracts;

using System.Collections.Generic;

namespace LanviTix.ProgrammingCore.Programs.Synchronization
{
    /// <summary>
    /// Watches changes of KRL sources of the model manager,
    /// which can be accessed via <see cref="ProgramManager.KrlModelManager"/>,
    /// e.g. updates the synchronization state of programs from <see cref="SynchronizationState.Synchronized"/> to
    /// <see cref="SynchronizationState.KrlIsNewer"/> if the program's KRL source was changed in the Krl Programming Editor.
    /// </summary>
    internal class KrlModelManagerSourceWatcher : System.IDisposable
    {
        private readonly ProgramManager programManager;
        /// <summary>
        /// Keyed by model manager file path, with one entry per path at most. Only non-default
        /// sources are stored, and each stored source has this watcher's text handler attached.
        /// </summary>
        private readonly IDictionary<string, KrlModelSourceData> registeredSources;

        private bool disposed;

        public KrlModelManagerSourceWatcher(ProgramManager programManager)
        {
            this.programManager = programManager;

            this.registeredSources = new Dictionary<string, KrlModelSourceData>();

            // The model manager's event holds a reference to this watcher until Dispose detaches
            // it.
            this.programManager.KrlModelManager.ActiveSourceChanged += OnActiveSourceChanged;
        }

        public void Dispose()
        {
            Dispose(true);

            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing. A call with disposing false skips the cleanup but still
            // marks the instance as disposed.
            if (!disposed && disposing)
            {
                this.programManager.KrlModelManager.ActiveSourceChanged -= OnActiveSourceChanged;

                // Detaches from each stored source before the dictionary is cleared, so none of
                // them can reach this watcher afterwards.
                foreach (var data in registeredSources.Values)
                {
                    data.Source.Changed -= OnActiveSourceTextChanged;
                }

                registeredSources.Clear();
            }

            disposed = true;
        }

        private void OnActiveSourceChanged(object sender, ActiveSourceChangedEventArgs e)
        {
            // Source switches caused by the manager's own update are ignored, and no registration
            // is added or removed for them.
            if (this.programManager.IsUpdating)
            {
                return;
            }

            // Returns null when the path is outside the lazy model or no managed program matches
            // it. The event is then ignored.
            var program = GetProgramByModelManagerPath(e.FilePath);
            if (program == null)
            {
                return;
            }

            // The previous source for this path is detached and removed first. The Add call below
            // would throw on a duplicate key, and the old source would otherwise keep notifying.
            if (registeredSources.TryGetValue(e.FilePath, out var data))
            {
                data.Source.Changed -= OnActiveSourceTextChanged;

                registeredSources.Remove(e.FilePath);
            }

            // Switching back to the default source leaves nothing registered for the path. Edits
            // to the default source therefore never change the program's state.
            var isDefaultSource = IsDefaultSource(e.FilePath, e.ActiveSource);
            if (!isDefaultSource)
            {
                data = new KrlModelSourceData(e.ActiveSource, program);
                data.Source.Changed += OnActiveSourceTextChanged;

                registeredSources.Add(e.FilePath, data);
            }
        }

        private bool IsDefaultSource(string filePath, IKrlSource source)
        {
            // The static Object.Equals call accepts null on either side and uses the default
            // source's own Equals override.
            return System.Object.Equals(programManager.KrlModelManager.GetDefaultSource(filePath), source);
        }

        private void OnActiveSourceTextChanged(object sender, KrlSourceChangedEventArgs e)
        {
            if (this.programManager.IsUpdating)
            {
                return;
            }

            // The lookup uses the file path from the event arguments, not the sender. Edits on a
            // source whose registration was replaced or removed are ignored.
            if (!registeredSources.TryGetValue(e.FilePath, out var data))
            {
                return;
            }

            // Only Synchronized programs are changed. Programs that are already KrlIsNewer or
            // ProgramIsNewer keep their state.
            if (data.Program.SynchronizationState == SynchronizationState.Synchronized)
            {
                data.Program.ForceKrlIsNewer();
            }
        }
        private IManagedProgram GetProgramByModelManagerPath(string modelManagerPath)
        {
            var lazyLoadingModel = programManager.GetLazyKrlModel();
            // The path counts as part of the lazy model when it begins with the model's path. This
            // uses string.StartsWith(string), which compares with the current culture.
            if (modelManagerPath.StartsWith(lazyLoadingModel.Path))
            {
                var module = programManager.KrlModelManager.GetModule(modelManagerPath, false);

                // A path without a module yields null, and the caller treats that the same way as
                // a path outside the lazy model.
                return module != null ? ProgramManagerExtensions.GetProgram(programManager, module) : null;
            }

            return null;
        }
    }
}
