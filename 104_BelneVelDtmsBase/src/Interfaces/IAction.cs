using BelneVel.Dtms.Base.Base;
using System;

namespace BelneVel.Dtms.Base.Interfaces
{
    /// <summary>
    /// Base abstraction for user actions (commands) that might either be executed silently
    /// or displayed via GUI.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IAction : System.IDisposable
    {
        /// <summary>
        /// Globally unique identifier of that action.
        /// </summary>
        System.Guid Id { get; }

        /// <summary>
        /// Reference to that object, this action is bound to. We generally speak about
        /// those objects as <c>DTMs</c>.
        /// </summary>
        IDtmBase Owner { get; }

        /// <summary>
        /// Some actions might be asynchronous. If some of these actions are currently
        /// running, users might need a possibility to cancel them. Synchronous actions
        /// cannot be cancelled.
        /// </summary>
        bool Cancel();

        /// <summary>
        /// Starts the current action.
        /// </summary>
        void Start();
    }
}
