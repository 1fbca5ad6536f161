/*
 * Shows a message box, given the key of its content.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface IMessageHandler
    {
        void ShowMessageBox(string contentKey);
    }
}
