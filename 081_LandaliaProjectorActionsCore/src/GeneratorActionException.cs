/*
 * Base exception that carries only a message; the action failure exceptions here derive from it.
 */
using System;

namespace Landalia.Projector.ActionsCore
{
    public class GeneratorActionException : Exception
    {
        public GeneratorActionException(string message)
            : base(message)
        {
        }
    }
}
