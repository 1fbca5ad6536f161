using System;

namespace BelneVel.KernelSystemWrapper.Math
{
	/// <summary>
	/// Position in space given by x,y,z coordinates.
	/// </summary>
    public interface IVector3
	{
        /// <summary>
        /// x coordinate
        /// </summary>
        double X { get;}

        /// <summary>
        /// y coordinate
        /// </summary>
        double Y { get;}

        /// <summary>
        /// z coordinate
        /// </summary>
        double Z { get;}

        /// <summary>
        /// coordinate by index
        /// </summary>
        double this[int index] { get; set; }
	}
}
