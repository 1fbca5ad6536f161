/*
 * Names injection methods. The first eight match members of IEasyTeachUserKeyBarInjector, and the
 * last two have no counterpart in that interface.
 */
namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts
{
    public enum EasyTeachInjectionMethods
    {
        BeforeOnInsertInlineForm,
        AfterOnInsertInlineForm,
        OnKeyEventPackBar,
        CreateKey3,
        GetSelectedInlineFormProvider,
        ShouldChangeSelectedKeys,
        ChangeSelectedKeys,
        IsCurrentMovementTypeAllowed,
        GetUserKeyBarIdsWithReady2PilotSupport,
        RaiseReady2PilotKeyEvent,
    }
}
