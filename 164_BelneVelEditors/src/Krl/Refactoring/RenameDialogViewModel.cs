/*
 * Backs the rename dialog. It holds the new name, title, rename-blocked reason and
 * open-involved-files flag, and each setter raises change notification only when the value
 * actually differs. RenameCommand is enabled only while every validation rule accepts the current
 * name. Executing it sets Result to true and closes the attached View. The header, checkbox text
 * and window title are read from resources.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Krl.Refactoring
{
    using Resources = BelneVel.Editors.Properties.Resources;
    public class RenameDialogViewModel : NotifyPropertyChanged
    {
        private string newName;
        private ICommand renameCommand;
        private string title;
        private string canNotRenameReason;
        /// <summary>
        /// Defaults to true, so the dialog starts with Silent false.
        /// </summary>
        private bool openInvolvedFiles = true;

        public RenameDialogViewModel(string title, string newName)
        {
            this.newName = newName;
            this.title = title;
            this.ValidationRules = new List<System.Func<string, string>>();
        }

        /// <summary>
        /// The rules run in list order, and the first non-null message becomes CanNotRenameReason.
        /// </summary>
        public IList<System.Func<string, string>> ValidationRules { get; set; }

        public string CanNotRenameReason
        {
            get
            {
                return this.canNotRenameReason;
            }

            set
            {
                // Returning early when the value is unchanged avoids a redundant PropertyChanged
                // notification.
                if (this.canNotRenameReason == value)
                {
                    return;
                }

                this.canNotRenameReason = value;
                this.FirePropertyChanged(() => this.CanNotRenameReason);
            }
        }

        public string ItemHeader
        {
            get
            {
                return Resources.NewName;
            }
        }

        public string NewName
        {
            get
            {
                return this.newName;
            }

            set
            {
                if (this.newName == value)
                {
                    return;
                }

                this.newName = value;
                this.FirePropertyChanged(() => this.NewName);
            }
        }

        public bool OpenInvolvedFiles
        {
            get
            {
                return this.openInvolvedFiles;
            }

            set
            {
                if (this.openInvolvedFiles == value)
                {
                    return;
                }

                this.openInvolvedFiles = value;
                this.FirePropertyChanged(() => this.OpenInvolvedFiles);
            }
        }

        public string OpenInvolvedFilesText
        {
            get
            {
                return Resources.OpenInvolvedFiles;
            }
        }

        public ICommand RenameCommand
        {
            get
            {
                // Created once on first access. Its can-execute check runs CanRename, which also
                // refreshes CanNotRenameReason as a side effect whenever WPF re-queries the
                // command.
                return this.renameCommand ?? (this.renameCommand = new RelayCommand(o => this.Rename(), o => this.CanRename()));
            }
        }

        /// <summary>
        /// Null until Rename runs; the window reads it when closing.
        /// </summary>
        public bool? Result { get; set; }

        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                if (this.title == value)
                {
                    return;
                }

                this.title = value;
                this.FirePropertyChanged(() => this.Title);
            }
        }

        public IRenamingDialog View { get; set; }

        public string WindowTitle
        {
            get
            {
                return Resources.RenameWindowTitle;
            }
        }

        /// <summary>
        /// Stops at the first rule returning a message and shows it. With no rules, or when all
        /// return null, the reason is cleared and renaming is allowed. For example, a rule
        /// returning "Name is empty" for "" disables the command and displays that text.
        /// </summary>
        private bool CanRename()
        {
            foreach (var validationRule in this.ValidationRules)
            {
                string result = validationRule(this.NewName);
                if (result != null)
                {
                    this.CanNotRenameReason = result;
                    return false;
                }
            }

            this.CanNotRenameReason = null;
            return true;
        }

        private void Rename()
        {
            // Without an attached View, nothing happens and Result stays null.
            if (this.View != null)
            {
                this.Result = true;
                this.View.Close();
            }
        }
    }
}
