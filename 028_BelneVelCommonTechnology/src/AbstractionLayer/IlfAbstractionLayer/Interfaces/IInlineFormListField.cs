/*
 * A list field whose value is a string, with optional translation of its content.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface IInlineFormListField : IValueHolder<string>, IInlineFormElement
    {
        bool TranslateContent { get; set; }
    }
}
