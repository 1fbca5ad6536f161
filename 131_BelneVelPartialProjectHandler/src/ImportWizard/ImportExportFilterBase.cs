namespace BelneVel.PartialProjectHandler.ImportWizard
{
    using System;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;

    using Syritia.Components;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.Interfaces.ImportExportWizard;

    /// <summary>
    /// Base for wizard filters that show one shared ImportExportPage, bound to this instance,
    /// inside a Windows Forms host.
    /// </summary>
    public abstract class ImportExportFilterBase : NotifyPropertyChanged, IImportExportFilter
    {
        protected readonly ElementHost HostControl;
        private string configPath;
        private string directMessage;
        private string kopPath;
        private bool shouldMoveFiles;
        private bool showFileBrowser = true;
        private bool showMessageMode = true;
        private string singleMessageKey;
        private string targetKopPickerErrorMessage;
        private string technologyPickerErrorMessage;

        /// <summary>
        /// Occurs when the state of the <see cref="IImportExportFilter" /> has changed.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Gets a value indicating whether this import/export filter can accept a 'finish'.
        /// </summary>
        public abstract bool CanDoFinish { get; }

        /// <summary>
        /// Gets a value indicating whether this import/export filter can accept a 'next'.
        /// </summary>
        public abstract bool CanDoNext { get; }

        /// <summary>
        /// Gets a value indicating whether this import/export filter can accept a 'previous'.
        /// </summary>
        public abstract bool CanDoPrevious { get; }

        /// <summary>
        /// Gets the current page.
        /// </summary>
        /// <value>
        /// The page.
        /// </value>
        public Control CurrentPage
        {
            get
            {
                // A step of zero or below means no page has been entered, so nothing is shown.
                // Every later step reuses the same host.
                if (CurrentStep <= 0)
                {
                    return null;
                }

                return HostControl;
            }
        }

        /// <summary>
        /// Gets this import/export filter format's name.
        /// </summary>
        public abstract string FormatName { get; }

        /// <summary>
        /// Gets a value indicating whether this import/export filter is finished.
        /// </summary>
        public abstract bool IsFinished { get; }

        /// <summary>
        /// Gets a value indicating whether this filter is the last page.
        /// </summary>
        /// <value>
        /// <c>true</c> if this filter is the last page; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsLastPage { get; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        public object[] Parameters { get; set; }

        /// <summary>
        /// Gets this import/export filter's precondition.
        /// </summary>
        public abstract ImportExportPrecondition Precondition { get; }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        /// <value>
        /// The caption.
        /// </value>
        public string Caption
        {
            get
            {
                return FormatName;
            }
        }

        /// <summary>
        /// Gets or sets the config path.
        /// </summary>
        /// <value>
        /// The config path.
        /// </value>
        public string ConfigPath
        {
            get
            {
                return configPath;
            }

            set
            {
                // The equality guard keeps OnConfigPathChanged from running again when the same
                // path is assigned.
                if (configPath == value)
                {
                    return;
                }

                configPath = value;
                // PropertyChanged and StateChanged are both raised before OnConfigPathChanged
                // runs, so derived handlers run after listeners have seen the new path.
                FirePropertyChanged(() => ConfigPath);
                RaiseStateChanged();
                OnConfigPathChanged();
            }
        }

        /// <summary>
        /// Gets or sets the direct message.
        /// </summary>
        /// <value>
        /// The direct message.
        /// </value>
        public string DirectMessage
        {
            get
            {
                return directMessage;
            }

            set
            {
                // There is no equality guard here, so assigning the same message still raises
                // PropertyChanged and StateChanged.
                directMessage = value;
                FirePropertyChanged(() => DirectMessage);
                RaiseStateChanged();
            }
        }

        /// <summary>
        /// Gets or sets the kop path.
        /// </summary>
        /// <value>
        /// The kop path.
        /// </value>
        public string KopPath
        {
            get
            {
                return kopPath;
            }

            set
            {
                if (kopPath == value)
                {
                    return;
                }

                kopPath = value;
                FirePropertyChanged(() => KopPath);
                RaiseStateChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether select path mode is activated or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if [select path mode]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectPathMode
        {
            get
            {
                // Computed only from ShowMessageMode, so the two are always opposite.
                return !ShowMessageMode;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the files in the project should be moved.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the files in the project should be moved; otherwise, <c>false</c>.
        /// </value>
        public bool ShouldMoveFiles
        {
            get
            {
                return shouldMoveFiles;
            }

            set
            {
                if (shouldMoveFiles == value)
                {
                    return;
                }

                shouldMoveFiles = value;
                // This does not raise StateChanged, so toggling file moving never changes the
                // wizard's navigation state.
                FirePropertyChanged(() => ShouldMoveFiles);
            }
        }

        public bool ShowDiff { get; set; }

        public bool ShowFileBrowser
        {
            get
            {
                return showFileBrowser;
            }

            protected set
            {
                if (showFileBrowser == value)
                {
                    return;
                }

                showFileBrowser = value;
                // SelectPathMode is announced together with this property, so bindings on it
                // refresh too.
                FirePropertyChanged(() => ShowFileBrowser, () => SelectPathMode);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show message mode].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show message mode]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowMessageMode
        {
            get
            {
                return showMessageMode;
            }

            protected set
            {
                if (showMessageMode == value)
                {
                    return;
                }

                showMessageMode = value;
                // SelectPathMode is raised as well because it is computed from this value.
                FirePropertyChanged(() => ShowMessageMode, () => SelectPathMode);
            }
        }

        /// <summary>
        /// Gets or sets the single message key.
        /// </summary>
        /// <value>
        /// The single message key.
        /// </value>
        public string SingleMessageKey
        {
            get
            {
                return singleMessageKey;
            }

            protected set
            {
                if (singleMessageKey == value)
                {
                    return;
                }

                singleMessageKey = value;
                FirePropertyChanged(() => SingleMessageKey);
            }
        }

        /// <summary>
        /// Gets or sets the target kop picker error message.
        /// </summary>
        /// <value>
        /// The target kop picker error message.
        /// </value>
        public string TargetKopPickerErrorMessage
        {
            get
            {
                return targetKopPickerErrorMessage;
            }

            protected set
            {
                if (targetKopPickerErrorMessage == value)
                {
                    return;
                }

                targetKopPickerErrorMessage = value;
                FirePropertyChanged(() => TargetKopPickerErrorMessage);
            }
        }

        /// <summary>
        /// Gets or sets the technology picker error message.
        /// </summary>
        /// <value>
        /// The technology picker error message.
        /// </value>
        public string TechnologyPickerErrorMessage
        {
            get
            {
                return technologyPickerErrorMessage;
            }

            protected set
            {
                if (technologyPickerErrorMessage == value)
                {
                    return;
                }

                technologyPickerErrorMessage = value;
                FirePropertyChanged(() => TechnologyPickerErrorMessage);
            }
        }

        /// <summary>
        /// Starts at zero, so CurrentPage is null until a derived class advances the step.
        /// </summary>
        protected int CurrentStep { get; set; }

        protected IProgress Progress { get; private set; }

        protected ImportExportFilterBase(IProgress progress)
        {
            if (progress == null)
            {
                throw new ArgumentNullException("progress");
            }

            Progress = progress;
            // The page gets this instance as its DataContext, and its check box handler relies on
            // that to write ShouldMoveFiles.
            var xamlControl = new ImportExportPage { DataContext = this };
            HostControl = CreateElementHost(xamlControl);
            ShowDiff = true;
            // The fields start as null, so these assignments raise PropertyChanged and leave the
            // messages empty rather than null.
            TargetKopPickerErrorMessage = string.Empty;
            TechnologyPickerErrorMessage = string.Empty;
            // Files are moved by default. The field starts as false, so this assignment also
            // raises PropertyChanged.
            ShouldMoveFiles = true;
        }

        /// <summary>
        /// Cancels this import/export filter.
        /// </summary>
        public abstract void Cancel();

        /// <summary>
        /// Closes this import/export filter.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Creates the element host for WPF inside winforms.
        /// </summary>
        /// <param name="child">The child element.</param>
        /// <returns>the created host control</returns>
        /// <exception cref="ArgumentNullException">child</exception>
        public ElementHost CreateElementHost(UIElement child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }

            // AutoSize lets the host take the size the WPF content asks for.
            return new ElementHost { Child = child, AutoSize = true };
        }

        /// <summary>
        /// Finishes this execution of this import/export filter.
        /// </summary>
        public abstract void Finish();

        /// <summary>
        /// Fires the state changed event.
        /// </summary>
        protected void RaiseStateChanged()
        {
            // With no subscribers the event is null, and nothing is raised.
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Switches to the next page in this import/export filter.
        /// </summary>
        public abstract void NextPage();

        /// <summary>
        /// Switches to the previous page in this import/export filter.
        /// </summary>
        public abstract void PreviousPage();

        public abstract string DisplayName
        {
            get;
        }

        /// <summary>
        /// Called when [config path changed].
        /// </summary>
        protected abstract void OnConfigPathChanged();
    }
}
