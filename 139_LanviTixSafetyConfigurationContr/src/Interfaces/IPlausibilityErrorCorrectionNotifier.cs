/*
 * Exposes one event announcing that a plausibility error was resolved.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IPlausibilityErrorCorrectionNotifier
    {
        event EventHandler<PlausibilityErrorResolvedEventArgs> PlausibilityErrorResolved;
    }
}
