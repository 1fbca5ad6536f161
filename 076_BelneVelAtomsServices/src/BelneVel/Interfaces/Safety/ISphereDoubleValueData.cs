/*
 * Double value whose sphere-pool number can be refreshed and whose changed flag can be set.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ISphereDoubleValueData : IDoubleValueData
    {
        void RefreshPoolNumber(uint newPoolNumber);
        void SetValueChanged(bool value);
    }
}
