/*
 * A UI command that closes whatever editor the framework currently has open. Each time its state
 * is queried, GetCommandState rebuilds the display name, tooltip and icon from that editor, so the
 * label always names the editor that OnExecute would close.
 */
namespace BelneVel.AFApplicationCore.Commands
{
using Syritia.Components;
using Syritia.UIFramework;
using Properties;

public class CloseCurrentEditorCommand : DynamicUICommand
{
    private readonly IUIFramework2 uiFramework;

    public CloseCurrentEditorCommand(IUIFramework2 uiFramework)
    {
        this.uiFramework = uiFramework;
        OriginalName = "ApplicationCore.CloseActiveEditor";
    }
    #region Overrides of DynamicUICommand

    public override CommandStates GetCommandState(object context, params object[] parameters)
    {   
        if (uiFramework.CurrentEditor != null)
        {
            DisplayName = string.Format(Resources.CloseActiveEditor, uiFramework.CurrentEditor.Caption);
            ToolTipText = string.Format(Resources.CloseActiveEditorToolTip, uiFramework.CurrentEditor.Caption);
            // An editor with no icon name falls back to EmptyIcon, the same icon used when no
            // editor is open.
            IconName = string.IsNullOrEmpty(uiFramework.CurrentEditor.IconName) ? "EmptyIcon" :uiFramework.CurrentEditor.IconName;
        }
        else
        {
            DisplayName = ToolTipText = Resources.CloseActiveEditorDefault;
            IconName = "EmptyIcon";
        }

        // Returns Enabled|Visible only while an editor is open; otherwise no flags are set, so the
        // command is neither enabled nor visible.
        return uiFramework.CurrentEditor != null ? (CommandStates.Enabled | CommandStates.Visible ): default(CommandStates);
    }

    protected override void OnExecute(object context, params object[] parameters)
    {
        // Checked again because execution is not bound to an earlier state query.
        if (uiFramework.CurrentEditor != null)
            uiFramework.CurrentEditor.Close();
    }

    #endregion

}
}
