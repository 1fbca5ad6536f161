/*
 * Pairs a status code with a frame, and both can be set again after construction. Whatever is
 * passed in is stored as given, without checks.
 */
using BelneVel.ManagedKernelSystem.Math;
using BelneVel.KernelSystem.Trafo;
using BelneVel.KernelSystem;
using BelneVel.KernelSystem.Math;

namespace BelneVel.ManagedKernelSystem.Trafo
{
    public class ForwardResult : BelneVel.KernelSystem.Trafo.IForwardResult
    {
        int status;

        /// <summary>
        /// The Frame is stored by reference, so disposing it elsewhere also affects this result.
        /// </summary>
        public ForwardResult(Frame position, int status)
        {
            Status = status;
            Position = position;
        }

        public virtual int Status
        {
            get { return status; }
            set { status = value; }
        }


        IFrame position;

        public virtual IFrame Position
        {
            get { return position; }
            set { position = value; }
        }
    }
}
