/*
 * Describes measurement channels, each with an id and an enabled flag, and a provider that lists
 * them under its own enabled flag.
 */
namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  using System.Collections.Generic;

  public interface IMeasurementChannel
  {
    int Id { get; set; }
    bool Enabled { get; set; }
  }

  public interface IMeasurementChannelProvider
  {
    bool Enabled { get; set; }
    IList<IMeasurementChannel> GetChannels();
  }
}
