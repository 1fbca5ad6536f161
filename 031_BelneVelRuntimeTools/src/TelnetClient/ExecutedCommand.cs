/*
 * Records a command string with the local time it was created, and formats both as one
 * time-stamped line for display.
 */
using System;
using System.Globalization;

namespace BelneVel.RuntimeTools.TelnetClient
{
    public class ExecutedCommand
    {
        public ExecutedCommand(string command)
        {
            this.DateTime = System.DateTime.Now;
            this.Command = command;
        }

        public DateTime DateTime { get; private set; }

        public string Command { get; private set; }

        public override string ToString()
        {
            // Invariant culture keeps the format fixed, e.g. "14:05:09.123  ls" with two spaces
            // before the command.
            return string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.fff}  {1}", this.DateTime, this.Command);
        }
    }
}
