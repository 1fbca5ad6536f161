/*
 * Hands out the built-in controller extensions; the four instances are static and created once, so
 * every enumeration of Create yields the same objects in the same order, with program info first
 * and the on-path extension last.
 */
namespace BelneVel.KrlController.Extensions
{
  using System.Collections.Generic;

  internal static class BuildInExtensions
  {
    private static readonly IKrlControllerExtension ProgramInfoExtension = new ProgramInfoExtension();

    private static readonly IKrlControllerExtension RunStopInterpreterExtension = new RunStopInterpreterExtension();

    private static readonly IKrlControllerExtension ChannelWriteIoExtension = new ChannelWriteIoExtension();

    private static readonly IKrlControllerExtension OnPathExtension = new OnPathExtension();

    public static IEnumerable<IKrlControllerExtension> Create()
    {
      yield return ProgramInfoExtension;
      yield return RunStopInterpreterExtension;
      yield return ChannelWriteIoExtension;
      yield return OnPathExtension;
    }
  }
}
