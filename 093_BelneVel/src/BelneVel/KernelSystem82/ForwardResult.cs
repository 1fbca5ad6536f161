/*
 * Holds the result of a forward transformation. Transformations.TransformForward builds one only
 * when the kernel returns RET_OK, passing in the computed frame and its status. Both values can
 * still be set afterwards.
 */
using System;
using BelneVel.KernelSystemWrapper.Trafo;
using BelneVel.KernelSystemWrapper.Math;
using BelneVel.KernelSystem82.Math;

namespace BelneVel.KernelSystem82.Trafo
{
    public class ForwardResult : IForwardResult
    {

        private int status;
        private IFrame position;
        /// <summary>
        /// Create a result
        /// </summary>
        /// <param name="position">position</param>
        /// <param name="status">status</param>
        public ForwardResult(BelneVel.KernelSystem82.Math.Frame position, int status)
        {
            // Assigned through the virtual setters, so an override of Status or Position sees
            // these values.
            Status = status;
            Position = position;
        }

        #region IForwardResult Members

        public virtual int Status
        {
	        get { return status; }
	        set { this.status = value; }
        }

        public virtual IFrame Position
        {
	        get { return position; }
	        set { this.position = value; }
        }

        #endregion
    }
}
