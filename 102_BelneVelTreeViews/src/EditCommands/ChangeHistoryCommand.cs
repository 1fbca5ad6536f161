/*
 * Builds a submenu listing the change history of the single external file selected in the UI
 * framework. Each read of SubCommandInfos runs CreateCommands again, so the list follows the
 * current selection. There is one entry per history record, newest first, or one placeholder that
 * describes how the file was added when it has no history. Every entry wraps a command whose
 * action is empty and whose state callback returns OFF, and OnExecute of this command does
 * nothing.
 */
namespace BelneVel.TreeViews.EditCommands
{
    using BelneVel.AFApplicationCore;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
    using BelneVel.TreeViews.Nodes.DocumentsView2;
    using Syritia.UIFramework;
    using Syritia.Components;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// 「変更履歴」コマンドを定義します。
    /// </summary>
    public class ChangeHistoryCommand : CollectionCommand
    {
        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeHistoryCommand" /> class.
        /// </summary>
        /// <param name="uiFramework">UI framework.</param>
        public ChangeHistoryCommand(IUIFramework2 uiFramework)
        {
            this.uiFramework = uiFramework;
            this.OriginalName = "TreeViews.FileHistory";
        }

        #endregion

        #region パブリック プロパティ

        /// <summary>
        /// このコマンドにより生成されたコマンドに関する情報です。
        /// </summary>
        public override IList SubCommandInfos => this.CreateCommands();

        #endregion

        #region プロテクト メソッド

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="parameters">Parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
        }

        #endregion

        #region パブリック メソッド

        #endregion

        #region スタティック メソッド

        private static string CommandName(ChangeHistoryEntry changeHistoryEntry)
        {
            // Joins name, change type and timestamp ticks with dots: Name "plan", ChangeType X and
            // Ticks 100 give "plan.X.100". The ticks keep entries apart when the same name and
            // change type recur at different times.
            return string.Format("{0}.{1}.{2}", changeHistoryEntry.Name, changeHistoryEntry.ChangeType, changeHistoryEntry.Timestamp.Ticks);
        }

        private static CommandInfo GetCommandInfo(string displayName, string commandName)
        {
            // The action lambda is empty and the state lambda returns OFF, so the entry's command
            // does no work.
            var com = new GlobalSyritiaCommand(commandName, () => { }, () => { return CommandStates.OFF; });
            return new CommandInfo
            {
                DisplayName = displayName,
                SystemName = com.OriginalName,
                OriginalName = com.OriginalName,
                Command = com,
            };
        }

        private static string GetNoHistroyText(IExternalFile externalFile)
        {
            if ((externalFile == null) || (externalFile.Manifest == null))
            {
                return string.Empty;
            }

            // Flags are tested in the order Automatic, Manual, SavedExternal, and the first match
            // wins. A value of Automatic|Manual therefore yields the automatic text. When no flag
            // matches, the result is an empty string.
            if ((externalFile.Manifest.AdditionType & ExternalFileAdditionType.Automatic) == ExternalFileAdditionType.Automatic)
            {
                return Resources.FileAdditionTypeAutomatic;
            }

            if ((externalFile.Manifest.AdditionType & ExternalFileAdditionType.Manual) == ExternalFileAdditionType.Manual)
            {
                return Resources.FileAdditionTypeManual;
            }

            if ((externalFile.Manifest.AdditionType & ExternalFileAdditionType.SavedExternal) == ExternalFileAdditionType.SavedExternal)
            {
                return Resources.FileAdditionTypeSavedExternal;
            }

            return string.Empty;
        }

        private static string GetCommandName(IExternalFile externalFile)
        {
            try
            {
                // Falls back from display name, to the last segment of the archive folder path, to
                // ToString. Path.GetFileName returns null only for a null path, which passes on to
                // ToString.
                return externalFile.DisplayName ?? Path.GetFileName(externalFile.ArchiveFolderPath) ?? externalFile.ToString();
            }
            catch (ArgumentException)
            {
                // Path.GetFileName can throw ArgumentException for invalid path characters, and
                // this falls back to ToString.
                return externalFile.ToString();
            }
        }

        #endregion

        #region プライベート メソッド

        private IList CreateCommands()
        {
            var commands = new List<CommandInfo>();
            var ss = this.uiFramework.SelectedObject as SelectionObject;
            // An empty list is returned when the selection is not a SelectionObject or is not a
            // single IExternalFile.
            if (ss == null)
            {
                return commands;
            }

            var externalFile = ss.GetSingleSelectedObject() as IExternalFile;
            if (externalFile == null)
            {
                return commands;
            }

            // Sorting by Timestamp descending puts the newest change at the top of the submenu.
            var history = externalFile.GetChangeHistoryEntries().OrderByDescending(h => h.Timestamp).ToList();
            if (history.Any())
            {
                history.ForEach(h =>
                    {
                        commands.Add(GetCommandInfo(ArchiveFileNode.HistoryToolTip(h), CommandName(h)));
                    });
            }
            else
            {
                commands.Add(GetCommandInfo(GetNoHistroyText(externalFile), GetCommandName(externalFile)));
            }

            return commands;
        }

        #endregion

        #region フィールド

        private readonly IUIFramework2 uiFramework;

        #endregion
    }
}
