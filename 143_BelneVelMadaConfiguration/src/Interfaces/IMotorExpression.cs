/*
 * Declares one motor data variant as parameters: current, voltage, version, maximum speed and
 * special-case key, plus the original data and file name kept as strings.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IMotorExpression : IParameters
    {
        IProperty<int> Current { get; }
        IProperty<double> MaxSpeed { get; }
        IProperty<string> OriginalData { get; }
        IProperty<string> OriginalFileName { get; }
        IProperty<string> SpecialCaseKey { get; }
        IProperty<int> Voltage { get; }

        IProperty<int> Version { get; }

        void SetDisplayName(string name);
    }
}
