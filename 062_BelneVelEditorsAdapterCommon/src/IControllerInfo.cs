/*
 * Describes a controller by its type, its version and a collection of option strings.
 */
using System.Collections.Generic;

using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.EditorsAdapter.Common
{
  public interface IControllerInfo
  {
    IReadOnlyCollection<string> Options { get; }

    ControllerType Type { get; }

    System.Version Version { get; }
  }
}
