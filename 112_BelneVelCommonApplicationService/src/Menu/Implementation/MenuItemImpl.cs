/*
 * Defines a leaf menu entry tied to a single CommandCall. Configuration supplies the command, and
 * UpdateState mirrors its state into IsChecked and IsEnabled, with IsEnabled also limited by
 * whatever condition result the parent folder passes down. AttachManager attaches the command to
 * the provider, Check checks the command, and Validate requires a display resource key. Clones
 * share the same CommandCall instance.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Syritia.Components;

using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.Configuration;
using BelneVel.Common.Startup;

namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    /// <summary>
    /// Represents a single command item in menusystem
    /// </summary>
    [XmlRoot("MenuItem")]
    public class MenuItemImpl : MenuElementImpl, IMenuItem
    {
        private bool isChecked;
        private CommandCall commandCall;

        #region Properties

        /// <inheritdoc />
        [XmlIgnore]
        public bool IsChecked
        {
            get { return this.isChecked; }
            private set
            {
                // A property change is raised only on a real change, so calling UpdateState
                // repeatedly does not flood listeners with notifications.
                if (this.isChecked != value)
                {
                    this.isChecked = value;
                    this.FirePropertyChanged("IsChecked");
                }
            }
        }

        /// <inheritdoc />
        [XmlElement(ElementName = "CommandCall", Type = typeof(CommandCall))]
        [Description("The command call associated with this menu item")]
        public CommandCall CommandCall
        {
            get { return this.commandCall; }
            set { this.commandCall = value; }
        }

        /// <inheritdoc />
        [XmlIgnore]
        public string FullElementIdPath
        {
            get { return base.ElementIdPath; }
        }

        #endregion Properties

        public MenuItemImpl()
        { }

        /// <summary />
        public MenuItemImpl(string commandName, bool isChecked, string systemName, string displayName, bool isEnabled, int mergeOrder)
            : base(systemName, displayName, isEnabled, mergeOrder)
        {
            this.commandCall = new CommandCall(commandName);
            this.isChecked = isChecked;
        }

        /// <inheritdoc />
        public override object Clone()
        {
            MenuItemImpl copy = new MenuItemImpl();
            CopyMembers(copy);
            return copy;
        }

        /// <inheritdoc />
        protected override void CopyMembers(DisplayElementImpl copy)
        {
            base.CopyMembers(copy);
            MenuItemImpl itemCopy = (MenuItemImpl)copy;
            itemCopy.isChecked = this.isChecked;
            // The CommandCall reference is shared rather than cloned, so every copy that merging
            // adds points at the same command object.
            itemCopy.commandCall = this.commandCall;
        }

        /// <inheritdoc />
        public override bool IsFolder
        {
            get { return false; }
        }

        #region General menu handling

        /// <inheritdoc />
        public override void Check()
        {
            base.Check();

            if (this.commandCall != null)
            {
                // Any failure in the command check is wrapped in StartupCheckFailedException,
                // which names this item, while the original exception is kept as the inner
                // exception.
                try
                {
                    this.commandCall.Check();
                }
                catch (Exception ex)
                {
                    throw new StartupCheckFailedException(string.Format("CommandCall check failed for MenuItem \"{0}\".", this.ToString()), ex);
                }
            }
            else
            {
                // An item without a command is allowed. It is only traced at Information level,
                // and UpdateState keeps it unchecked and disabled.
                this.manager.Trace.WriteLine(System.Diagnostics.TraceEventType.Information, "The menu item \"{0}\" has no command attached.", this.ToString());
            }
        }

        internal override void UpdateState(bool parentConditionOk)
        {
            if (this.commandCall != null)
            {
                // Each flag is tested separately from the returned bit set. For example,
                // Checked|Enabled with parentConditionOk false gives IsChecked true and IsEnabled
                // false.
                CommandStates state = this.commandCall.SafeGetState();
                this.IsChecked = (state & CommandStates.Checked) == CommandStates.Checked;
                this.IsEnabled = parentConditionOk && ((state & CommandStates.Enabled) == CommandStates.Enabled);
            }
            else
            {
                this.IsChecked = false;
                this.IsEnabled = false;
            }
        }

        internal override void AttachManager(MenuProviderImpl manager)
        {
            base.AttachManager(manager);

            if (this.commandCall != null)
            {
                this.commandCall.Attach(manager);
            }
        }
        #endregion General menu handling
        #region Configuration

        /// <inheritdoc />
        public override void Validate()
        {
            base.Validate();
            // Unlike folders and roots, items must have a display resource key.
            ConfigurationHelpers.CheckStringProperty(this, "DisplayNameResourceKey");
            if (this.commandCall != null)
            {
                this.CommandCall.Validate();
            }
            this.IsValid = true;
        }
        #endregion Configuration
    }
}
