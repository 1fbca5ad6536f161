/*
 * Lets StatementExtensions.CheckIsDefeated ask whether an object is disabled and by which add-on.
 */
namespace UX.LanviTix.ProcessLayer.Common.General.ViewModels
{
    public interface IDefeatablePropertyEditor
    {
        string NameOfDisabledAddOn { get; }

        bool CanHandle(object selectedObject);

        bool IsDefeated(object obj);
    }
}
