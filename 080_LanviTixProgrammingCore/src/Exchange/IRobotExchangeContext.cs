/*
 * Holds both sides of a robot exchange, each as robot, component and controller, plus a
 * string-keyed Data dictionary for values shared between steps.
 */
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Exchange
{
    public interface IRobotExchangeContext
    {
        IRobot RobotA { get; }
        ISimComponent ComponentA { get; }
        IRobotController ControllerA { get; }
        IRobot RobotB { get; }
        ISimComponent ComponentB { get; }
        IRobotController ControllerB { get; }
        IDictionary<string, object> Data { get; }
    }
}
