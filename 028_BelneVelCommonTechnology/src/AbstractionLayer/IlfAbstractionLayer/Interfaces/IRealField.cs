/*
 * A floating-point field with settable bounds and step, the double counterpart of IIntField.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface IRealField : INumericField<double>
    {
        double Maximum { get; set; }

        double Minimum { get; set; }

        double Step { get; set; }
    }
}
