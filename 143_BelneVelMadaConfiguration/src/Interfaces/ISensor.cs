/*
 * Declares sensor parameters and the SensorType enum used by their Type property. Gear ratio and
 * motor-encoder ratio are strings here, unlike the int numerator and denominator in
 * IMotorParameters.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
  public enum SensorType
  {
    Rotator,
    Translator,
    Absolute
  }

  public interface ISensorParameters : IParameters
  {
    IProperty<double> EncoderOffset { get; }
    IProperty<string> GearRatio { get; }
    IProperty<double> MaxSpeedLag { get; }
    IProperty<int> PosEncPolePairNumber { get; }
    IProperty<string> RatioMotorEncoder { get; }
    IProperty<bool> Simulation { get; }
    IProperty<SensorType> Type { get; }
  }
}
