/*
 * Declares a single event, SafetyOptionsChanged, which uses the standard EventHandler signature
 * with EventArgs.
 */
using System;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    public interface ISafetyOptionManagement
    {
        event EventHandler<EventArgs> SafetyOptionsChanged;
    }
}
