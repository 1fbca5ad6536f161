/*
 * Keeps the set of loaded rollouts, each wrapped in a RolloutHandler and keyed by name, and hands
 * callers RolloutProxy objects instead of the rollouts themselves. Rollouts are created new, or
 * loaded from IRolloutPersistence on first access and then resumed. Handlers report back through
 * SaveRequired, which writes the rollout to persistence, and UnloadRequest, which drops and
 * disposes the handler. Disposing the manager unloads and saves every loaded rollout. The
 * refresher and rollout factories can be replaced through properties.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public class RolloutManager : IRolloutManager
    {
        private static readonly ILogger logger = LoggerFactory.GetLogger<RolloutManager>();
        private readonly IUpdateClientFactory clientFactory;
        private readonly IRolloutPersistence persistence;
        private Func<IRollout, IRefresher<IRolloutTarget>> createRefresher;
        private Func<RolloutData, Rollout> createRollout;
        private bool disposed;

        /// <summary>
        /// Case-insensitive, so "Alpha" and "alpha" name the same loaded rollout.
        /// </summary>
        private readonly Dictionary<string, RolloutHandler> rollouts =
            new Dictionary<string, RolloutHandler>(StringComparer.InvariantCultureIgnoreCase);


        public RolloutManager(IRolloutPersistence persistence, IUpdateClientFactory clientFactory)
        {
            this.persistence = persistence ?? throw new ArgumentNullException("persistence");
            this.clientFactory = clientFactory ?? throw new ArgumentNullException("clientFactory");
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        public void DeleteRollout([NotNull] IRollout rollout)
        {
            if (rollout == null)
                throw new ArgumentNullException("rollout");

            DeleteRollout(rollout.Name);
        }

        public void DeleteRollout([ NotNull] string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            // The persisted copy is deleted below even when the rollout was not loaded. When it
            // was loaded, its proxies are marked deleted before the handler is disposed.
            if (rollouts.TryGetValue(name, out RolloutHandler rollout) && rollouts.Remove(name))
            {
                rollout.SaveRequired -= OnSaveRequired;
                rollout.Delete();
                rollout.Dispose();
            }

            persistence.Delete(name);
        }

        
        /// <summary>
        /// Evaluated lazily: each enumeration creates a new proxy for every Active rollout, and
        /// each proxy counts toward keeping its handler loaded until it is disposed.
        /// </summary>
        public IEnumerable<IRollout> GetActiveRollouts()
        {
            return rollouts.Values
                .Where(x => x.Rollout.State == RolloutState.Active)
                .Select(x => x.CreateProxy());
        }

        public IRollout GetRollout(string name)
        {
            return GetRollout(name, null);
        }
        
        /// <summary>
        /// Loads the stored data and wraps it in a template under a new unused name, such as
        /// "Deploy2" for a hint of "Deploy" when "Deploy1" is taken; nothing is registered as
        /// loaded.
        /// </summary>
        public IRolloutTemplate CloneRollout(string name, string password)
        {
            var rolloutData = persistence.Load(name,
                password == null ? Options.GetDefault() : new Options(password));

            if (rolloutData == null)
                throw new RolloutNotFoundException(name);

            return CreateTemplate(rolloutData);
        }
        
        public IEnumerable<string> GetRolloutNames()
        {
            return persistence.GetNames();
        }
        
        /// <summary>
        /// Preparation counts as active here, unlike in GetActiveRollouts.
        /// </summary>
        public bool HasActiveRollouts()
        {
            return rollouts.Values.Any(r => r.Rollout.State == RolloutState.Active || r.Rollout.State == RolloutState.Preparation);
        }
        
        /// <summary>
        /// A loaded rollout is reused and the password is ignored. Otherwise the rollout is loaded,
        /// registered and resumed only after the first proxy exists, so that proxy is subscribed
        /// and counted before Resume raises any events.
        /// </summary>
        public IRollout GetRollout(string name, string password)
        {
            Action f = null;

            if (!rollouts.TryGetValue(name, out RolloutHandler rollout))
            {
                var rolloutData = persistence.Load(name, password == null ? Options.GetDefault() : new Options(password));
                if (rolloutData == null)
                    throw new RolloutNotFoundException(name);

                var rolloutInternal = RolloutFactory(rolloutData);

                rollout = CreateHandler(rolloutInternal);
                f = () => rolloutInternal.Resume();
            }

            var result = rollout.CreateProxy();
            f?.Invoke();
            return result;
        }

        public IRollout CreateRollout(string name, string instructionSet, ICollection<TargetConnectionInfo> targets)
        {
            return CreateRollout(name, instructionSet, targets, RolloutSettings.GetDefault());
        }

        public IRollout CreateRollout([NotNull] string name, [NotNull] string instructionSet,
            [NotNull] ICollection<TargetConnectionInfo> targets, [NotNull] RolloutSettings settings)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (instructionSet == null)
                throw new ArgumentNullException("instructionSet");
            if (targets == null)
                throw new ArgumentNullException("targets");
            if (settings == null)
                throw new ArgumentNullException("settings");

            // Only loaded rollouts are checked; a stored but unloaded rollout with the same name
            // is not detected here.
            if (rollouts.ContainsKey(name))
                throw new InvalidOperationException("A rollout with the name " + name + " already exists");

            var rollout = new Rollout(Guid.NewGuid().ToString(), name, instructionSet, settings)
            { ClientFactory = clientFactory };
            rollout.AddTargets(targets);

            // The rollout is persisted before its handler is registered and the proxy returned.
            SaveRolloutInternal(rollout);
            return CreateHandler(rollout).CreateProxy();
        }

        /// <summary>
        /// Called once for each handler; the default is a RolloutTargetRefresher, built lazily on
        /// first read.
        /// </summary>
        public Func<IRollout, IRefresher<IRolloutTarget>> CreateRefresher
        {
            get { return createRefresher ?? (createRefresher = x => new RolloutTargetRefresher(x)); }
            set { createRefresher = value; }
        }


        internal Func<RolloutData, Rollout> RolloutFactory
        {
            get { return createRollout ?? (createRollout = CreateInternalRollout); }
            set { createRollout = value; }
        }


        /// <summary>
        /// Rebuilds a rollout from stored data, restoring its state and each target's job ids, last
        /// job state, error state and schedule state.
        /// </summary>
        internal Rollout CreateInternalRollout(RolloutData rolloutData)
        {
            var rollout = new Rollout(rolloutData.Id, rolloutData.Name, rolloutData.InstructionFile,
                rolloutData.Settings)
                { State = rolloutData.State, ClientFactory = clientFactory };
            foreach (var target in rolloutData.Targets.Select(x => new RolloutTarget(x.ConnectionInfo, x.JobIds)
            {
                LastJobState = x.LastJobState,
                ErrorState = x.ErrorState,
                ScheduleState = x.ScheduleState
            }))
                rollout.Targets.Add(target.ConnectionInfo, target);

            return rollout;
        }


        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Keys are copied first because UnloadRollout removes entries from the
                    // dictionary during the loop.
                    foreach (var key in rollouts.Keys.ToArray())
                    {
                        var rollout = UnloadRollout(key);
                        SaveRolloutInternal(rollout);
                    }
                }
            }

            disposed = true;
        }
        
        private IRolloutTemplate CreateTemplate(RolloutData rolloutData)
        {
            return new RolloutTemplate(this, GetUniqueName(rolloutData.Name), rolloutData);
        }

        private RolloutHandler CreateHandler(Rollout rollout)
        {
            var handler = new RolloutHandler(rollout, CreateRefresher(rollout));
            handler.SaveRequired += OnSaveRequired;
            handler.UnloadRequest += OnUnloadRequested;

            // Dictionary.Add throws if the name is already loaded.
            rollouts.Add(rollout.Name, handler);

            return handler;
        }

        private void OnSaveRequired(object sender, RolloutHandlerEventArgs e)
        {
            SaveRolloutInternal(e.Rollout);
        }

        private void OnUnloadRequested(object sender, RolloutHandlerEventArgs e)
        {
            UnloadRollout(e.Rollout);
        }

        /// <summary>
        /// A null password saves with the default options; otherwise the rollout's password builds
        /// the options.
        /// </summary>
        private void SaveRolloutInternal(IRollout rollout)
        {
            var options = rollout.Settings.Password == null
                ? Options.GetDefault()
                : new Options(rollout.Settings.Password);

            persistence.Save(rollout, options);
        }

        private IRollout UnloadRollout(IRollout rollout)
        {
            return UnloadRollout(rollout.Name);
        }

        /// <summary>
        /// Detaches this manager's handlers before disposing, so events raised during disposal do
        /// not re-enter it. Returns null when the name is not loaded.
        /// </summary>
        private IRollout UnloadRollout(string rolloutName)
        {
            if (rollouts.TryGetValue(rolloutName, out RolloutHandler rollout) && rollouts.Remove(rolloutName))
            {
                logger.Trace("Unloading rollout with name '" + rolloutName + "'.");

                rollout.SaveRequired -= OnSaveRequired;
                rollout.UnloadRequest -= OnUnloadRequested;
                rollout.Dispose();
                return rollout.Rollout;
            }

            return null;
        }
        
        /// <summary>
        /// A counter is always appended, starting at 1, even when the hint itself is free: "Deploy"
        /// with "Deploy1" and "Deploy2" stored yields "Deploy3". The lookup compares names
        /// case-sensitively.
        /// </summary>
        public string GetUniqueName(string nameHint)
        {
            var names = persistence.GetNames().ToLookup(x => x);
            string newName;
            var suffixCount = 0;

            do
            {
                suffixCount++;
                newName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", nameHint, suffixCount);
            } while (names.Contains(newName));

            return newName;
        }
    }
}
