/*
 * Opens, saves, closes and reopens the object store's solution. Opening and closing run on the UI
 * dispatcher when called from another thread, while saving runs on the caller's thread. The last
 * connection string is kept in a field so ReopenSolution can open the same solution again. Closing
 * saves first if the solution has unsaved changes.
 */
using System;
using System.Threading;
using JetBrains.Annotations;
using Syritia.ObjectStore;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.DeploymentPackage
{
    public class SolutionManager : ISolutionManager
    {
        private readonly IObjectStore objectStore;
        private readonly IUiDispatcher uiDispatcher;

        /// <summary>
        /// Set after a successful open and captured again just before each close; ReopenSolution
        /// reads it.
        /// </summary>
        private string openedProjectConnectionString;

        public SolutionManager([NotNull]IUiDispatcher uiDispatcher, [NotNull]IObjectStore objectStore)
        {
            this.uiDispatcher = uiDispatcher ?? throw new ArgumentNullException(nameof(uiDispatcher));
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
        }

        /// <inheritdoc />
        public virtual void SaveSolution()
        {
            if(!objectStore.Solution.IsOpen)
            {
                throw new InvalidOperationException("There is no solution opened.");
            }

            objectStore.Solution.Save();
            // Blocks the calling thread, spinning with no timeout, until the store no longer
            // reports IsSaving, so this method returns only after saving ends.
            SpinWait.SpinUntil(() => !objectStore.Solution.IsSaving);
        }

        /// <inheritdoc />
        public virtual void CloseSolution()
        {
            if(!objectStore.Solution.IsOpen)
            {
                throw new InvalidOperationException("There is no solution opened.");
            }

            // If the caller is already on the dispatcher thread, the close runs directly;
            // otherwise it is handed to the dispatcher through Invoke.
            if(uiDispatcher.CheckAccess())
            {
                CloseProjectPrivate();
            }
            else
            {
                uiDispatcher.Invoke(new System.Action(CloseProjectPrivate));
            }
        }

        /// <inheritdoc />
        public virtual void OpenSolution(string connectionString)
        {
            if(string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(connectionString));
            }

            if(objectStore.Solution.IsOpen)
            {
                throw new InvalidOperationException("A solution is already opened.");
            }

            if(uiDispatcher.CheckAccess())
            {
                objectStore.Solution.Open(connectionString);
            }
            else
            {
                uiDispatcher.Invoke(new System.Action(() => { objectStore.Solution.Open(connectionString); }));
            }

            // Recorded only after Open returns without throwing, so a failed open keeps the
            // previous value.
            openedProjectConnectionString = connectionString;
        }

        public virtual void ReopenSolution()
        {
            // Throws if nothing is open; otherwise the close records the current connection
            // string, which the OpenSolution call below then uses.
            CloseSolution();
            if (openedProjectConnectionString == null)
                openedProjectConnectionString = objectStore.Solution.ConnectionString;

            OpenSolution(openedProjectConnectionString);
        }

        private void CloseProjectPrivate()
        {
            // Checked again because this may run later on the dispatcher thread than the caller's
            // check.
            if(objectStore.Solution.IsOpen)
            {
                // Captured before Close so a later reopen knows which solution to open.
                openedProjectConnectionString = objectStore.Solution.ConnectionString;
                if(objectStore.Solution.IsDirty)
                {
                    // Waits until saving has finished before Close runs.
                    SaveSolution();
                }

                objectStore.Solution.Close();
            }
        }
    }
}
