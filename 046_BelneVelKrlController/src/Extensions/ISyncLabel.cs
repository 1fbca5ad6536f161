/*
 * Declares a synchronization label with an id that each controller sets, resets or queries by its
 * own name, and that hands out ManualResetEventSlim handles so a caller can wait on a chosen set
 * of controllers.
 */
using BelneVel.KrlInterpreter.Motion;
using System.Threading;

namespace BelneVel.KrlController.Extensions
{
    public interface ISyncLabel
    {
        string Id { get; }

        void Set(string controllerName);

        ManualResetEventSlim[] GetWaitHandles(string[] controllerNamesToWaitFor);

        void EnsureWaitHandle(string controllerName);

        void Reset(string controllerName);

        bool IsSet(string controllerName);

        void SetMotionAction(string name, IMotionAction motionAction);
    }
}
