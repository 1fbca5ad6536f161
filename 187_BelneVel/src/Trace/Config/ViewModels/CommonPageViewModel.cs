/*
 * Base for pages that edit the general settings of the current trace configuration, such as record
 * name, pre-trigger and record time, and that create configuration files. Each setter writes
 * through to Parent.CurrentTraceConfig only when a configuration is loaded and the value differs,
 * then raises UpdateTraceConfig with EventType.ValueChanged. Without a configuration, the getters
 * return neutral defaults. The constructor builds an import/export helper and subscribes the
 * subclass's handler to Parent's UpdateTraceConfig. Authorization-dependent flags are queried live
 * and announced again when rights change.
 */
using BelneVel.Trace.Config.Model.Feature;
using BelneVel.Trace.Config.util;

using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml.Schema;
using System.IO;

namespace BelneVel.Trace.Config.ViewModels
{
    public abstract class CommonPageViewModel : ChildViewModel
    {
        #region Fields
        protected string traceConfigExpImpDirectory = "Directory";

        private bool invalidFile = false;

        protected bool updateConfigurationFiles = false;

        /// <summary>
        /// CreateTraceConfig sets this to the new name without the ".xml" extension.
        /// lastSelectedFileName keeps the value it replaces.
        /// </summary>
        protected string selectedFileName;
        protected ObservableCollection<string> traceConfigurationFiles;

        protected IImportExportHelper ImpExpHelper;

        protected string lastSelectedFileName;

        /// <summary>
        /// Static, so it is shared by every instance and subclass. It refers to the most recently
        /// constructed page.
        /// </summary>
        protected static CommonPageViewModel sender;

        #endregion Fields

        #region Properties
        /// <summary>
        /// Reads and writes the configuration's Basename, with an empty string when none is loaded.
        /// </summary>
        public string RecordName
        {
            get
            {
                if (Parent.CurrentTraceConfig != null)
                {
                    return Parent.CurrentTraceConfig.Basename;
                }
                return "";
            }

            set
            {
                if (Parent.CurrentTraceConfig != null)
                {
                    if (Parent.CurrentTraceConfig.Basename != value)
                    {
                        Parent.CurrentTraceConfig.Basename = value;
                        OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
                    }
                }

                // Notified even when nothing was written, so a binding rereads the stored value,
                // or "" without a configuration.
                FirePropertyChanged("RecordName");
            }
        }

        /// <summary>
        /// Stored clamped to 0 through 100, so 150 is saved as 100 and -5 as 0.
        /// </summary>
        public int PreTrigger
        {
            get
            {
                if (Parent.CurrentTraceConfig != null)
                {
                    return Parent.CurrentTraceConfig.PreTrigger;
                }

                return 0;
            }
            set
            {
                if (Parent.CurrentTraceConfig != null)
                {
                    // The comparison uses the raw value, before clamping. Entering 150 while 100
                    // is stored still writes 100 and raises ValueChanged.
                    if (Parent.CurrentTraceConfig.PreTrigger != value)
                    {
                        var finalValue = value;
                        if (finalValue < 0)
                        {
                            finalValue = 0;
                        }
                        else if (finalValue > 100)
                        {
                            finalValue = 100;
                        }

                        Parent.CurrentTraceConfig.PreTrigger = finalValue;
                        OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
                    }
                }

                FirePropertyChanged("PreTrigger");
            }
        }

        /// <summary>
        /// Negative times are stored as 0. There is no upper bound.
        /// </summary>
        public double RecordTime
        {
            get
            {
                if (Parent.CurrentTraceConfig != null)
                {
                    return Parent.CurrentTraceConfig.Time;
                }
                return 0;
            }
            set
            {
                if (Parent.CurrentTraceConfig != null)
                {
                    if (Parent.CurrentTraceConfig.Time != value)
                    {
                        var finalTime = value;
                        if (finalTime < 0)
                        {
                            finalTime = 0;
                        }

                        Parent.CurrentTraceConfig.Time = finalTime;
                        OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
                    }
                }
                FirePropertyChanged("RecordTime");
            }
        }

        /// <summary>
        /// Setting it also notifies MissingTraceConfigContent, so the message shown with the flag
        /// is refreshed.
        /// </summary>
        public bool InvalidFile
        {
            get
            {
                return invalidFile;
            }
            set
            {
                invalidFile = value;
                FirePropertyChanged("InvalidFile");
                FirePropertyChanged("MissingTraceConfigContent");
            }
        }

