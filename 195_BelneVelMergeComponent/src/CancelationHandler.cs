/*
 * Keeps two independent flags for one merge run: whether cancelation is allowed, and whether it
 * was requested. Cancel ignores the allowed flag, and nothing clears it.
 */
using BelneVel.Merge;

namespace BelneVel.MergeComponent
{
    public class CancelationHandler : ICancelationHandler
    {
        bool calcelAllowed = true;
        bool calceled = false;

        public void ForbidCancelation()
        {
            calcelAllowed = false;
        }

        public void AllowCancelation()
        {
            calcelAllowed = true;
        }

        public bool IsCancelAllowed()
        {
            return calcelAllowed;
        }

        public void Cancel()
        {
            calceled = true;
        }

        public bool IsCanceled()
        {
            return calceled;
        }
    }
}
