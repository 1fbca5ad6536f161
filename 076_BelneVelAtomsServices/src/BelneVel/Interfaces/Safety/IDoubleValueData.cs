/*
 * A double-valued setting with Min and Max bounds and an integer Accuracy.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface IDoubleValueData : ITypedValueData<double>
    {
        #region Properties

        int Accuracy { get; }
        double Max { get; }
        double Min { get; }

        #endregion Properties
    }
}
