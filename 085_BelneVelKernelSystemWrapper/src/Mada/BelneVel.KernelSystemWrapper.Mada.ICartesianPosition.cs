/*
 * Pose returned by IRobot.Forward and taken by IRobot.Backward: frame, status, turn and external
 * axis positions.
 */
using System.Collections.Generic;
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystemWrapper.Mada
{
    public interface ICartesianPosition
    {
        int Status { get; }

        int Turn { get; }

        IFrame Position { get; }

        Dictionary<int, double> ExternalAxisPositions { get; }
    }
}
