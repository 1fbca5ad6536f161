/*
 * Holds the state shared by the file-name dialogs, such as the config save dialog: the typed file
 * name, the overwrite choice and its warning flag, and the DialogResult that a launcher reads once
 * the modal dialog closes. File-name checks run through the IDataErrorInfo indexer, and
 * HasValidationErrors reuses that indexer so the view and the commands agree on what counts as an
 * error. The two commands built in the constructor receive this instance.
 */
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Input;
    using Adapters;
    using Common.ResourceAccess;
    using DataContracts.Enums;
    using CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using SmartHMI.Trace.util;
    using BelneVel.Trace.Config.util;
    using Commands.Dialogs;

    public class DialogViewModelBase : CanExecuteEnabledPropertyChangedNotifier, IDataErrorInfo
    {
        private readonly ITraceConfigurationServiceProvider serviceProvider;

        private string fileName;
        private bool isOverrideWarningVisible;
        private IIndexedResourceAccessor resources;
        private bool shouldFileBeOverridden;

        /// <summary>
        /// A null argument throws ArgumentNullException before anything is assigned. The overwrite
        /// flag is set through its property, so it already raises a change notification.
        /// </summary>
        protected DialogViewModelBase([NotNull] IEnumerable<string> existingDisplayNames, [NotNull]ITraceConfigurationServiceProvider serviceProvider, bool isOverwriteCheckedInitially)
        {
            if (existingDisplayNames == null)
            {
                throw new System.ArgumentNullException("existingDisplayNames");
            }

            if (serviceProvider == null)
            {
                throw new System.ArgumentNullException("serviceProvider");
            }

            this.serviceProvider = serviceProvider;

            ShouldFileBeOverridden = isOverwriteCheckedInitially;
            CheckFileExistenceCommand = new CheckFileExistenceCommand(this);
            GenerateProposedFileNameCommand = new GenerateProposedFileNameCommand(this);

            ExistingDisplayNames = existingDisplayNames;
        }

        public IEnumerable<string> ExistingDisplayNames
        {
            get;
            private set;
        }
            
        public ConfigurationContainer ConfigurationContainer { get; set; }

        public ICommand CheckFileExistenceCommand { get; set; }

        public string ConfigDir { get; set; }

        public ICommand GenerateProposedFileNameCommand { get; set; }

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
                this.FirePropertyChanged(() => FileName);
            }
        }

        public bool IsManipulatedManually
        {
            get;
            set;
        }

        public bool IsOverrideWarningVisible
        {
            get
            {
                return isOverrideWarningVisible;
            }
            set
            {
                isOverrideWarningVisible = value;
                this.FirePropertyChanged(() => IsOverrideWarningVisible);
            }
        }

        public IIndexedResourceAccessor Resources
        {
            get
            {
                // Resolved from the service provider on first read and cached in the field, so
                // later reads skip the lookup.
                return resources ?? (resources = serviceProvider.GetService<IIndexedResourceAccessor>());
            }
        }

        /// <summary>
        /// Derived dialogs set this from their button handlers, for example to Cancel or Discard,
        /// and the launcher returns it after the modal dialog has closed.
        /// </summary>
        public DialogResult DialogResult { get; set; }

        /// <summary>
        /// Only names listed here count towards HasValidationErrors. A newly validated property
        /// needs an entry here and a case in the indexer.
        /// </summary>
        private static readonly string[] PropertiesToValidate = new string[] { "FileName" };

        public bool ShouldFileBeOverridden
        {
            get
            {
                return shouldFileBeOverridden;
            }
            set
            {
                shouldFileBeOverridden = value;
                this.FirePropertyChanged(() => ShouldFileBeOverridden);
            }
        }

        public string TemplateNameWithoutSuffix
        {
            get
            {
                // A missing config info or display name yields an empty string rather than an
                // exception.
                if (ConfigurationContainer.ConfigInfo == null || ConfigurationContainer.ConfigInfo.DisplayName == null)
                {
                    return string.Empty;
                }

                // The display name goes through TrimAfterFirstRegexMatch twice, first with the
                // controller-type pattern and then with the version pattern. The second call sees
                // the output of the first.
                return ConfigurationContainer.ConfigInfo.DisplayName.TrimAfterFirstRegexMatch(Constants.ContainingKssOrVssControllerTypePattern).TrimAfterFirstRegexMatch(Constants.ContainingVersionPattern);
            }
        }

        public bool HasValidationErrors
        {
            get
            {
                // True as soon as the indexer returns a non-empty message for any listed property.
                return PropertiesToValidate.Any(prop => !string.IsNullOrEmpty(this[prop]));
            }
        }

        public string Error { get; private set; }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "FileName":
                        if (string.IsNullOrEmpty(FileName))
                        {
                            return Properties.Resources.FileNameMustNotBeEmpty;
                        }

                        // Allows only ASCII letters, digits and the characters - _ . # + § $ % &.
                        // For example, 'Trace_01.cfg' passes, but 'trace 1' fails because of the
                        // space.
                        if (!Regex.IsMatch(FileName, "^[a-zA-Z0-9-_.#+§$%&]+$"))
                        {
                            return Properties.Resources.FileNameInvalid;
                        }

                        break;
                }

                // Any other property name, or a valid file name, reports no error as an empty
                // string.
                return string.Empty;
            }
        }
    }
}
