using Caliburn.Micro;
using System.Windows;
using TelveVo.Create3D;

using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Properties;

namespace LanviTix.Programming.Commands
{    
    /// <summary>
    /// The abstract program command base.
    /// </summary>
    public abstract class ProgramCommandBase : ProgrammingCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the ProgramCommandBase class.
        /// </summary>
        /// <param name="selectionManager">Selection manager.</param>
        /// <param name="programmingContext">The IProgrammingContext instance.</param>
        /// <param name="id">The command id.</param>
        /// <param name="caption">The command caption.</param>
        /// <param name="icon">The command icon.</param>
        protected ProgramCommandBase(
          ISelectionManager selectionManager,
          IProgrammingContext programmingContext, 
          string id,
          string caption, 
          string icon)
          : this(selectionManager, programmingContext, id, caption, null, icon)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ProgramCommandBase class.
        /// </summary>
        /// <param name="selectionManager">Selection manager.</param>
        /// <param name="programmingContext">The IProgrammingContext instance.</param>
        /// <param name="id">The command id.</param>
        /// <param name="caption">The command caption.</param>
        /// <param name="toolTip">The command tooltip.</param>
        /// <param name="icon">The command icon.</param>
        protected ProgramCommandBase(
          ISelectionManager selectionManager,
          IProgrammingContext programmingContext,
          string id,
          string caption,
          string toolTip,
          string icon)
          : base(programmingContext, id, caption, toolTip, icon)
        {            
            // Both handlers are removed in Dispose; a command created per context would otherwise
            // stay referenced by the shared selection manager.
            this.SelectionManager = selectionManager;
            this.SelectionManager.SelectionChanged += this.OnSelectionChanged;
            // A change of active executor can flip derived commands' checks against
            // KrlRobotExecutor, so it triggers re-evaluation too.
            this.ProgrammingContext.ActiveKrlExecutorChanged += this.OnActiveKrlExecutorChanged;
        }

        /// <summary>
        /// Gets the selection manager.
        /// </summary>
        public ISelectionManager SelectionManager { get; }
                
        /// <summary>
        /// Gets the KRL robot executor. The executor can be null.
        /// </summary>
        public IKrlRobotExecutor KrlRobotExecutor => this.ProgrammingContext.ActiveKrlExecutor;

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Guards against unsubscribing twice when Dispose is called repeatedly.
            if (Disposed)
            {
                return;
            }

            // The base call sets Disposed, so the guard above stops any later call.
            base.Dispose(disposing);
            this.SelectionManager.SelectionChanged -= this.OnSelectionChanged;
            this.ProgrammingContext.ActiveKrlExecutorChanged -= this.OnActiveKrlExecutorChanged;
        }

        /// <summary>
        /// Gets the directory from the selection manager when one directory is selected or the parent directory of first selected program.
        /// </summary>
        /// <returns>The selected directory, the parent of first selected program or null if the selection is not proper.</returns>
        protected IManagedDirectory GetSingleSelectedDirectory()
        {
            // Returns the writable folder to act on: the single selected folder, else the parent
            // of the single selected program; null for multiple programs, a read-only target or an
            // empty selection.
            var selectedPrograms = this.SelectionManager.GetSelection<IManagedProgram>();
            if (selectedPrograms.Length > 1)
            {
                // Only one program or directory can be selected
                return null;
            }
            else
            {
                var selectedDirectories = this.SelectionManager.GetSelection<IManagedDirectory>();
                // A selected folder wins over a selected program when both are present, as long as
                // at most one program is selected.
                if (selectedDirectories.Length == 1)
                {
                    if (!selectedDirectories[0].IsReadOnly)
                    {
                        return selectedDirectories[0];
                    }
                    else
                    {
                        // selected directory isn't writable
                        return null;
                    }
                }
                
                if (selectedPrograms.Length == 1)
                {
                    // Parent is read without a null check, so a selected program is assumed to
                    // always have a parent folder.
                    var parentDir = selectedPrograms[0].Parent;

                    if (!parentDir.IsReadOnly)
                    {
                        return parentDir;
                    }
                    else
                    {
                        // Parent directory isn't writable
                        return null;
                    }
                }
                else
                {
                    // No directory OR program selected
                    return null;
                }
            }
        }

        /// <summary>
        /// Derived commands compare against the active executor, so its change must refresh the
        /// enable state.
        /// </summary>
        private void OnActiveKrlExecutorChanged(object sender, System.EventArgs e)
        {
            EvaluateCanExecute();
        }

        private void OnSelectionChanged(object sender, System.EventArgs e)
        {
             EvaluateCanExecute();
        }

    }
}
