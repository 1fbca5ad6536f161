/*
 * Holds a configuration data blob together with its format version.
 */
namespace BelneVel.Dtms.EtherCat.Ctk
{
  public class EcCtkConfigData
  {
    public const uint CurrentVersion = 9;

    public uint Version { get; set; }

    public byte[] Data { get; set; }
  }
}
