/*
 * User control that lets the user type a path, or pick one through a button that opens an
 * open-file, save-file or folder dialog, as chosen by PickerType. A confirmed dialog writes its
 * path into FileName, a two-way bindable dependency property; cancelling leaves FileName
 * unchanged. Every text change in SelectedPath raises OnFileNameChanged. When MarkNotExistingFile
 * is on, a path that does not exist is also flagged as a validation error on that text box's Text
 * binding. The open and save dialogs are owned by the nearest Window up the visual tree.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;

namespace BelneVel.Controls.FilePicker
{
    using TextBox = System.Windows.Controls.TextBox;
    using Validation = System.Windows.Controls.Validation;
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public partial class FilePicker : UserControl
    {
        /// <summary>
        /// One shared rule instance, used only as the rule named in the ValidationError for a
        /// missing path.
        /// </summary>
        private readonly DummyRule _darule = new DummyRule();

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(FilePicker),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty ButtonContentProperty =
            DependencyProperty.Register("ButtonContent", typeof(object), typeof(FilePicker),
                new UIPropertyMetadata("..."));

        /// <summary>
        /// Defaults to an empty string. It binds two-way by default and updates its source on every
        /// change, so a bound property sees each new value at once.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register(
                "FileName",
                typeof(string),
                typeof(FilePicker),
                new FrameworkPropertyMetadata(string.Empty) { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter", typeof(string), typeof(FilePicker), new UIPropertyMetadata(null));

        /// <summary>
        /// Off by default; when true, SelectedPathChanged marks paths that do not exist as invalid.
        /// </summary>
        public static readonly DependencyProperty MarkNotExistingFileProperty =
            DependencyProperty.Register("MarkNotExistingFile", typeof(bool), typeof(FilePicker), new UIPropertyMetadata(false));


        public static readonly DependencyProperty PickerTypeProperty =
            DependencyProperty.Register("PickerType", typeof(PickerType), typeof(FilePicker),
                new UIPropertyMetadata(PickerType.OpenFile));


        public FilePicker()
        {
            InitializeComponent();
        }

        public event OnFileNameChangedDelegate OnFileNameChanged;

        public object ButtonContent
        {
            get { return GetValue(ButtonContentProperty); }
            set { SetValue(ButtonContentProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }


        /// <summary>
        /// Plain CLR property, so it cannot be a binding target. It is passed to both the open and
        /// the save dialog.
        /// </summary>
        public bool CheckFileExists { get; set; }

        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }


        public bool MarkNotExistingFile
        {
            get { return (bool)GetValue(MarkNotExistingFileProperty); }
            set { SetValue(MarkNotExistingFileProperty, value); }
        }

        /// <summary>
        /// Also a plain CLR property, passed only to the save dialog.
        /// </summary>
        public bool OverwritePrompt { get; set; }


        public PickerType PickerType
        {
            get { return (PickerType)GetValue(PickerTypeProperty); }
            set { SetValue(PickerTypeProperty, value); }
        }

        private void ChooseFileButtonClick(object sender, RoutedEventArgs e)
        {
            // Any PickerType other than OpenFile or SaveFile opens the folder browser.
            if (PickerType == PickerType.OpenFile)
                ShowOpenFileDialog();
            else if (PickerType == PickerType.SaveFile)
                ShowSaveFileDialog();
            else
            {
                ShowFolderBrowseDialog();
            }
        }

        private void FireSelectedPathChanged(TextChangedEventArgs e)
        {
            if (OnFileNameChanged != null)
            {
                OnFileNameChanged(this, e);
            }
        }


        /// <summary>
        /// Starts from this control's visual parent, so the control itself is never returned.
        /// Returns the first Window ancestor, or null when none is found before the top of the
        /// tree.
        /// </summary>
        private Window GetParent()
        {
            DependencyObject parent = this;

            while (parent != null)
            {
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);

                var window = parent as Window;
                if (window != null)
                    return window;
            }

            return null;
        }

        private void SelectedPathChanged(object sender, TextChangedEventArgs e)
        {
            // The event fires before any check, so subscribers get every change even when marking
            // is off.
            FireSelectedPathChanged(e);

            if (!MarkNotExistingFile) return;

            string path = SelectedPath.Text;
            BindingExpression be = SelectedPath.GetBindingExpression(TextBox.TextProperty);
            // MarkInvalid needs a binding expression, so a Text property with no binding is never
            // marked.
            if (be == null) return;
            
            // In folder mode the path must be an existing folder, otherwise an existing file. An
            // empty path is marked as not found.
            if (!(PickerType == PickerType.FolderBrowser ? Directory.Exists(path) : File.Exists(path)))
            {
                Validation.MarkInvalid(be, new ValidationError(_darule, be, "File not found", null));
            }
        }


        private void ShowFolderBrowseDialog()
        {
            // Uses the Windows Forms folder dialog, seeded with the text box's current content and
            // shown without an owner window.
            var dialog = new System.Windows.Forms.FolderBrowserDialog() {SelectedPath = SelectedPath.Text};
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                FileName = dialog.SelectedPath;
            }
        }

        private void ShowOpenFileDialog()
        {
            var dlg = new OpenFileDialog
            {
                Filter = Filter,
                FileName = FileName?.TrimEnd('\\'), //Bugfix: If path ends with "\" OpenDialog will prevent return
                CheckFileExists = CheckFileExists
            };

            // A dialog title is set only when Caption is set; otherwise the dialog keeps its
            // default title.
            if (Caption != null) dlg.Title = Caption;
            bool? result = dlg.ShowDialog(GetParent());

            // ShowDialog returns a nullable bool; only true, a confirmed choice, changes FileName.
            if (result == true)
            {
                FileName = dlg.FileName;
            }
        }

        private void ShowSaveFileDialog()
        {
            var dlg = new SaveFileDialog
            {
                Filter = Filter,
                CheckFileExists = CheckFileExists,
                OverwritePrompt = OverwritePrompt
            };

            // If FileName is an existing folder, the dialog opens in that folder. Otherwise
            // FileName becomes the suggested name, for example "C:\out\report.txt".
            // Directory.Exists returns false for null or empty text.
            if (Directory.Exists(FileName))
            {
                dlg.InitialDirectory = FileName;
            }
            else
            {
                dlg.FileName = FileName;
            }

            if (Caption != null) dlg.Title = Caption;

            bool? result = dlg.ShowDialog(GetParent());

            if (result == true)
            {
                FileName = dlg.FileName;
            }
        }

        /// <summary>
        ///     ValidationRule
        /// </summary>
        private class DummyRule : ValidationRule
        {
            /// <summary>
            /// Fails for any value with a fixed message.
            /// </summary>
            public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
            {
                return new ValidationResult(false, "Error in data");
            }
        }
    }
}
