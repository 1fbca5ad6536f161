/*
 * A value holder for numbers that also carries a unit string.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface INumericField<T> : IValueHolder<T>, IInlineFormElement
    {
        string Unit { get; set; }
    }
}
