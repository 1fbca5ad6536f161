/*
 * Lets the user pick a folder by typing into an editable combo box, dropping files onto the
 * control, or browsing with the Windows Forms folder dialog. Each route ends in the combo box
 * text. The TextChanged handler copies that text into the two-way FolderName dependency property
 * and updates FileExists; when CheckFileExists is set, it also marks or clears a validation error
 * on the combo box's Tag binding. Changes to FolderName raise FolderNameChanged with the old and
 * new names. On Loaded the recent-folder list is read from the IRecentFolders store and may
 * prefill the text, and on Unloaded the current text is moved to the top of that list and saved;
 * both steps do nothing unless RecentFolders is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using JetBrains.Annotations;
using DataFormats = System.Windows.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

namespace BelneVel.Controls.FolderPicker
{
    using Validation = System.Windows.Controls.Validation;
    /// <summary>
    ///     Interaction logic for OpenFolderPicker.xaml
    /// </summary>
    public partial class OpenFolderPicker : INotifyPropertyChanged
    {
        /// <summary>
        /// Exists to supply the ValidationRule object that the ValidationError constructor needs
        /// when ComboBoxTextChanged marks the binding invalid; its Validate reports failure for any
        /// input.
        /// </summary>
        private class DummyRule : ValidationRule
        {
            public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
            {
                return new ValidationResult(false, "Error in data");
            }
        }

        /// <summary>
        /// Raised from the FolderName property-changed callback, so it fires whether the change
        /// came from typing, the dialog, a drop or a binding, but not when a set leaves the value
        /// unchanged.
        /// </summary>
        public event EventHandler<FolderNameChangedEventArgs> FolderNameChanged;

        public static readonly DependencyProperty ButtonContentProperty = DependencyProperty.Register("ButtonContent", typeof(object), typeof(OpenFolderPicker), new UIPropertyMetadata("..."));
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(OpenFolderPicker), new UIPropertyMetadata(null));
        /// <summary>
        /// Binds two-way by default with the PropertyChanged trigger, so a bound source receives
        /// each keystroke pushed from ComboBoxTextChanged instead of waiting for focus loss.
        /// </summary>
        public static readonly DependencyProperty FolderNameProperty = DependencyProperty.Register("FolderName", typeof(string), typeof(OpenFolderPicker),
            new FrameworkPropertyMetadata(string.Empty)
            {
                BindsTwoWayByDefault = true,
                DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                PropertyChangedCallback = OnFileNameChanged
            });

        public static readonly DependencyProperty CaptionPositionProperty = DependencyProperty.Register("CaptionPosition", typeof(Dock), typeof(OpenFolderPicker),
            new PropertyMetadata(Dock.Top));

        /// <summary>
        /// If true, the FileExists property will indicate that the file exists
        /// </summary>
        public static readonly DependencyProperty FileExistsProperty = DependencyProperty.Register("FileExists", typeof(bool), typeof(OpenFolderPicker),
            new PropertyMetadata(false));
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(string), typeof(OpenFolderPicker), new UIPropertyMetadata(null));
        public static readonly DependencyProperty MaximumRecentFilesProperty = DependencyProperty.Register("MaximumRecentFiles", typeof(int), typeof(OpenFolderPicker), new PropertyMetadata(10));
        /// <summary>
        /// With the default Allways, the first stored folder replaces the combo box text on load
        /// even if that folder no longer exists; see RestoreRecentFolders.
        /// </summary>
        public static readonly DependencyProperty RestoreBehaviorProperty = DependencyProperty.Register("RestoreBehavior", typeof(RestoreBehavior), typeof(OpenFolderPicker), new PropertyMetadata(RestoreBehavior.Allways));
        private readonly DummyRule darule = new DummyRule();
        private IRecentFolders recentFolders;
        private IList<string> recentFilesList = new List<string>(0);

        public OpenFolderPicker()
        {
            // RestoreRecentFolders replaces this with the list the store returns.
            RecentFilesList = new System.Collections.ObjectModel.ObservableCollection<string>();
            // Loading and saving recent folders happen only through these two events, not in the
            // constructor.
            Loaded += OnPickerLoaded;
            Unloaded += OnPickerUnloaded;
            InitializeComponent();
        }
        /// <summary>
        /// This is a plain CLR property rather than a dependency property, so it cannot be the
        /// target of a data binding and must be set in code or as an object value before the
        /// control loads.
        /// </summary>
        public IRecentFolders RecentFolders
        {
            get { return recentFolders; }
            set { recentFolders = value; }
        }

        public object ButtonContent
        {
            get { return GetValue(ButtonContentProperty); }
            set { SetValue(ButtonContentProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption
        {
            get { return (string) GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public Dock CaptionPosition
        {
            get { return (Dock) GetValue(CaptionPositionProperty); }
            set { SetValue(CaptionPositionProperty, value); }
        }

        /// <summary>
        /// When true, ComboBoxTextChanged adds or clears a validation error depending on whether
        /// the text names an existing directory; changing this flag does not re-run the check until
        /// the text changes again.
        /// </summary>
        public bool CheckFileExists { get; set; }

        public bool FileExists
        {
            get { return (bool) GetValue(FileExistsProperty); }
            set { SetValue(FileExistsProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the name of the folder.
        /// </summary>
        /// <value>The name of the folder.</value>
        public string FolderName
        {
            get { return (string) GetValue(FolderNameProperty); }
            set { SetValue(FolderNameProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        public string Filter
        {
            get { return (string) GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the maximum recent files.
        /// </summary>
        /// <value>The maximum recent files.</value>
        public int MaximumRecentFiles
        {
            get { return (int) GetValue(MaximumRecentFilesProperty); }
            set { SetValue(MaximumRecentFilesProperty, value); }
        }

        public bool OverwritePrompt { get; set; }

        public IList<string> RecentFilesList
        {
            get { return recentFilesList; }
            set
            {
                // List and ObservableCollection use reference equality here, so assigning a
                // different list with the same contents still raises PropertyChanged.
                if (Equals(recentFilesList, value)) return;
                recentFilesList = value;
                RaisePropertyChanged("RecentFilesList");
            }
        }

        public RestoreBehavior RestoreBehavior
        {
            get { return (RestoreBehavior)GetValue(RestoreBehaviorProperty); }
            set { SetValue(RestoreBehaviorProperty, value); }
        }

        /// <summary>
        /// Moves the current text to the front of the recent list if it is an existing directory,
        /// drops blank entries, and hands the result to the store, which caps and persists it. For
        /// example, [A, B, C] with text B becomes [B, A, C], and if B has been deleted the result
        /// is [A, C].
        /// </summary>
        public void SaveRecentFiles()
        {
            if (RecentFolders == null) return;
            var recentFiles = RecentFilesList.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            var value = fileNameComboBox.Text;
            // Removing before inserting keeps the current path from appearing twice; a path that
            // no longer exists is removed and not reinserted.
            if (recentFiles.Contains(value))
            {
                recentFiles.Remove(value);
            }
            if(Directory.Exists(value))
            { 
                recentFiles.Insert(0,value);
            }
            RecentFolders.Folders = recentFiles;
            RecentFolders.SaveFolders();
        }

        /// <summary>
        ///     Raises the <see cref="E:System.Windows.FrameworkElement.DragEnter" /> routed event when an input device is moved
        ///     into the bounds of this element during a drag-and-drop operation.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            // Only file drops get an effect; for other data the effect left by the base handler
            // stands.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.All;
            }
        }

        /// <summary>
        ///     Raises the <see cref="E:System.Windows.FrameworkElement.Drop" /> routed event when a drag-and-drop operation is
        ///     completed.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnDrop(DragEventArgs e)
        {
            try
            {
                // Only the first dropped path is used, and it need not be a folder: a dropped
                // file's path goes into the text and FileExists becomes false. An exception here
                // is ignored and leaves the text unchanged.
                var files = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (files != null && files.Length > 0)
                {
                    fileNameComboBox.Text = files[0];
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The static callback is required by the property metadata and forwards to the instance
        /// overload; the casts hold because the property type is string.
        /// </summary>
        private static void OnFileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as OpenFolderPicker)?.OnFileNameChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void ChooseFileButtonClick(object sender, RoutedEventArgs e)
        {
            ShowOpenFileDialog();
        }

        /// <summary>
        /// Runs for typing and for every programmatic change of the combo box text, so this is
        /// where FolderName and FileExists are derived from the text; setting FolderName here in
        /// turn raises FolderNameChanged.
        /// </summary>
        private void ComboBoxTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            var name = fileNameComboBox.Text;
            FileExists = System.IO.Directory.Exists(name);
            FolderName = name;

            if (CheckFileExists)
            {
                // The error is attached to the binding on the combo box's Tag property; if Tag has
                // no binding, no validation error can be shown.
                var binding = fileNameComboBox.GetBindingExpression(TagProperty);
                if (binding == null) return;

                // When the directory is missing, the error message is the default message text of
                // FileNotFoundException.
                if (Directory.Exists(FolderName)) Validation.ClearInvalid(binding);
                else Validation.MarkInvalid(binding, new ValidationError(darule, binding, new FileNotFoundException().Message, null));
            }
        }

        private void OnFileNameChanged(string oldName, string newName)
        {
            FolderNameChanged?.Invoke(this, new FolderNameChangedEventArgs(oldName, newName));
        }


        private void OnPickerLoaded(object sender, RoutedEventArgs e)
        {
            // Looks up an application resource named "ErrorTemplate2"; when it is absent, the
            // combo box keeps its default error template.
            var template = Application.Current.TryFindResource("ErrorTemplate2") as ControlTemplate;
            if (template != null)
                Validation.SetErrorTemplate(fileNameComboBox, template);


            // Restoring runs on every Loaded event, and WPF can raise Loaded more than once for
            // the same control.
            RestoreRecentFolders();
        }
        private void OnPickerUnloaded(object sender, RoutedEventArgs e)
        {
           // Persists the current text when the control unloads; callers can also call
           // SaveRecentFiles directly.
           SaveRecentFiles();
        }

        /// <summary>
        /// Puts FolderName into the text, then loads the stored list and, depending on
        /// RestoreBehavior, overwrites the text with the first stored folder. For example, with
        /// FolderName "C:\a", WhenExists and a first stored "D:\b", the text ends as "D:\b" if that
        /// folder exists and stays "C:\a" otherwise. With an empty list firstFile is null, so
        /// WhenExists keeps the text while Allways sets it to null.
        /// </summary>
        public void RestoreRecentFolders()
        {
            if (!string.IsNullOrEmpty(FolderName))
            {
                fileNameComboBox.Text = FolderName;
            }
            // The check is on the store's Folders, so that list must be non-null before
            // LoadFolders is ever called.
            if (RecentFolders == null || RecentFolders.Folders == null)
                return;
            RecentFilesList = RecentFolders.LoadFolders().ToList();
            RecentFilesList = RecentFolders.Folders;
            var firstFile = RecentFilesList.FirstOrDefault();
            if (RestoreBehavior == RestoreBehavior.Allways
                || (RestoreBehavior == RestoreBehavior.WhenExists && Directory.Exists(firstFile)))
            {
                fileNameComboBox.Text = firstFile;
            }
        }

        /// <summary>
        ///     Shows the open file dialog.
        /// </summary>
        private void ShowOpenFileDialog()
        {
            var folderBrowserDialog = new FolderBrowserDialog()
            {
                ShowNewFolderButton = true,
            };
            if (this.Caption != null)
                folderBrowserDialog.Description = Caption;
            // The text changes only on OK, so cancelling the dialog leaves the current folder in
            // place.
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                fileNameComboBox.Text = folderBrowserDialog.SelectedPath;
            }
        }

        public object Dummy { get; set; } // kostyl, no ramune

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raises the <see cref="PropertyChanged" /> event for given property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
