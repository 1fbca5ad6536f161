/*
 * Handle returned by IInlineElementManager.Create; Remove takes the element out again.
 */
namespace BelneVel.Editors.Common.Contracts
{
    public interface IInlineElement
    {
        void Remove();
    }
}
