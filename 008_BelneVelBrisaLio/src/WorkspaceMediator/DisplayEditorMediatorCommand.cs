namespace BelneVel.BrisaLio.WorkspaceMediator
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    using BelneVel.CoreUtil.Logging;

    using Syritia.Components;
    using Syritia.UIFramework;

    /// <summary>
    ///     Command which represents the editor as an command.
    /// </summary>
    public class DisplayEditorMediatorCommand : DynamicUICommand
    {
        /// <summary>
        ///     The commands command name's prefix
        /// </summary>
        internal const string DisplayEditorMediatorCommandPrefix = "BrisaLio.WorkspaceMediator.DisplayEditor";

        /// <summary>
        /// An icon name is used even when nothing is configured, so the button always has an image
        /// entry.
        /// </summary>
        private const string NoIconName = "EmptyIcon";

        private readonly IUIFramework2 uiFramework;

        private WorkspaceEditorConfiguration editorConfiguration;

        private IEditorFrame2 editorFrame;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DisplayEditorMediatorCommand" /> class.
        /// </summary>
        /// <param name="buttonIndex">Button index to use.</param>
        /// <param name="uiFramework">UI framework to use.</param>
        public DisplayEditorMediatorCommand(int buttonIndex, IUIFramework2 uiFramework)
        {
            this.uiFramework = uiFramework;
            // The name is the prefix followed by the index, for example DisplayEditor3 for button
            // 3, which is how WorkspaceMediator finds this command again.
            this.OriginalName = ComputeCommandName(buttonIndex);

            this.SetUIElements(null, NoIconName, null);
        }

        /// <summary>
        ///     Editor states
        /// </summary>
        public enum EditorStates
        {
            /// <summary>
            ///     Editor will be opened if not open yet.
            /// </summary>
            Open = 0, 

            /// <summary>
            ///     Editor will be closed.
            /// </summary>
            Close, 

            /// <summary>
            ///     Editor will be hidden if visible, but not closed.
            /// </summary>
            Hidden
        }

        /// <summary>
        ///     Gets and sets the workspace editor configuration.
        /// </summary>
        public WorkspaceEditorConfiguration EditorConfiguration
        {
            get
            {
                return this.editorConfiguration;
            }

            set
            {
                this.editorConfiguration = value;
                // Without an open command the button gets blank text and the empty icon;
                // GetCommandState then also hides it.
                if (this.editorConfiguration != null && this.editorConfiguration.OpenEditorCommand != null)
                {
                    this.SetUIElements(
                        this.editorConfiguration.OpenEditorCommand.DisplayName, 
                        this.editorConfiguration.OpenEditorCommand.IconName, 
                        this.editorConfiguration.OpenEditorCommand.ToolTipText);
                }
                else
                {
                    this.SetUIElements(string.Empty, DisplayEditorMediatorCommand.NoIconName, string.Empty);
                }
            }
        }

        /// <summary>
        ///     Gets and sets the editor frame.
        /// </summary>
        public IEditorFrame2 EditorFrame
        {
            get
            {
                return this.editorFrame;
            }

            set
            {
                // The handler is taken off the old frame before replacing it, so a frame that is
                // no longer tracked cannot clear the new reference when it closes.
                this.RegisterCloseEventHandler(false);

                this.editorFrame = value;

                this.RegisterCloseEventHandler(true);
            }
        }

        /// <summary>
        ///     Computes the command name, using the command's prefix and the button index.
        /// </summary>
        /// <param name="buttonIndex">The button number. </param>
        /// <returns>The command name.</returns>
        public static string ComputeCommandName(int buttonIndex)
        {
            return DisplayEditorMediatorCommandPrefix + buttonIndex;
        }

        /// <summary>
        ///     Used to query in which state a command is in: e.g. disabled or enabled within the GUI.
        /// </summary>
        /// <param name="context">
        ///     Context is the "object" on which the command should be evaluated if applicable. E.g. when a file
        ///     extension "*.txt" should be opened, context refers to the item in the failing enumeration where
        ///     the file name "test.txt" is fetched from. May be <see langword="null" />.
        /// </param>
        /// <param name="parameters">Optional parameters used for command execution.</param>
        /// <returns>Returns the command state. Never returns <see langword="null" />.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Buttons without a configured open command are hidden instead of disabled.
            if (this.EditorConfiguration == null || this.EditorConfiguration.OpenEditorCommand == null)
            {
                return CommandStates.Invisible;
            }

            // Enablement mirrors the underlying open command, so this button is available exactly
            // when that command would be.
            return this.EditorConfiguration.OpenEditorCommand.Command.GetCommandState(context, parameters);
        }

        /// <summary>
        ///     Implements the command execution.
        /// </summary>
        /// <param name="context">
        ///     Context is the "object" on which the command should be evaluated if applicable. E.g. when a file
        ///     extension "*.txt" should be opened, context refers to the item in the failing enumeration where
        ///     the file name "test.txt" is fetched from. May be <see langword="null" />.
        /// </param>
        /// <param name="parameters">Optional parameters used for command execution.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            if (this.EditorConfiguration == null)
            {
                return;
            }

            // The cursor is restored in finally, so a failing open command does not leave the wait
            // cursor showing.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                this.SetEditorFrame();

                // A visible frame is only brought to the front; a missing or hidden one triggers
                // the open command.
                if (this.EditorFrame != null && this.EditorFrame.Visible)
                {
                    this.EditorFrame.Activate();
                }
                else
                {
                    // The editor is configured via the workspace configuration
                    if (this.EditorConfiguration != null && this.EditorConfiguration.OpenEditorCommand != null)
                    {
                        this.EditorConfiguration.OpenEditorCommand.Command.Execute(
                            this.EditorConfiguration.OpenEditorCommand.WindowContexts);
                    }

                    // Refreshed after opening, so the frame created by the command is tracked and
                    // its close is watched.
                    this.SetEditorFrame();
                }
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        private void OnEditorFrameClosed(object sender, EventArgs e)
        {
            // The field is cleared directly, not through the setter, so no unsubscribe runs for
            // the closing frame.
            this.editorFrame = null;
        }

        private void RegisterCloseEventHandler(bool registerEventHandler)
        {
            if (this.editorFrame == null)
            {
                return;
            }

            if (registerEventHandler)
            {
                this.editorFrame.Closed += this.OnEditorFrameClosed;
            }
            else
            {
                this.editorFrame.Closed -= this.OnEditorFrameClosed;
            }
        }

        private void SetEditorFrame()
        {
            IEditorFrame2 currentFrame = null;
            // Frames match when their document type equals the configuration Name, not its
            // DocumentType; the first match is taken.
            var existingFrames =
                this.uiFramework.Editors.Where(editor => editor.DocumentType == this.EditorConfiguration.Name);
            if (existingFrames.Count() > 0)
            {
                currentFrame = existingFrames.First();
            }

            // just set for a non multiInstance editor
            if (!this.EditorConfiguration.MultiInstance)
            {
                this.EditorFrame = currentFrame;
            }
        }

        private void SetUIElements(string displayName, string iconName, string toolTip)
        {
            try
            {
                // Failures while setting the UI texts are only logged, so a bad icon name cannot
                // break construction or a workspace switch.
                this.DisplayName = displayName;
                this.ToolTipText = toolTip;
                this.IconName = iconName;
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
        }
    }
}
