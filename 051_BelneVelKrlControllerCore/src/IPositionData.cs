/*
 * Returns the current joint values on request and raises PositionChanged when the position
 * changes.
 */
using System;

namespace BelneVel.KrlController.Core
{
    public interface IPositionData
    {
        event EventHandler PositionChanged;

        JointValues GetCurrentJointValues();
    }
}
