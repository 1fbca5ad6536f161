/*
 * Exception for a controller limit being exceeded. It carries the reason and the allowed maximum,
 * and is catchable as InvalidOperationException.
 */
using System;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class TooManyControllersException : InvalidOperationException
    {
        /// <summary>
        /// TeamOverflow and NetworkOverflow equal 1 and 2, the same values as the team and network
        /// reasons, and OnlyOnePerCellAllowed is explicitly 3.
        /// </summary>
        public enum ExceptionReason
        {
            TooManyControllersInProject,
            TooManyControllersInTeam,
            TooManyControllersInRobotsNetwork,
            // Names used by the TreeViews code.
            TeamOverflow = TooManyControllersInTeam,
            NetworkOverflow = TooManyControllersInRobotsNetwork,
            OnlyOnePerCellAllowed = 3,
        }

        /// <summary>
        /// Uses InvalidOperationException's parameterless base constructor, so the exception
        /// message is the default one.
        /// </summary>
        public TooManyControllersException(ExceptionReason reason, int maxNrOfControllers)
        {
            MaxNrOfControllers = maxNrOfControllers;
            Reason = reason;
        }

        public int MaxNrOfControllers { get; private set; }

        public ExceptionReason Reason { get; private set; }
    }
}
