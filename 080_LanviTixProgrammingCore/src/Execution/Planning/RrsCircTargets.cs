/*
 * Holds the targets of a circular move: help and end targets, which the constructor rejects when
 * null, and an angle target that may be null.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution.Planning
{
    public class RrsCircTargets
    {
        public RrsCircTargets(IRrsMotionTarget helpTarget, IRrsMotionTarget endTarget, IRrsMotionTarget angle)
        {
            HelpTarget = helpTarget ?? throw new ArgumentNullException(nameof(helpTarget));
            EndTarget = endTarget ?? throw new ArgumentNullException(nameof(endTarget));
            Angle = angle;
        }

        public IRrsMotionTarget HelpTarget { get; }

        public IRrsMotionTarget EndTarget { get; }

        public IRrsMotionTarget Angle { get; }
    }
}
