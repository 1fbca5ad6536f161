// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Threading;

namespace TelveVo.Create3D
{
    public abstract partial class CustomStatementBase
    {
        private static long lastPointer;

        private readonly IntPtr pointer = new IntPtr(Interlocked.Increment(ref lastPointer));

        public event EventHandler ObjectInvalidated;

        /// <summary>A handle unique to this statement (the host's object pointer).</summary>
        public IntPtr Pointer => this.pointer;

        public virtual Type ApiType => this.GetType();

        /// <summary>The host computes the motion of its own statements; an add-on statement has none unless it says so.</summary>
        public virtual double StartInterpolation(IMotionTarget from) => 0.0;

        public virtual void Interpolate(double length, ref IMotionTarget target)
        {
        }

        public virtual void EndInterpolation()
        {
        }

        /// <summary>Releases the statement: listeners learn that it is no longer valid.</summary>
        public virtual void Dispose()
        {
            this.ObjectInvalidated?.Invoke(this, EventArgs.Empty);
        }
    }
}
