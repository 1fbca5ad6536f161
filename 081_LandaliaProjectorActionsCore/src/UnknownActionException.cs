/*
 * Signals an unknown action. It derives from Exception, not GeneratorActionException, so handlers
 * that catch only GeneratorActionException do not catch it.
 */
using System;

namespace Landalia.Projector.ActionsCore
{
    public class UnknownActionException : Exception
    {
        public UnknownActionException()
        {
        }
    }
}
