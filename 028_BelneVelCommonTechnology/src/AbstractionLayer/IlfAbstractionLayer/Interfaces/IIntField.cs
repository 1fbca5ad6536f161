/*
 * An integer field with settable bounds and step size.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface IIntField : INumericField<int>
    {
        int Maximum { get; set; }

        int Minimum { get; set; }

        int Step { get; set; }
    }
}
