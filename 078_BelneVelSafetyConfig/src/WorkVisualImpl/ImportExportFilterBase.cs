/*
 * Holds the view-model state shared by import/export wizard filters. The constructor builds a WPF
 * ImportExportPage, binds it to this object as its DataContext, and wraps it in an ElementHost.
 * CurrentPage hands that host to the Windows Forms wizard once CurrentStep is positive. Derived
 * filters supply navigation, finish and cancel behaviour through the abstract members, and drive
 * the page by setting the path, message, warning, progress and visibility properties. Most setters
 * fire PropertyChanged for the bound page, while ConfigPath, InfoMessage, InfoMessages and
 * WarningMessage also raise StateChanged to tell subscribers the filter state changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Resources;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.WorkVisualView;
using BelneVel.SafetyConfig.XmlExport;
using BelneVel.SafetyConfig.XmlImport;
using BelneVel.Common.ViewModel;
using BelneVel.WorkVisualCommonUI;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    public abstract class ImportExportFilterBase : PropertyChangedNotifier, IImportExportFilter
    {
        private string configPath;
        private string infoMessage;
        private List<Entry> infoMessages;
        private string progressText;
        private double progressValue;
        /// <summary>
        /// Created once in the constructor around ImportExportPage, so every positive-step call to
        /// CurrentPage returns this same host.
        /// </summary>
        protected readonly ElementHost HostControl;
        private ISafetyConfigXmlUtil safetyConfigUtil;
        private string singleMessageKey;
        /// <summary>
        /// The three area flags below start Collapsed, so no error, progress or info area shows
        /// until a setter turns it on.
        /// </summary>
        private Visibility showError = Visibility.Collapsed;
        private Visibility showImportProgress = Visibility.Collapsed;
        private Visibility showInfos = Visibility.Collapsed;
        /// <summary>
        /// Starts true, so the page opens in message mode with path selection hidden;
        /// ShowMessageMode and SelectPathMode are both computed from this flag.
        /// </summary>
        private bool showMessageMode = true;
        private Visibility showWarnings = Visibility.Collapsed;
        /// <summary>
        /// Starts empty rather than null, which matches the initially collapsed ShowWarnings.
        /// </summary>
        private string warningMessage = string.Empty;
        private SafetyConfigHandlingComponent component;

        protected ImportExportFilterBase(SafetyConfigHandlingComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            Component = component;
            // The page's bindings resolve against this filter's properties, and the resulting host
            // is the control handed out by CurrentPage.
            ImportExportPage = new ImportExportPage();
            ImportExportPage.DataContext = this;
            HostControl = WpfEditorComponent<WPFViewBase>.CreateElementHost(ImportExportPage);
        }

        public event EventHandler StateChanged;

        public abstract bool CanDoFinish { get; }

        public abstract bool CanDoNext { get; }

        public abstract bool CanDoPrevious { get; }

        public virtual System.Windows.Forms.Control CurrentPage
        {
            get
            {
                // A step of zero or below has no page from this filter, so null is returned; any
                // positive step shows the same hosted page.
                if (CurrentStep <= 0)
                {
                    return null;
                }
                else
                {
                    return HostControl;
                }
            }
        }

        public abstract string FilterCaptionKey { get; }

        public abstract string FormatName { get; }

        public abstract bool IsFinished { get; }

        public abstract bool IsLastPage { get; }

        public abstract string SelectFileMessageKey { get; }

        public object[] Parameters { get; set; }

        public ImportExportPage ImportExportPage { get; set; }

        public SafetyConfigHandlingComponent Component
        {
            get
            {
                return component;
            }

            protected set
            {
                component = value;
            }
        }

        public string ConfigPath
        {
            get
            {
                return this.configPath;
            }

            set
            {
                // Surrounding whitespace is stripped, so " a.xml " is stored as "a.xml". A null
                // value is not accepted, because Trim is called on it.
                this.configPath = value.Trim();

                this.FirePropertyChanged("ConfigPath");
                this.RaiseStateChanged();
            }
        }

        internal int CurrentStep { get; set; }

        public string InfoMessage
        {
            get
            {
                return this.infoMessage;
            }

            set
            {
                this.infoMessage = value;

                // Visibility follows the text: null or empty collapses the info area, and anything
                // else shows it. ShowInfos is notified before InfoMessage itself.
                this.ShowInfos = string.IsNullOrEmpty(this.InfoMessage) ? Visibility.Collapsed : Visibility.Visible;

                this.FirePropertyChanged("InfoMessage");
                this.RaiseStateChanged();
            }
        }

        public List<Entry> InfoMessages
        { 
            get
            {
                if (this.infoMessages == null)
                {
                    // The empty list is assigned through the property rather than the field, so
                    // the first read also fires PropertyChanged and StateChanged.
                    this.InfoMessages = new List<Entry>();
                }

                return this.infoMessages;
            }

            set
            {
                this.infoMessages = value;

                this.FirePropertyChanged("InfoMessages");

                this.RaiseStateChanged();
            }
        }

        internal ISafetyConfigMediator Mediator { get; set; }

        public abstract ImportExportPrecondition Precondition { get; }

        public string ProgressText
        {
            get
            {
                return this.progressText;
            }

            set
            {
                // Notifies only on a real change, and unlike the message setters it does not raise
                // StateChanged; ProgressValue behaves the same way.
                if (this.progressText != value)
                {
                    this.progressText = value;
                    this.FirePropertyChanged("ProgressText");
                }
            }
        }

        public double ProgressValue
        {
            get
            {
                return this.progressValue;
            }

            set
            {
                if (this.progressValue != value)
                {
                    this.progressValue = value;
                    this.FirePropertyChanged("ProgressValue");
                }
            }
        }

        public ISafetyConfigXmlUtil SafetyConfigXmlUtil
        {
            get
            {
                // Created on first access when none was assigned; the internal setter can replace
                // it before that point.
                return this.safetyConfigUtil ?? (this.safetyConfigUtil = new SafetyConfigXmlUtil());
            }

            [ExcludeFromAutomaticTest]
            internal set
            {
                this.safetyConfigUtil = value;
            }
        }

        public Visibility SelectPathMode
        {
            get
            {
                // Exact inverse of ShowMessageMode: the path selection is visible only while
                // message mode is off.
                if (this.showMessageMode)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public Visibility ShowError
        {
            get
            {
                return this.showError;
            }

            set
            {
                // Notifies on every assignment, even when the value is unchanged, as do ShowInfos
                // and ShowWarnings.
                this.showError = value;

                this.FirePropertyChanged("ShowError");
            }
        }

        public Visibility ShowImportProgress
        {
            get
            {
                return this.showImportProgress;
            }

            set
            {
                if (this.showImportProgress != value)
                {
                    this.showImportProgress = value;
                    this.FirePropertyChanged("ShowImportProgress");
                }
            }
        }

        public Visibility ShowInfos
        {
            get
            {
                return this.showInfos;
            }

            set
            {
                this.showInfos = value;

                this.FirePropertyChanged("ShowInfos");
            }
        }

        public Visibility ShowMessageMode
        {
            get
            {
                if (!showMessageMode)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }

            protected set
            {

                // Setting Visible while already in message mode returns without notifying, but any
                // other call notifies even when the state stays the same.
                if (value == Visibility.Visible)
                {
                    if (showMessageMode)
                    {
                        return;
                    }
                }

                // Collapsed and Hidden both switch message mode off, and Visible switches it on.
                showMessageMode = !(value == Visibility.Collapsed || value == Visibility.Hidden);

                FirePropertyChanged("ShowMessageMode");
                // SelectPathMode has no setter and is computed from the same flag, so it must be
                // notified here as well.
                FirePropertyChanged("SelectPathMode");
            }
        }

        public Visibility ShowWarnings
        {
            get
            {
                return this.showWarnings;
            }

            set
            {
                this.showWarnings = value;

                this.FirePropertyChanged("ShowWarnings");
            }
        }

        public string SingleMessageKey
        {
            get
            {
                return singleMessageKey;
            }

            protected set
            {
                // Notifies only when the key actually changes.
                if (singleMessageKey != value)
                {
                    singleMessageKey = value;
                    this.FirePropertyChanged("SingleMessageKey");
                }
            }
        }

        public abstract FilterType Type { get; }

        public string WarningMessage
        {
            get
            {
                return this.warningMessage;
            }

            set
            {
                this.warningMessage = value;

                // Follows the same rule as InfoMessage: a null or empty warning collapses the
                // warning area.
                this.ShowWarnings = string.IsNullOrEmpty(this.WarningMessage) ? Visibility.Collapsed : Visibility.Visible;

                this.FirePropertyChanged("WarningMessage");
                this.RaiseStateChanged();
            }
        }

        public abstract void Cancel();

        public abstract void Close();

        public abstract void Finish();

        public abstract void NextPage();

        public abstract void PreviousPage();

        protected static LocalizableException CreateLocalizableException(string messageKey, params string[] messageParams)
        {
            // The key fills both Message and MessageKey, and the resource name is fixed to
            // SafetyConfig. The params array is copied into MessageArguments, which is an empty
            // list when no params are passed.
            return new LocalizableException(new MessageInfo { Message = messageKey, MessageResource = "SafetyConfig", MessageKey = messageKey, MessageArguments = new List<string>(messageParams) });
        }

        protected static LocalizableException CreateLocalizableException(SafetyConfigException safetyConfigException)
        {
            // Forwards the wrapped error's key and arguments to the overload above. The exception
            // and its Error must not be null.
            return
                CreateLocalizableException(
                    safetyConfigException.Error.MessageKey,
                    safetyConfigException.Error.MessageArguments.ToArray());
        }

        protected void RaiseStateChanged()
        {
            // Does nothing when no handler is subscribed.
            if (this.StateChanged != null)
            {
                this.StateChanged(this, EventArgs.Empty);
            }
        }
    }
}
