/*
 * Returns image bytes for an article number and reports a name through the out parameter.
 */
namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine
{
  public interface IImageProvider
  {
    byte[] GetImage(string articleNumber, out string name);
  }
}
