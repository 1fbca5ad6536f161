using System;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    /// <summary>
    /// Contains <see cref="EventArgs"/> for the IMoveRequestsHandler.PositionChanged event.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
    }
}
