using System;

namespace LanviTix.ProgrammingCore.RoboTeam;

/// <summary>
/// Interface that describes the behavior of a observer
/// that monitors robot frames in simulation.
/// </summary>
public interface IToolBaseObserver
{
    /// <summary>
    /// Occurs when a robot frame has changed.
    /// </summary>
    event EventHandler<RobotFrameChangedEventArgs> Changed;
}
