/*
 * Enum counterpart of ISphereDoubleValueData: pool number refresh and explicit changed flag.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ISphereEnumValueData : IEnumValueData
    {
        void RefreshPoolNumber(uint newPoolNumber);
        void SetValueChanged(bool value);
    }
}
