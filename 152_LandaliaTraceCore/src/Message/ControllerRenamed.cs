/*
 * Carries a robot id and its controller's new name as a message; the private constructor leaves
 * Send as the only way to build one, handing it to the given messenger for recipients registered
 * for this type.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    /// <summary>
    /// Informiert über die Änderung des Namens einer Robotersteuerung
    /// </summary>
    public class ControllerRenamed
    {
        public Guid RobotId { get; }
        public string ControllerName { get; }

        private ControllerRenamed(Guid robotId, string controllerName)
        {
            RobotId = robotId;
            ControllerName = controllerName;
        }

        public static void Send(IMessenger messenger, Guid robotId, string controllerName)
        {
            messenger.Send(new ControllerRenamed(robotId, controllerName));
        }
    }
}
