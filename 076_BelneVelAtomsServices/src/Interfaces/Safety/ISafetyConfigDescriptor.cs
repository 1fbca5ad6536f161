/*
 * Read-only data for a safety configuration: activation code, last-modified time and an int
 * version.
 */
using System;

namespace BelneVel.AtomsServices.Interfaces.Safety
{
  public interface ISafetyConfigDescriptor
  {
    string ActivationCode { get; }

    DateTime LastModified { get; }

    int Version { get; }
  }
}
