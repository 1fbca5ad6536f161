/*
 * Event data carrying a PositionInformation; the parameterless constructor leaves Position at its
 * default value until the settable property is assigned.
 */
using System;
using BelneVel.Contracts.RuntimeManager;

namespace BelneVel.OnlineServicesFacade
{
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(PositionInformation position)
        {
            this.Position = position;
        }

        public PositionChangedEventArgs()
        {
        }

        public PositionInformation Position { get; set; }
    }
}