        /// <summary>
        /// Builds a multi-line message: the "FaultyContent" resource text, then one "- " line per
        /// missing item. Each item is looked up as a resource key. With no missing content, it
        /// returns an empty string.
        /// </summary>
        public string MissingTraceConfigContent
        {
            get
            {
                var builder = new StringBuilder();
                if (Parent.CurrentTraceConfig != null && Parent.CurrentTraceConfig.MissingContent != null && Parent.CurrentTraceConfig.MissingContent.Length > 0)
                {
                    builder.Append(Parent.Resources.Strings["FaultyContent"]);
                    builder.Append("\n");

                    foreach (var missingTraceConfig in Parent.CurrentTraceConfig.MissingContent)
                    {
                        builder.Append("- ");
                        builder.Append(Parent.Resources.Strings[missingTraceConfig]);
                        builder.Append("\n");
                    }
                }

                return builder.ToString();
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// traceConfigLocation and traceConfigSchemaFile are passed only to the ImportExportHelper.
        /// </summary>
        public CommonPageViewModel(TraceConfigBaseViewModel parent, string traceConfigLocation, string traceConfigSchemaFile)
            : base(parent)
        {
            ImpExpHelper = new ImportExportHelper(traceConfigLocation, traceConfigSchemaFile);
            // The abstract handler binds to the subclass override, so each page decides which
            // update events it reacts to.
            parent.UpdateTraceConfig += OnUpdateTraceConfigHandler;
            sender = this;
        }

        #endregion Constructor

        #region Tracemanager.ViewModel.ChildViewModel Move

        protected abstract void OnUpdateTraceConfigHandler(object sender, TraceConfigArgs args);

        /// <summary>
        /// Returns false for a null or empty name, or when Parent fails to create the file. On
        /// success, the new name becomes the selected file.
        /// </summary>
        public virtual bool CreateTraceConfig(string newFileName, string template)
        {
            if (string.IsNullOrEmpty(newFileName))
            {
                return false;
            }

            string newFile = newFileName;

            // The file name always ends in ".xml" while the selected name does not. "trace" gives
            // file "trace.xml" and selection "trace"; "trace.xml" keeps that file name and selects
            // "trace".
            if (!newFileName.EndsWith(".xml"))
            {
                newFile += ".xml";
            }
            else
            {
                // Replace removes every ".xml" occurrence, not only the trailing one.
                newFileName = newFileName.Replace(".xml", "");
            }

            if (Parent.CreateTraceConfigFile(newFile, template))
            {
                // The previous selection is kept in lastSelectedFileName before the new name takes
                // over.
                lastSelectedFileName = selectedFileName;
                selectedFileName = newFileName;
                FirePropertyChanged("SelectedFileName");

                return true;
            }
            return false;
        }

        #endregion Tracemanager.ViewModel.ChildViewModel Move

        # region ITraceViewModel Members

        public override void OnAuthorizationServiceRightsChanged(object sender, EventArgs e)
        {
            // The rights-based flags are announced again in one call.
            FirePropertyChanged("CanChangeConfiguration", "CanImportExportConfiguration", "CanChangeCommonSettings", "CanRunTrace");
        }

        #endregion

        #region TraceViewModel Members
        /// <summary>
        /// Each flag asks the authorization service at read time, using a right named after the
        /// property.
        /// </summary>
        public bool CanChangeConfiguration
        {
            get { return Parent.AuthorizationService.HasRight("Trace.CanChangeConfiguration", null); }
        }

        public bool CanManage
        {
            get { return Parent.AuthorizationService.HasRight("Trace.CanManage", null); }
        }

        public bool CanImportExportConfiguration
        {
            get { return Parent.AuthorizationService.HasRight("Trace.CanImportExportConfiguration", null); }
        }

        public bool CanChangeCommonSettings
        {
            get { return Parent.AuthorizationService.HasRight("Trace.CanChangeCommonSettings", null); }
        }

        public bool CanRunTrace
        {
            get { return Parent.AuthorizationService.HasRight("Trace.CanRunTrace", null); }
        }

        #endregion
    }
}
