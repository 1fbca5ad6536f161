/*
 * Contract for setting one axis's brake time or T1 maximum velocity by index.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features
{
    public interface IAxisSetting
    {
        void SetAxisBrakeTime(int axisIndex, uint newValue);

        void SetAxisMaximumVelocityT1(int axisIndex, double newValue);
    }
}
