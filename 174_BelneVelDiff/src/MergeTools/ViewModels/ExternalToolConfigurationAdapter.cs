/*
 * Wraps an ExternalTool data contract so that it can be edited in the options view. Each setter
 * writes the value straight through to the wrapped tool and then raises a property change
 * notification. The only state held by the adapter itself is HasValidationErrors. The wrapped tool
 * can be read back through ExternalTool, for example to persist the edited settings.
 */
using System.Diagnostics;
using BelneVel.CoreUtil.Windows;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;

namespace BelneVel.Diff.MergeTools.ViewModels
{
    /// <summary>
    /// The debugger shows the name, the active flag and the validation state instead of the type
    /// name.
    /// </summary>
    [DebuggerDisplay("{DisplayName}, IsActive: {IsActive}, HasValidationErrors: {HasValidationErrors}")]
    public class ExternalToolConfigurationAdapter : NotifyPropertyChanged
    {
        /// <summary>
        /// Every editable property reads and writes this object, so changes made through the
        /// adapter appear on it immediately.
        /// </summary>
        private readonly ExternalTool externalTool;
        private bool hasValidationErrors;

        /// <summary>
        /// Creates an adapter around a new, empty tool for entries added in the options dialog.
        /// </summary>
        public ExternalToolConfigurationAdapter()
        {
            this.externalTool = new ExternalTool();
        }

        public ExternalToolConfigurationAdapter(ExternalTool externalTool)
        {
            this.externalTool = externalTool;
        }

        public string Arguments
        {
            get
            {
                return this.externalTool.Arguments;
            }

            set
            {
                this.externalTool.Arguments = value;
                this.FirePropertyChanged(() => this.Arguments);
            }
        }

        public string Command
        {
            get
            {
                return this.externalTool.Command;
            }

            set
            {
                this.externalTool.Command = value;
                this.FirePropertyChanged(() => this.Command);
            }
        }

        public string DisplayName
        {
            get
            {
                return this.externalTool.DisplayName;
            }

            set
            {
                this.externalTool.DisplayName = value;
                this.FirePropertyChanged(() => this.DisplayName);
            }
        }

        public string Extension
        {
            get
            {
                return this.externalTool.Extension;
            }

            set
            {
                this.externalTool.Extension = value;
                this.FirePropertyChanged(() => this.Extension);
            }
        }

        public ExternalTool ExternalTool
        {
            get
            {
                return this.externalTool;
            }
        }

        public ExternalToolType ExternalToolType
        {
            get
            {
                return this.externalTool.ExternalToolType;
            }

            set
            {
                this.externalTool.ExternalToolType = value;
                this.FirePropertyChanged(() => this.ExternalToolType);
            }
        }

        /// <summary>
        /// This value lives only in the adapter and is not stored in the wrapped ExternalTool. It
        /// is set during initialization from the command and name validation.
        /// </summary>
        public bool HasValidationErrors
        {
            get
            {
                return this.hasValidationErrors;
            }

            set
            {
                hasValidationErrors = value;
                this.FirePropertyChanged(() => this.HasValidationErrors);
            }
        }

        public bool IsActive
        {
            get
            {
                return this.externalTool.IsActive;
            }

            set
            {
                this.externalTool.IsActive = value;
                this.FirePropertyChanged(() => this.IsActive);
            }
        }

        /// <summary>
        /// Raises a Command change without changing the value. The view model calls this when a
        /// tool becomes selected, so bindings on Command re-read the value.
        /// </summary>
        public void CommandChanged()
        {
            this.FirePropertyChanged(() => Command);
        }
    }
}
