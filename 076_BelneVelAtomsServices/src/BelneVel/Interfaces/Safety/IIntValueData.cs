/*
 * An integer-valued setting bounded by Min and Max.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface IIntValueData : ITypedValueData<int>
    {
        #region Properties

        int Max { get; }
        int Min { get; }

        #endregion Properties
    }
}
