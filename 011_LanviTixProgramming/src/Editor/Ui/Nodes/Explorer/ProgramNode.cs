/*
 * Shows one managed program as a leaf node in the explorer tree. The constructor subscribes to the
 * program's PropertyChanged event and computes visibility, removability, icon and hint. Later
 * changes are posted to the UI dispatcher, where the icon is always recomputed, the hint only when
 * IsActive or IsSelected changed, and the owner's context menu is refreshed. A rename moves the
 * program to a new path under its current parent. Dispose removes the event subscription; until
 * then the program's event keeps a reference to this node.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Ui;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Nodes.Explorer
{
    /// <summary>
    /// Represents a program node.
    /// </summary>
    internal sealed class ProgramNode : TreeNodeEx, IDisposable
    {
        /// <summary>
        /// Set on the first Dispose call, so the handler is removed only once.
        /// </summary>
        private bool disposed;
        private bool isEditingName;
        /// <summary>
        /// Cached hint text, computed in the constructor and recomputed only when IsActive or
        /// IsSelected changes.
        /// </summary>
        private string hint;

        public ProgramNode(ProgramExplorer owner, IManagedProgram program)
        {
            Owner = owner;
            Program = program ?? throw new ArgumentNullException(nameof(program));
            IsLazy = false;
            IsExpandable = false;
            Content = this;

            // Register for PropertyChanged events
            Program.PropertyChanged += OnPropertyChanged;

            // Hidden programs never show, and default programs show only when the owner's
            // ShowAllPrograms is set; e.g. a non-hidden default program with ShowAllPrograms false
            // is not visible.
            IsVisible = !program.IsHidden && (!program.IsDefaultProgram || owner.ShowAllPrograms);

            // System programs, and every program in a read-only explorer, cannot be removed.
            IsRemovable = !program.IsSystemProgram && !owner.IsReadOnly;
            // The owner checks the edited text against this program; a null or empty message means
            // the name is accepted.
            NameValidator = new CallbackValidator(arg => Owner.ValidateNewProgramName(Program, (string)arg));
            Icon = GetProgramIcon();
            hint = GetProgramHint();
            ContextMenu = (IList)owner.ContextMenuItems;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
        }

        public ProgramExplorer Owner { get; }

        public IManagedProgram Program { get; }
        
        /// <inheritdoc />
        public string Hint
        {
            get => hint;
            set
            {
                // An unchanged hint raises no notification.
                if (hint == value)
                {
                    return;
                }
                hint = value;
                RaisePropertyChanged(nameof(Hint));
            }
        }

        /// <inheritdoc />
        public IValidator NameValidator { get; }

        /// <inheritdoc />
        public string Name
        {
            get => Program.Name;
            set
            {
                // Assigning the current name does nothing; otherwise the program moves itself
                // rather than going through the owner.
                if (Program.Name == value)
                {
                    return;
                }
                SetNewProgramName(value);
            }
        }

        public bool IsEditingName
        {
            get => isEditingName;
            set
            {
                if (isEditingName == value)
                {
                    return;
                }
                isEditingName = value;
                RaisePropertyChanged(nameof(IsEditingName));
            }
        }
        
        /// <inheritdoc />
        public override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            Owner.RefreshContextMenu();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"Program: {Program}";
        }
        
        private void SetNewProgramName(string newName)
        {
            // The new path keeps the program in its current parent, e.g. parent "R1\Program" and
            // name "Main" gives "R1\Program\Main".
            Program.Move(System.IO.Path.Combine(Program.Parent.FullPath, newName));
        }

        private string GetProgramIcon()
        {
            // The checks run in this order: submit programs (selected or not), binary programs,
            // programs without synchronization, programs with only a data file, and finally source
            // programs. Example: a synchronized program with a data file but no source file gets
            // the data-file icon whether or not it is selected.
            if (Program.ProgramType == ProgramType.Submit)
            {
                if (!Program.IsSelected)
                {
                    return IconNames.SubmitProgramIcon;
                }
                return IconNames.SelectedSubmitProgramIcon;
            }
            if (Program.ProgramType == ProgramType.Binary)
            {
                return IconNames.DatFileProgramIcon;
            }

            if (Program.SynchronizationMode == SynchronizationMode.None)
            {
                if (!Program.IsSelected)
                {
                    return IconNames.ProgramProgramIcon;
                }
                return IconNames.SelectedProgramProgramIcon;
            }
            if (Program.KrlSourceFile == null && Program.KrlDatFile != null)
            {
                return IconNames.DatFileProgramIcon;
            }
            if (!Program.IsSelected)
            {
                return IconNames.SourceFileProgramIcon;
            }
            return IconNames.SelectedSourceFileProgramIcon;
        }

        private string GetProgramHint()
        {
            // Collects up to two parts, the selection text and the active text, joined by ", " and
            // wrapped in parentheses. Example: a selected submit program found first in the start
            // submits that is also active gives "(" + SubmitN with 1 + ", " + active text + ")".
            var hintBuilder = new StringBuilder(50);
            if (Program.IsSelected)
            {
                if (Program.ProgramType != ProgramType.Submit)
                {
                    hintBuilder.Append(Resources.SimpleSelectedProgramHint);
                }
                else
                {
                    var submitNumber = GetSubmitNumber();
                    // A result of zero or less means no start-submit number was found, so the
                    // plain submit text is used.
                    if (submitNumber > 0)
                    {
                        hintBuilder.AppendFormat(Resources.SubmitN, submitNumber);
                    }
                    else
                    {
                        hintBuilder.Append(Resources.Submit);
                    }
                }
            }
            if (Program.IsActive)
            {
                if (hintBuilder.Length > 0)
                {
                    hintBuilder.Append(", ");
                }
                hintBuilder.Append(Resources.SimpleActiveProgramHint);
            }

            // A program that is neither selected nor active gets an empty hint without
            // parentheses.
            if (hintBuilder.Length > 0)
            {
                return $"({hintBuilder})";
            }
            return string.Empty;
        }

        private int GetSubmitNumber()
        {
            // A missing manager, a missing configuration or a null StartSubmits list all lead to
            // -1.
            var startSubmits = Program.Manager?.KrlExecutor.Configuration?.StartSubmits;
            if (startSubmits == null)
            {
                return -1;
            }

            // Returns the 1-based position of the first entry whose module name equals the program
            // name with an exact, case-sensitive match; a match at index 2 returns 3.
            for (var i = 0; i < startSubmits.Count; i++)
            {
                if (startSubmits[i].SubmitModuleName == Program.Name)
                {
                    return i + 1;
                }
            }

            return -1;
        }
        
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The update is posted to the application's dispatcher; when Dispatcher is null,
            // nothing is posted.
            System.Windows.Application.Current.Dispatcher?.BeginInvoke(() =>
            {
                // The icon is recomputed on every change because type, selection, synchronization
                // mode and file presence all feed into it.
                Icon = GetProgramIcon();
                if (e.PropertyName == nameof(IManagedProgram.IsActive) || e.PropertyName == nameof(IManagedProgram.IsSelected))
                {
                    Hint = GetProgramHint();
                }
                Owner.RefreshContextMenu();
            });
        }

        private void Dispose(bool disposing)
        {
            if (!disposed & disposing)
            {
                // Removes the subscription made in the constructor, so the program no longer calls
                // back into this node.
                Program.PropertyChanged -= OnPropertyChanged;
            }
            disposed = true;
        }
    }
}
