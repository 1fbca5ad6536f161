/*
 * Tool observer tied to the object store's solution: when the solution starts closing, the
 * observer disposes itself. The three constructors differ only in which watchers and callbacks
 * they pass to the base class; each one also subscribes to SolutionClosing.
 */
namespace BelneVel.Diff.MergeTools.Execution {
    using System;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;
    using JetBrains.Annotations;
    using BelneVel.Diff.MergeTools.DataContracts;

    internal class MergeToolObserver : ToolObserver {
        private readonly IObjectStore objectStore;

        /// <summary>
        /// The base constructor runs before this null check, so a null store fails only after the
        /// base class has been set up.
        /// </summary>
        public MergeToolObserver([NotNull] IObjectStore objectStore, [NotNull] string tempDirectory, [NotNull] FileWatcher fileWatcher, Action<object, FileProcessFinishedEventArgs> raiseFileMergeFinishedAction)
           : base(tempDirectory, fileWatcher, raiseFileMergeFinishedAction) {
            if (objectStore == null) {
                throw new ArgumentNullException("objectStore");
            }

            this.objectStore = objectStore;
            this.objectStore.Solution.SolutionClosing += this.OnSolutionClosing;
        }

        /// <summary>
        /// Adds a second watcher for the comparison file.
        /// </summary>
        public MergeToolObserver([NotNull] IObjectStore objectStore, [NotNull] string tempDirectory, [NotNull] FileWatcher fileWatcher, FileWatcher comparisonFileWatcher, Action<object, FileProcessFinishedEventArgs> raiseFileMergeFinishedAction)
              : base(tempDirectory, fileWatcher, comparisonFileWatcher, raiseFileMergeFinishedAction) {
            if (objectStore == null) {
                throw new ArgumentNullException("objectStore");
            }

            this.objectStore = objectStore;
            this.objectStore.Solution.SolutionClosing += this.OnSolutionClosing;
        }

        /// <summary>
        /// Also passes the save callback, for example one built by
        /// ExternalToolHelper.CreateSaveChangesAction.
        /// </summary>
        public MergeToolObserver([NotNull] IObjectStore objectStore, [NotNull] string tempDirectory, [NotNull] FileWatcher fileWatcher, FileWatcher comparisonFileWatcher, Action<bool> saveChangesAction, Action<object, FileProcessFinishedEventArgs> raiseFileMergeFinishedAction)
          : base(tempDirectory, fileWatcher, comparisonFileWatcher, saveChangesAction, raiseFileMergeFinishedAction) {
            if (objectStore == null) {
                throw new ArgumentNullException("objectStore");
            }

            this.objectStore = objectStore;
            this.objectStore.Solution.SolutionClosing += this.OnSolutionClosing;
        }

        /// <summary>
        /// Unsubscribes before disposing, so the handler runs at most once and the store's event
        /// stops referencing this observer.
        /// </summary>
        private void OnSolutionClosing(object sender, SolutionCancelEventArgs e) {
            this.objectStore.Solution.SolutionClosing -= this.OnSolutionClosing;
            this.Dispose();
        }
    }
}
