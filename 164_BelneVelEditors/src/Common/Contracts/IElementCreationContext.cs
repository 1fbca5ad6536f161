/*
 * Argument to the control factory in IInlineElementManager.Create, exposing the inline element.
 */
namespace BelneVel.Editors.Common.Contracts
{
    public interface IElementCreationContext
    {
        IInlineElement InlineElement { get; }
    }
}
