/*
 * Holds the result of a forward transformation, the computed tcp frame and the status reported
 * with it, through two settable properties that the constructor fills.
 */
using BelneVel.KernelSystem86.Math;
using BelneVel.KernelSystemWrapper.Math;
using BelneVel.KernelSystemWrapper.Trafo;

namespace BelneVel.KernelSystem86.Trafo
{
    public class ForwardResult : IForwardResult
    {
        private int _Status;

        private IFrame _Position;

        public ForwardResult(Frame position, int status)
        {
            Status = status;
            Position = position;
        }

        public virtual int Status
        {
            get => _Status;
            set => _Status = value;
        }

        public virtual IFrame Position
        {
            get => _Position;
            set => _Position = value;
        }
    }
}
