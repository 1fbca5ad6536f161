/*
 * Event data holding a program path; ToString renders "Path: " followed by the path, and the
 * parameterless constructor leaves Path null.
 */
using System;

namespace BelneVel.OnlineServicesFacade
{
    public class ProgramChangedEventArgs : EventArgs
    {
        public ProgramChangedEventArgs()
        {
        }

        public ProgramChangedEventArgs(string path)
        {
            this.Path = path;
        }

        public string Path { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return $@"Path: {this.Path}";
        }
    }
}
