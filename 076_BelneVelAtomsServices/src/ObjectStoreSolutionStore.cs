using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServices.Interfaces;


namespace BelneVel.AtomsServices
{
    /// <summary>
    /// Manage the project file.
    /// </summary>
    public class ObjectStoreSolutionStore : ISolutionStore
    {
        /// <summary>
        /// Every Solution* event and property forwards to objectStore.Solution, so this object
        /// holds no project state of its own.
        /// </summary>
        private readonly IObjectStore objectStore;
        /// <summary>
        /// Holds the handlers of each cancelable event locally, so one callback per kind on
        /// objectStore.Solution can call them in order and stop at the first cancel.
        /// </summary>
        private readonly IDictionary<CancelEvent, IList<EventHandler<CancelEventArgs>>> solutionCancelEvents;
        private static ISolutionStore instance;

        public ObjectStoreSolutionStore(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
            // All four kinds are added up front, so the lookups in AddHandler, RemoveHandler and
            // the On* callbacks never miss a key.
            solutionCancelEvents = new Dictionary<CancelEvent, IList<EventHandler<CancelEventArgs>>>
            {
                { CancelEvent.Closing, new List<EventHandler<CancelEventArgs>>() },
                { CancelEvent.Creating, new List<EventHandler<CancelEventArgs>>() },
                { CancelEvent.Saving, new List<EventHandler<CancelEventArgs>>() },
                { CancelEvent.Opening, new List<EventHandler<CancelEventArgs>>() }
            };
        }

        /// <summary>
        /// Occurs when [solution closed].
        /// </summary>
        public event EventHandler<EventArgs> SolutionClosed
        {
            // Non-cancelable events are attached straight to objectStore.Solution, with no local
            // list.
            add { objectStore.Solution.SolutionClosed += value; }
            remove { objectStore.Solution.SolutionClosed -= value; }
        }

        /// <summary>
        /// Occurs when [solution closing].
        /// </summary>
        public event EventHandler<CancelEventArgs> SolutionClosing
        {
            // Cancelable events go through AddHandler, which ignores a handler that is already in
            // the list.
            add { AddHandler(CancelEvent.Closing, value); }

            remove { RemoveHandler(CancelEvent.Closing, value); }
        }

        /// <summary>
        /// Occurs when [solution creating].
        /// </summary>
        public event EventHandler<CancelEventArgs> SolutionCreating
        {
            add { AddHandler(CancelEvent.Creating, value); }

            remove { RemoveHandler(CancelEvent.Creating, value); }
        }

        /// <summary>
        /// Occurs when [solution opened].
        /// </summary>
        public event EventHandler<EventArgs> SolutionOpened
        {
            add { objectStore.Solution.SolutionOpened += value; }
            remove { objectStore.Solution.SolutionOpened -= value; }
        }

        /// <summary>
        /// Occurs when [solution opening].
        /// </summary>
        public event EventHandler<CancelEventArgs> SolutionOpening
        {
            add { AddHandler(CancelEvent.Opening, value); }

            remove { RemoveHandler(CancelEvent.Opening, value); }
        }

        /// <summary>
        /// Occurs when [solution saved].
        /// </summary>
        public event EventHandler<EventArgs> SolutionSaved
        {
            add { objectStore.Solution.SolutionSaved += value; }
            remove { objectStore.Solution.SolutionSaved -= value; }
        }

        /// <summary>
        /// Occurs when [solution saving].
        /// </summary>
        public event EventHandler<CancelEventArgs> SolutionSaving
        {
            add { AddHandler(CancelEvent.Saving, value); }

            remove { RemoveHandler(CancelEvent.Saving, value); }
        }
        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <value>
        /// The connection string.
        /// </value>
        public string ConnectionString => objectStore.Solution.ConnectionString;

