/*
 * Answers whether a given inline form element is currently visible.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface IElementStateProvider
    {
        bool IsVisible(IInlineFormElement element);
    }
}
