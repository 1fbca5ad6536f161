/*
 * Adapts a stored callback to an event-handler signature so that a process Exited event can invoke
 * it.
 */
using System;

namespace BelneVel.Dtms.Base.EngineeringInterfaces
{
    internal class Notifier
    {
        private readonly Action ToolExited;

        public Notifier(Action toolExited)
        {
            ToolExited = toolExited;
        }

        public void process_Exited(Object sender, System.EventArgs e)
        {
            ToolExited();
        }
    }
}
