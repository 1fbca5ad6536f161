/*
 * Shows one button per engineering level, stacked from top to bottom, and tracks which level is
 * active. Any change to the level collection, or a new button height, discards and rebuilds all
 * buttons unless the control's own layout suspension is on. A click looks up the level through the
 * button's Tag and routes it through ActivateLevel. The ActiveLevel setter then either raises
 * ActiveLevelChanged or, when the same level is picked again, reapplies the checked marks through
 * OnWorkspaceLoaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelneVel.CoreUtil.Logging;
using BelneVel.BrisaLio.Controls;

namespace BelneVel.BrisaLio.Internal
{
    internal class EngineeringLevelControl : Panel
    {
        #region Fields

        private readonly EngineeringLevelCollection engineeringLevels = new EngineeringLevelCollection();

        /// <summary>
        /// Neighbouring buttons overlap by one pixel. At 32, button 2 sits at y = 31 × 2 = 62, and
        /// three levels need 3 × 31 + 1 = 94 pixels.
        /// </summary>
        private int buttonHeight = 32;
        private EngineeringLevelDescription activeLevel;

        private IContainer components;

        /// <summary>
        ///     Switch for temporarily stop Re-Layout
        /// </summary>
        private bool suspendLayout;

        /// <summary>
        /// One tooltip component serves every button, including buttons from earlier rebuilds.
        /// </summary>
        private readonly ToolTip tp = new ToolTip();

        #endregion

        #region Constructors

        public EngineeringLevelControl()
        {
            InitializeComponent();
            engineeringLevels.Changed += EngineeringLevels_Changed;
        }

        #endregion

        #region Events

        /// <summary>
        ///     Event that's raised when ActiveLevel changes.
        /// </summary>
        public event EventHandler ActiveLevelChanged;

        #endregion

        #region Properties

        public EngineeringLevelDescription ActiveLevel
        {
            get => activeLevel;
            // A new value only raises ActiveLevelChanged and leaves the buttons' checked states
            // alone. Setting the current level again instead re-checks the buttons through
            // OnWorkspaceLoaded.
            private set
            {
                if (activeLevel != value)
                {
                    activeLevel = value;
                    ActiveLevelChanged?.Invoke(this, new EventArgs());
                }
                else if (ActiveLevel != null)
                {
                    OnWorkspaceLoaded(ActiveLevel.Name);
                }
            }
        }

        public int ButtonHeight
        {
            set
            {
                // Rebuilds only on a real change, so setting the same height does nothing.
                if (buttonHeight != value)
                {
                    buttonHeight = value;
                    CreateButtons();
                }
            }
        }

        public EngineeringLevelCollection EngineeringLevels => engineeringLevels;

        /// <summary>
        ///     Number of pixels height that the control needs for the current parameter settings.
        /// </summary>
        public int NeededHeight => EngineeringLevels.Count * (buttonHeight - 1) + 1;

        #endregion

        #region Methods

        /// <summary>
        /// Only levels that currently have a button can match, and the first match wins. An unknown
        /// name leaves ActiveLevel unchanged.
        /// </summary>
        public void ActivateLevel(string name)
        {
            foreach (var desc in engineeringLevels)
            {
                if (desc.button != null && desc.Name == name)
                {
                    ActiveLevel = desc;
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the field directly, so no ActiveLevelChanged event is raised. The matching button
        /// gets the Checked flag and every other button loses it. An unmatched name leaves
        /// activeLevel as it was and unchecks all buttons.
        /// </summary>
        public void OnWorkspaceLoaded(string name)
        {
            foreach (var desc in engineeringLevels)
            {
                if (desc.button != null)
                {
                    if (desc.Name == name)
                    {
                        activeLevel = desc;
                        desc.button.State |= Syncfusion.Windows.Forms.ButtonAdvState.Checked;
                    }
                    else
                    {
                        desc.button.State &= ~Syncfusion.Windows.Forms.ButtonAdvState.Checked;
                    }

                    desc.button.Invalidate();
                }
            }
        }

        /// <summary>
        ///     Resumes normal layout logic.
        /// </summary>
        public new void ResumeLayout()
        {
            // The flag is cleared first so that CreateButtons actually runs.
            suspendLayout = false;
            CreateButtons();
            base.ResumeLayout();
        }

        /// <summary>
        ///     Suspends the layout logic for the control.
        /// </summary>
        public new void SuspendLayout()
        {
            suspendLayout = true;
            base.SuspendLayout();
        }

        /// <summary>
        /// Stores the new button back on the level, which is what makes the level eligible in
        /// ActivateLevel and OnWorkspaceLoaded.
        /// </summary>
        private BrisaLioButton CreateButton(int index)
        {
            var button = new BrisaLioButton
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Appearance = ButtonAppearance.Engineering,
                BorderStyleAdv = Syncfusion.Windows.Forms.ButtonAdvBorderStyle.Office2007,
                IsMouseDown = false,
                KeepFocusRectangle = false,
                Margin = new Padding(0),
                PushButton = false,
                Cursor = Cursors.Hand,
                Size = new Size(ClientRectangle.Width, buttonHeight),
                Location = new Point(0, (buttonHeight - 1) * index),
                TabIndex = index,
                UseVisualStyle = true,
                Tag = engineeringLevels[index],
                Name = engineeringLevels[index].Name,
                Text = engineeringLevels[index].DisplayName,
                Image = engineeringLevels[index].Image,
                Enabled = engineeringLevels[index].Workspace.Enabled,
                State = Syncfusion.Windows.Forms.ButtonAdvState.Normal
            };

            // If the button rejects this setting, the error is logged and the button is still
            // created and returned.
            try
            {
                button.ResetStateOnLostFocus = false;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            if (!string.IsNullOrEmpty(engineeringLevels[index].Tooltip))
            {
                tp.SetToolTip(button, engineeringLevels[index].Tooltip);
            }

            engineeringLevels[index].button = button;
            return button;
        }

        private void CreateButtons()
        {
            // While suspended, changes are ignored. The deferred rebuild happens in the public
            // ResumeLayout.
            if (suspendLayout)
            {
                return;
            }

            base.SuspendLayout();
            // Removes every current button before the whole set is recreated from index 0.
            Controls.Clear();
            for (var i = 0; i < engineeringLevels.Count; i++)
            {
                var button = CreateButton(i);
                button.Click += OnKuiBtnClick;
                Controls.Add(button);
            }

            base.ResumeLayout();
        }

        private void EngineeringLevels_Changed(object sender, EngineeringLevelsChangedEventArgs e)
        {
            CreateButtons();
        }

        private void OnKuiBtnClick(object sender, EventArgs e)
        {
            // The Tag was set to the level in CreateButton, so its Name leads back to the same
            // level.
            ActivateLevel(
                ((EngineeringLevelDescription)((BrisaLioButton)sender).Tag).Name);
        }

        #endregion

        #region InitialisierungComponents

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The SuspendLayout called here is this class's own version, so suspendLayout stays true
        /// after construction. ResumeLayout(false) binds to the base overload and does not clear
        /// the flag, so no buttons are built until the parameterless ResumeLayout is called.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // EngineeringLevelControl
            // 
            Name = "EngineeringLevelControl";
            Size = new Size(211, 259);
            ResumeLayout(false);
        }

        #endregion
    }
}
