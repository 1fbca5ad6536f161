/*
 * Identifies the state of a CIP safety configuration by its checksum and its last-change time.
 */
using System;

namespace BelneVel.Interfaces.Safety
{
  public interface ICipSafetyData
  {
    string Checksum { get; }
    DateTime LastChanged { get; }
  }
}
