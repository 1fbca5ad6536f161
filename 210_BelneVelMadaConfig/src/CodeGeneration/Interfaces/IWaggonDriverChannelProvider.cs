/*
 * Tracks waggon driver channels. It is initialised from parameters, optionally with external-axis
 * default channels, maps a driver index to its current channel and can increment the channels.
 */
using System.Collections.Generic;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  public interface IWaggonDriverChannelProvider
  {
    void Init<T>(params T[] parameters);

    void Init<T>(Dictionary<ushort, ushort> extAxisDefaultChannels, params T[] parameters);

    ushort GetActualWaggonDriverChannel(ushort waggonDriverIndex);

    /// <summary>
    /// This overload takes a default value as a second argument.
    /// </summary>
    ushort GetActualWaggonDriverChannel(ushort waggonDriverIndex, ushort defaultValue);

    void IncrementChannels();
  }
}
