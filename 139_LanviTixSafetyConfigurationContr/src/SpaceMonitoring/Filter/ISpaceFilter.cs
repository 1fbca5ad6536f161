/*
 * Predicate over monitoring spaces, called directly through IsSatisfiedBy or turned into a
 * delegate with ToFunc for use in query filtering.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring.Filter
{
  using System;
  using BelneVel.Interfaces.Safety;

  public interface ISpaceFilter
  {
    bool IsSatisfiedBy(ISafetyMonitoringSpace candidate);
    Func<ISafetyMonitoringSpace, bool> ToFunc();
  }
}
