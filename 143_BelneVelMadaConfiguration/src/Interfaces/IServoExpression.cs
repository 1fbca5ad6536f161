/*
 * One servo data variant with the same current, voltage, version, special-case key and original
 * data properties as IMotorExpression, but without MaxSpeed.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
  public interface IServoExpression : IParameters
  {

    IProperty<int> Current { get; }
    IProperty<string> OriginalData { get; }
    IProperty<string> OriginalFileName { get; }
    IProperty<string> SpecialCaseKey { get; }
    IProperty<int> Version { get; }
    IProperty<int> Voltage { get; }

    void SetDisplayName(string name);
  }
}
