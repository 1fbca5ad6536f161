/*
 * Access control around a remote operation: check or request access, then start, report progress,
 * stop and dispose.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IOperatingContext : IDisposable
    {
        bool HasOperatingAccess();
        void RequestOperatingAccess(Action<string> accessNotifyMessage);
        void StartOperating();
        void Operate(double percentageDone);
        void StopOperating();
    }
}
