/*
 * Wraps a path text box and a browse button into a control whose FileName can be bound two-way. A
 * click opens an open-file, save-file or folder dialog, chosen by PickerType and seeded with the
 * current FileName, Filter and Caption. The chosen path is written back to FileName only when the
 * user confirms. When MarkNotExistingFile is set, each text change checks the typed path against
 * the disk and marks the text box binding invalid if nothing exists there.
 */
namespace BelneVel.Controls.ImagePicker
{
  using System.Globalization;
  using System.IO;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Media;
  using Microsoft.Win32;

  public partial class ImagePicker : UserControl
  {
    public static readonly DependencyProperty ButtonContentProperty = DependencyProperty.Register("ButtonContent", typeof(object), typeof(ImagePicker), new UIPropertyMetadata("..."));

    public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(ImagePicker), new UIPropertyMetadata(null));

    /// <summary>
    /// Two-way by default with PropertyChanged updates, so a bound source sees every keystroke and
    /// every dialog result without extra binding settings.
    /// </summary>
    public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(ImagePicker), new FrameworkPropertyMetadata(string.Empty) { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

    public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(string), typeof(ImagePicker), new UIPropertyMetadata(null));

    public static readonly DependencyProperty MarkNotExistingFileProperty = DependencyProperty.Register("MarkNotExistingFile", typeof(bool), typeof(ImagePicker), new UIPropertyMetadata(false));

    public static readonly DependencyProperty PickerTypeProperty = DependencyProperty.Register("PickerType", typeof(PickerType), typeof(ImagePicker), new UIPropertyMetadata(PickerType.OpenFile));

    /// <summary>
    /// ValidationError needs a rule object; this one is only passed as that argument, and its
    /// Validate always reports failure.
    /// </summary>
    private readonly DummyRule dummyRule = new DummyRule();

    public ImagePicker()
    {
      InitializeComponent();
    }

    public object ButtonContent
    {
      get { return GetValue(ButtonContentProperty); }
      set { SetValue(ButtonContentProperty, value); }
    }

    public string Filter
    {
      get { return (string)GetValue(FilterProperty); }
      set { SetValue(FilterProperty, value); }
    }

    public string Caption
    {
      get { return (string)GetValue(CaptionProperty); }
      set { SetValue(CaptionProperty, value); }
    }

    public string FileName
    {
      get { return (string)GetValue(FileNameProperty); }
      set { SetValue(FileNameProperty, value); }
    }

    /// <summary>
    /// Plain CLR property rather than a dependency property, so it cannot be a binding target; it
    /// is copied into the open and save dialogs.
    /// </summary>
    public bool CheckFileExists { get; set; }

    public bool MarkNotExistingFile
    {
      get { return (bool)GetValue(MarkNotExistingFileProperty); }
      set { SetValue(MarkNotExistingFileProperty, value); }
    }

    /// <summary>
    /// Plain CLR property like CheckFileExists; only the save dialog uses it.
    /// </summary>
    public bool OverwritePrompt { get; set; }

    public PickerType PickerType
    {
      get { return (PickerType)GetValue(PickerTypeProperty); }
      set { SetValue(PickerTypeProperty, value); }
    }

    /// <summary>
    /// Any PickerType other than OpenFile or SaveFile falls through to the folder browser.
    /// </summary>
    private void ChooseFileButtonClick(object sender, RoutedEventArgs e)
    {
      if (PickerType == PickerType.OpenFile)
      {
        ShowOpenFileDialog();
        return;
      }

      if (PickerType == PickerType.SaveFile)
      {
        ShowSaveFileDialog();
        return;
      }

      ShowFolderBrowseDialog();
    }

    private void ShowFolderBrowseDialog()
    {
      var dialog = new System.Windows.Forms.FolderBrowserDialog();
      if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        FileName = dialog.SelectedPath;
      }
    }

    private void ShowOpenFileDialog()
    {
      // Seeding FileName makes the dialog start at the current path; if the user cancels, FileName
      // stays as it was.
      var dialog = new OpenFileDialog { Filter = Filter, FileName = FileName, CheckFileExists = CheckFileExists };
      // A null Caption leaves the dialog's default title in place.
      if (Caption != null)
      {
        dialog.Title = Caption;
      }

      if (dialog.ShowDialog(GetParent()) == true)
      {
        FileName = dialog.FileName;
      }
    }

    private void ShowSaveFileDialog()
    {
      var dialog = new SaveFileDialog { Filter = Filter, FileName = FileName, CheckFileExists = CheckFileExists, OverwritePrompt = OverwritePrompt };
      if (Caption != null)
      {
        dialog.Title = Caption;
      }

      if (dialog.ShowDialog(GetParent()) == true)
      {
        FileName = dialog.FileName;
      }
    }

    /// <summary>
    /// Walks up the visual tree and returns the first Window ancestor as the dialog owner, or null
    /// when none is found.
    /// </summary>
    private Window GetParent()
    {
      DependencyObject current = this;
      while (current != null)
      {
        current = VisualTreeHelper.GetParent(current);
        var window = current as Window;
        if (window != null)
        {
          return window;
        }
      }

      return null;
    }

    private void SelectedPathChanged(object sender, TextChangedEventArgs e)
    {
      if (!MarkNotExistingFile)
      {
        return;
      }

      string path = SelectedPath.Text;
      BindingExpression expression = SelectedPath.GetBindingExpression(TextBox.TextProperty);
      // Without a binding on the text there is nothing to attach a validation error to, so no
      // check is made.
      if (expression == null)
      {
        return;
      }

      // In folder mode the path must be an existing folder, otherwise an existing file. An empty
      // path is flagged.
      if (!(PickerType == PickerType.FolderBrowser ? Directory.Exists(path) : File.Exists(path)))
      {
        // The message is the error content shown through Validation; dummyRule is recorded as the
        // rule that raised it.
        Validation.MarkInvalid(expression, new ValidationError(dummyRule, expression, "File not found", null));
      }
    }

    private class DummyRule : ValidationRule
    {
      public override ValidationResult Validate(object value, CultureInfo cultureInfo)
      {
        return new ValidationResult(false, "Error in data");
      }
    }
  }
}
