/*
 * An inline object whose edit can be confirmed or cancelled.
 */
namespace BelneVel.Editors.Krl.SmartHmiView
{
    public interface IInlineObject
    {
        void Confirm();

        void Cancel();
    }
}