        /// <summary>
        /// Gets or sets the description of the project.
        /// </summary>
        /// <value>
        /// The description of the project.
        /// </value>
        public string Description
        {
            get => objectStore.Solution.Description;
            set => objectStore.Solution.Description = value;
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public string DisplayName
        {
            get => objectStore.Solution.DisplayName;
            set => objectStore.Solution.DisplayName = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirty
        {
            get => objectStore.Solution.IsDirty;
            set => objectStore.Solution.IsDirty = value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is open; otherwise, <c>false</c>.
        /// </value>
        public bool IsOpen => objectStore.Solution.IsOpen;

        /// <summary>
        /// Gets a value indicating whether this instance is saving.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is saving; otherwise, <c>false</c>.
        /// </value>
        public bool IsSaving => objectStore.Solution.IsSaving;

        /// <summary>
        /// Gets the name of the project.
        /// </summary>
        /// <value>
        /// The name of the project.
        /// </value>
        public string Name => objectStore.Solution.Name;

        /// <summary>
        /// Gets a value indicating whether the solution is read-only.
        /// </summary>
        /// <value>
        /// <c>true</c> if the solution is read-only; otherwise, <c>false</c>.
        /// </value>
        public bool ReadOnly => objectStore.Solution.IsReadOnly();

        /// <summary>
        /// Gets the instance of the <see cref="ObjectStoreSolutionStore"/>.
        /// </summary>
        /// <param name="objectStore">The ObjectStore object.</param>
        /// <returns>The store.</returns>
        public static ISolutionStore GetInstance(IObjectStore objectStore)
        {
            // The first call creates the instance and later calls return it even when passed a
            // different objectStore, so the argument only counts the first time.
            return instance ?? (instance = new ObjectStoreSolutionStore(objectStore));
        }

        /// <inheritdoc />
        ///  <summary>
        ///  Closes the current project in the <see cref="ISolutionStore"/>.
        ///  </summary>
        public void Close()
        {
            objectStore.Solution.Close();
        }

        /// <inheritdoc />
        ///  <summary>
        ///  Creates a new project (and opens it) at the specified location.
        ///  </summary>
        ///  <param name="connectionString">The file to store the project in.</param>
        public void New(string connectionString)
        {
            objectStore.Solution.New(connectionString);
        }


        /// <inheritdoc />
        /// <summary>
        /// Opens an existing project in the <see cref="ISolutionStore" />.
        /// </summary>
        /// <param name="connectionString">The file containing the project.</param>
        public void Open(string connectionString)
        {
            objectStore.Solution.Open(connectionString);
        }

        /// <inheritdoc />
        ///  <summary>
        ///  Saves the <see cref="ISolutionStore" /> to its original location and file name.
        ///  </summary>
        public void Save()
        {
            objectStore.Solution.Save();
        }

        /// <inheritdoc />
        /// <summary>
        /// Saves the <see cref="ISolutionStore" /> to the specified location.
        /// </summary>
        /// <param name="connectionString">The file to store the project in.</param>
        public void SaveAs(string connectionString)
        {
            objectStore.Solution.SaveAs(connectionString);
        }

        /// <summary>
        /// Static, so AddHandler and CallAllHandlers share one lock across every instance;
        /// RemoveHandler locks the dictionary instead.
        /// </summary>
        private static object syncObject = new object();

        private void OnSolutionCreating(object sender, SolutionCancelEventArgs e)
        {
            // The local handlers get the incoming Cancel value, and the result is written back so
            // objectStore.Solution sees a cancel from any of them.
            e.Cancel = CallAllHandlers(sender, e.Cancel, solutionCancelEvents[CancelEvent.Creating]);
        }

        private void OnSolutionClosing(object sender, SolutionCancelEventArgs e)
        {
            e.Cancel = CallAllHandlers(sender, e.Cancel, solutionCancelEvents[CancelEvent.Closing]);
        }

        private void OnSolutionOpening(object sender, SolutionCancelEventArgs e)
        {
            e.Cancel = CallAllHandlers(sender, e.Cancel, solutionCancelEvents[CancelEvent.Opening]);
        }

        private void OnSolutionSaving(object sender, SolutionCancelEventArgs e)
        {
            e.Cancel = CallAllHandlers(sender, e.Cancel, solutionCancelEvents[CancelEvent.Saving]);
        }

        /// <summary>
        /// Returns true at the first handler that leaves Cancel set, and later handlers are not
        /// called. If originalCancel is already true, the first handler still runs and the result
        /// is true.
        /// </summary>
        private bool CallAllHandlers(object sender, bool originalCancel, IEnumerable<EventHandler<CancelEventArgs>> solutionCancelEvent)
        {
            lock (syncObject)
            {
                // One CancelEventArgs is shared by all handlers, so each one sees the Cancel value
                // left by the handler before it.
                CancelEventArgs eventArgs = new CancelEventArgs { Cancel = originalCancel };
                foreach (EventHandler<CancelEventArgs> handler in new List<EventHandler<CancelEventArgs>>(solutionCancelEvent))
                {
                    // The lock is held while handlers run, so a handler that adds or removes a
                    // handler on another thread has to wait for it.
                    handler.Invoke(sender, eventArgs);
                    if (eventArgs.Cancel)
                        return true;
                }
                return false;
            }
        }

        private void AddHandler(CancelEvent cancelEvent, EventHandler<CancelEventArgs> eventHandler)
        {
            lock (syncObject)
            {
                // A duplicate add is ignored, so each handler runs at most once per event.
                if (solutionCancelEvents[cancelEvent].Contains(eventHandler))
                    return;
                solutionCancelEvents[cancelEvent].Add(eventHandler);
            }
            // Runs outside the lock: when the count goes from 0 to 1 this object attaches its one
            // callback for that kind, so it never attaches twice.
            if (solutionCancelEvents[cancelEvent].Count == 1)
            {
                switch (cancelEvent)
                {
                    case CancelEvent.Creating:
                        objectStore.Solution.SolutionCreating += OnSolutionCreating;
                        break;
                    case CancelEvent.Closing:
                        objectStore.Solution.SolutionClosing += OnSolutionClosing;
                        break;
                    case CancelEvent.Opening:
                        objectStore.Solution.SolutionOpening += OnSolutionOpening;
                        break;
                    case CancelEvent.Saving:
                        objectStore.Solution.SolutionSaving += OnSolutionSaving;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("cancelEvent");
                }
            }
        }

        private void RemoveHandler(CancelEvent cancelEvent, EventHandler<CancelEventArgs> eventHandler)
        {
            // The callback for a kind is detached only once its last local handler is gone.
            // Removing a handler that was never added, from an empty list, still runs the detach.
            lock (solutionCancelEvents)
            {
                if (solutionCancelEvents[cancelEvent].Contains(eventHandler))
                {
                    solutionCancelEvents[cancelEvent].Remove(eventHandler);
                }
                if (solutionCancelEvents[cancelEvent].Count > 0)
                    return;
            }
            switch (cancelEvent)
            {
                case CancelEvent.Creating:
                    objectStore.Solution.SolutionCreating -= OnSolutionCreating;
                    break;
                case CancelEvent.Closing:
                    objectStore.Solution.SolutionClosing -= OnSolutionClosing;
                    break;
                case CancelEvent.Opening:
                    objectStore.Solution.SolutionOpening -= OnSolutionOpening;
                    break;
                case CancelEvent.Saving:
                    objectStore.Solution.SolutionSaving -= OnSolutionSaving;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("cancelEvent");
            }
        }

        private enum CancelEvent
        {
            Creating,
            Closing,
            Opening,
            Saving
        }
    }
}
