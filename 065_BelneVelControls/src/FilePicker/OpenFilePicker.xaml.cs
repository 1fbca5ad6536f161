/*
 * A WPF file-picker control in which typed text, the browse button's OpenFileDialog and file
 * drag-and-drop all end by writing the combo box text. ComboBoxTextChanged turns that text into
 * FileName and FileExists, and when CheckFileExists is set it marks the box invalid for a missing
 * file. Each change of FileName raises FileNameChanged. On Loaded the control restores a path and
 * the recent-files list from the IRecentFiles store, and on Unloaded it saves that list with the
 * current path moved to the front. RecentFiles must be assigned before loading for either step to
 * reach the store.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using JetBrains.Annotations;
using Microsoft.Win32;

namespace BelneVel.Controls.FilePicker
{
    using Validation = System.Windows.Controls.Validation;
    /// <summary>
    /// Interaction logic for OpenFilePicker.xaml
    /// </summary>
    public partial class OpenFilePicker : INotifyPropertyChanged
    {
        #region Property Change Notification

        /// <summary>
        /// The compiler-generated delegate field behind the event is excluded from serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot cause a null reference.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Dependency Property Definitions

        public static readonly DependencyProperty ButtonContentProperty =
            DependencyProperty.Register("ButtonContent", typeof(object), typeof(OpenFilePicker), new UIPropertyMetadata("..."));

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(OpenFilePicker), new UIPropertyMetadata(null));

        /// <summary>
        /// Two-way by default with PropertyChanged updates, so a bound source changes as soon as
        /// FileName is set; the callback turns each real value change into a FileNameChanged event.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof (string), typeof (OpenFilePicker),
                new FrameworkPropertyMetadata(string.Empty)
                {
                    BindsTwoWayByDefault = true,
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    PropertyChangedCallback = OnFileNameChanged
                });

        public static readonly DependencyProperty CaptionPositionProperty =
            DependencyProperty.Register("CaptionPosition", typeof(Dock), typeof(OpenFilePicker),
                new PropertyMetadata(Dock.Top));

        public static readonly DependencyProperty FileExistsProperty =
            DependencyProperty.Register("FileExists", typeof(bool), typeof(OpenFilePicker),
                new PropertyMetadata(false));

        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter", typeof(string), typeof(OpenFilePicker), new UIPropertyMetadata(null));

        public static readonly DependencyProperty MaximumRecentFilesProperty =
            DependencyProperty.Register("MaximumRecentFiles", typeof(int), typeof(OpenFilePicker), new PropertyMetadata(10));

        public static readonly DependencyProperty RestoreBehaviorProperty =
            DependencyProperty.Register("RestoreBehavior", typeof (RestoreBehavior), typeof (OpenFilePicker),
                new PropertyMetadata(RestoreBehavior.Allways));

        #endregion

        /// <summary>
        /// ValidationError needs a rule object, and this instance fills that slot when the
        /// missing-file error is raised by hand.
        /// </summary>
        private readonly DummyRule darule = new DummyRule();
        private IRecentFiles recentFiles;
        /// <summary>
        /// Starts as an empty list and is replaced by an ObservableCollection in the constructor.
        /// </summary>
        private IList<string> recentFilesList = new List<string>(0);

        public event EventHandler<FileNameChangedEventArgs> FileNameChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenFilePicker"/> class.
        /// </summary>
        public OpenFilePicker()
        {
            RecentFilesList = new ObservableCollection<string>();
            // Loading restores the saved path and list and unloading stores them, so a control
            // that is unloaded and loaded again makes a round trip through the store.
            Loaded += OnPickerLoaded;
            Unloaded += OnPickerUnloaded;
            InitializeComponent();
        }

        /// <summary>
        /// Store for recent paths; while it is null, SaveRecentFiles does nothing and
        /// RestoreRecentFiles only shows the current FileName.
        /// </summary>
        public IRecentFiles RecentFiles
        {
            get { return recentFiles; }
            set { recentFiles = value; }
        }

        /// <summary>
        /// Content for the '...' button, defaults to an ellipsis
        /// </summary>
        public object ButtonContent
        {
            get { return GetValue(ButtonContentProperty); }
            set { SetValue(ButtonContentProperty, value); }
        }

        /// <summary>
        /// Text to use in the dialogs caption
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// Position to display the caption, defaults to 'top'
        /// </summary>
        public Dock CaptionPosition
        {
            get { return (Dock)GetValue(CaptionPositionProperty); }
            set { SetValue(CaptionPositionProperty, value); }
        }

        /// <summary>
        /// Flag whether the dialog should check whether the file or path exists
        /// </summary>
        public bool CheckFileExists { get; set; }

        /// <summary>
        /// Flag indiicating whether the currently selected file exists
        /// </summary>
        public bool FileExists
        {
            get { return (bool)GetValue(FileExistsProperty); }
            set { SetValue(FileExistsProperty, value); }
        }

        /// <summary>
        /// Name of the file selected by the user
        /// </summary>
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        /// <summary>
        /// File filter settings
        /// </summary>
        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Maximum number of recently selected filenames that are stored.
        ///  The actual amount of stored filenames can be less, depending on how often
        ///  the user actually changed the selected file.
        /// </summary>
        public int MaximumRecentFiles
        {
            get { return (int)GetValue(MaximumRecentFilesProperty); }
            set { SetValue(MaximumRecentFilesProperty, value); }
        }

        public bool OverwritePrompt { get; set; }

        public IList<string> RecentFilesList
        {
            get { return recentFilesList; }
            set
            {
                // Lists are compared by reference, so assigning the same instance raises nothing.
                // A new instance raises PropertyChanged for RecentFilesList so bindings pick up
                // the swap, which RestoreRecentFiles relies on when it assigns plain lists.
                if (Equals(recentFilesList, value)) return;
                recentFilesList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Indicate wheter the previous file should be reloaded when the control is reloaded
        /// </summary>
        public RestoreBehavior RestoreBehavior
        {
            get { return (RestoreBehavior) GetValue(RestoreBehaviorProperty); }
            set { SetValue(RestoreBehaviorProperty, value); }
        }

        /// <summary>
        /// Stores the recent files
        /// </summary>
        public void SaveRecentFiles()
        {
            if (RecentFiles == null)
                return;

            // Blank entries are dropped, and Remove takes out only the first copy of the current
            // text. The text goes back at the front only when it names an existing file: [a, b, c]
            // with existing b becomes [b, a, c], while a missing b gives [a, c].
            var newFiles = RecentFilesList.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            var currentFile = FileNameComboBox.Text;
            if (newFiles.Contains(currentFile))
                newFiles.Remove(currentFile);

            if (File.Exists(currentFile))
                newFiles.Insert(0, currentFile);

            // How many entries are kept and where they are stored is left to the IRecentFiles
            // implementation.
            RecentFiles.Files = newFiles;
            RecentFiles.SaveFiles();
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            // Only file drops get an effect; for other data the effects are left as they were.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.All;
            }
        }

        protected override void OnDrop(DragEventArgs e)
        {
            try
            {
                // The as cast yields null for data that is not a string array, and exceptions
                // while reading the drop are swallowed, so the current path stays unchanged.
                var paths = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (paths != null && paths.Length > 0)
                {
                    // Just use the first file
                    FileNameComboBox.Text = paths[0];
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// WPF calls this only when the stored value actually changes, so setting FileName to its
        /// current value raises no event; other owner types are ignored.
        /// </summary>
        private static void OnFileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as OpenFilePicker)?.OnFileNameChanged((string) e.OldValue, (string) e.NewValue);
        }

        private void ChooseFileButtonClick(object sender, RoutedEventArgs e)
        {
            ShowOpenFileDialog();
        }

        private void ComboBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // The text is copied into FileName, which raises FileNameChanged only when it differs;
            // FileExists is refreshed on every text change.
            var filename = FileNameComboBox.Text;
            FileExists = File.Exists(filename);
            FileName = filename;
            if (CheckFileExists)
            {
                // The validation state is attached to the binding on the combo box's Tag; without
                // such a binding there is nothing to mark, so the check is skipped.
                var b = FileNameComboBox.GetBindingExpression(TagProperty);
                if (b == null)
                    return;

                if (File.Exists(FileName))
                    Validation.ClearInvalid(b);
                else
                {
                    // The default message of FileNotFoundException becomes the error text that the
                    // error template displays.
                    var exc = new FileNotFoundException();
                    Validation.MarkInvalid(b, new ValidationError(darule, b, exc.Message, null));
                }
            }
        }

        private Window GetParent()
        {
            // Walks up the visual tree to the first Window and returns null when the control sits
            // in none, for example before it is shown.
            DependencyObject d = this;
            while (d != null)
            {
                d = VisualTreeHelper.GetParent(d);
                if (d is Window window)
                    return window;
            }
            return null;
        }

        private void OnFileNameChanged(string oldName, string newName)
        {
            FileNameChanged?.Invoke(this, new FileNameChangedEventArgs(oldName, newName));
        }

        private void OnPickerLoaded(object sender, RoutedEventArgs e)
        {
            // The template is optional: when the application has no resource with that key, the
            // combo box keeps its default error template.
            var errorTemplate = Application.Current.TryFindResource("ErrorTemplate2") as ControlTemplate;
            if (errorTemplate != null)
                Validation.SetErrorTemplate(FileNameComboBox, errorTemplate);
            RestoreRecentFiles();
        }

        private void OnPickerUnloaded(object sender, RoutedEventArgs e)
        {
            SaveRecentFiles();
        }

        public void RestoreRecentFiles()
        {
            // A FileName set by binding or code is shown first, so it remains when there is no
            // store or RestoreBehavior declines to overwrite it.
            if (!string.IsNullOrEmpty(FileName))
            {
                FileNameComboBox.Text = FileName;
            }

            if (RecentFiles == null)
                return;

            // LoadFiles fills the list, and then the store's Files property is preferred when it
            // is non-null; with this library's RecentFiles both refer to the same list.
            RecentFilesList = RecentFiles.LoadFiles().ToList();
            RecentFilesList = RecentFiles.Files ?? RecentFilesList;

            // The most recent entry wins; FirstOrDefault gives null for an empty list, and the
            // current FileName is used instead.
            var restoredName = RecentFilesList.FirstOrDefault() ?? FileName;
            // Allways restores unconditionally and WhenExists only restores an existing file; any
            // other value keeps the text set above.
            if (RestoreBehavior == RestoreBehavior.Allways ||
                (RestoreBehavior == RestoreBehavior.WhenExists && File.Exists(restoredName)))
            {
                FileNameComboBox.Text = restoredName;
            }
        }

        private void ShowOpenFileDialog()
        {
            // Trailing backslashes are trimmed, so a folder path such as C:\data\ reaches the
            // dialog as C:\data.
            var dlg = new OpenFileDialog
            {
                Filter = Filter,
                FileName = FileName?.TrimEnd('\\') ?? FileName,
                CheckFileExists = CheckFileExists
            };
            // Only a non-null Caption replaces the dialog's default title.
            if (Caption != null)
            {
                dlg.Title = Caption;
            }

            // ShowDialog returns a nullable bool, and only an explicit true, meaning the user
            // confirmed a file, updates the text; cancelling leaves the path as it was.
            var result = dlg.ShowDialog(GetParent());
            if (result == true)
            {
                FileNameComboBox.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// A dummy rule only used by this class
        /// </summary>
        private class DummyRule : ValidationRule
        {
            /// <summary>
            /// Always reports failure; the instance is used only as the rule attached to manually
            /// created validation errors.
            /// </summary>
            public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
            {
                return new ValidationResult(false, "Error in data");
            }
        }

        public object Dummy { get; set; }
    }
}
