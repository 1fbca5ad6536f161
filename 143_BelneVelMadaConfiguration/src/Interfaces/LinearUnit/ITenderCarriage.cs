/*
 * Tender carriage weight and load weight, both as float properties.
 */
namespace BelneVel.MadaConfiguration.Interfaces.LinearUnit
{
  public interface ITenderCarriage
  {
    IProperty<float> Weight { get; }
    IProperty<float> LoadWeight { get; }
  }
}
