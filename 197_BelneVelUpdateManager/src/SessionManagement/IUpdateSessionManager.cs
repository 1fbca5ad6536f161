using BelneVel.UpdateManager.Persistence.Data;

namespace BelneVel.UpdateManager.SessionManagement
{
    /// <summary>Handles the loading of <see cref="IUpdateTargets" /> sessions.</summary>
    public interface IUpdateSessionManager
    {
        /// <summary>
        /// Returns the target list of the session.
        /// </summary>
        IUpdateTargets Load();

        /// <summary>
        /// Stores the given target list as the session.
        /// </summary>
        void Save(IUpdateTargets rolloutData);
    }
}
