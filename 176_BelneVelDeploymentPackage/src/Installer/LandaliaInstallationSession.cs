/*
 * Holds the state of one installation run: empty lists of pre-actions, actions and post-actions,
 * the current state, and a count of requested reinitializations. Reinit requests are counted per
 * Reinits value, so a request stays active until it has been removed as often as it was added, and
 * Reinitializations combines all active values into one.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    using System.Collections.Generic;
    using JetBrains.Annotations;
    using Contracts.ProjectMonitoring;

    /// <summary>
    /// Manages the landalia installation session.
    /// </summary>
    public class LandaliaInstallationSession
    {
        private readonly ReinitState reinitState = new ReinitState();

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaInstallationSession"/> class.
        /// </summary>
        public LandaliaInstallationSession()
        {
            // The lists are created empty so callers can add to them without null checks; the
            // setters are private, so the list instances never change.
            PostActions = new List<PostAction>();
            PreActions = new List<InstallAction>();
            Actions = new List<InstallAction>();
        }

        /// <summary>
        /// Gets the current state.
        /// </summary>
        [UsedImplicitly]
        public InstallationState CurrentState { get; internal set; }

        /// <summary>
        /// Gets the actions.
        /// </summary>
        public List<InstallAction> Actions { get; private set; }

        /// <summary>
        /// Gets the post actions.
        /// </summary>
        public List<PostAction> PostActions { get; private set; }

        /// <summary>
        /// Gets the pre actions.
        /// </summary>
        public List<InstallAction> PreActions { get; private set; }

        /// <summary>
        /// Gets a value indicating whether reinit requested.
        /// </summary>
        public bool ReinitRequested
        {
            get { return reinitState.ReinitRequested; }
        }

        /// <summary>
        /// Recomputed on each read from the active requests; gives Reinits.None when none is
        /// active.
        /// </summary>
        [NotNull]
        public Reinits Reinitializations
        {
            get { return reinitState.Calculate(); }
        }

        public void SetReinitRequest(Reinits reinits)
        {
            reinitState.AddReinit(reinits);
        }

        public void RemoveReinitRequest(Reinits reinits)
        {
            reinitState.RemoveReinit(reinits);
        }

        #region Reinit state
        [PublicAPI]
        protected class ReinitState
        {
            /// <summary>
            /// Counts how many requests are active per Reinits value; a value whose count reaches
            /// zero is removed, so Count is the number of distinct active values.
            /// </summary>
            private readonly IDictionary<Reinits, int> calledResigns = new Dictionary<Reinits, int>();

            internal bool ReinitRequested
            {
                get
                {
                    return calledResigns.Count != 0;
                }
            }

            /// <summary>
            /// Removing a value that was never added is ignored. Example: adding A twice and
            /// removing A once leaves A active with count 1.
            /// </summary>
            internal void RemoveReinit(Reinits reinits)
            {
                if (calledResigns.ContainsKey(reinits))
                {
                    calledResigns[reinits]--;

                    if (calledResigns[reinits] == 0)
                    {
                        calledResigns.Remove(reinits);
                    }
                }
            }

            /// <summary>
            /// A combined value is its own key, so removing only its parts later does not clear it.
            /// </summary>
            internal void AddReinit(Reinits reinits)
            {
                if (!calledResigns.ContainsKey(reinits))
                {
                    calledResigns.Add(reinits, 1);
                }
                else
                {
                    calledResigns[reinits]++;
                }
            }

            internal Reinits Calculate()
            {
                Reinits result = Reinits.None;

                // Example: active keys A and B give A | B.
                foreach (var reinit in calledResigns.Keys)
                {
                    result |= reinit;
                }

                return result;
            }
        }

       
        #endregion
    }
}
