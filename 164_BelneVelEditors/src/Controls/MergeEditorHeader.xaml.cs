using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace BelneVel.Editors.Controls
{
  /// <summary>
  /// Interaction logic for MergeEditorHeader.xaml
  /// </summary>
  public partial class MergeEditorHeader
  {
    /// <summary>
    /// None of these properties has a change callback, so setting them triggers nothing in this
    /// class.
    /// </summary>
    public static readonly DependencyProperty IsModifiedProperty = DependencyProperty.Register("IsModified", typeof(bool), typeof(MergeEditorHeader), new PropertyMetadata(false));
    public static readonly DependencyProperty EditorProperty = DependencyProperty.Register("Editor", typeof(MergeEditor), typeof(MergeEditorHeader), new PropertyMetadata(null));
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(MergeEditorHeader), new PropertyMetadata(string.Empty));
    
    /// <summary>
    /// Initializes a new instance of the <see cref="MergeEditorHeader"/> class.
    /// </summary>
    public MergeEditorHeader()
    {
      this.InitializeComponent();
      // LoadFile raised from inside the header bubbles up to this binding, which runs
      // ExecuteLoadFile.
      this.CommandBindings.Add(new CommandBinding(MergeCommands.LoadFile, MergeCommands.ExecuteLoadFile));
    }

    /// <summary>
    /// Gets or sets the Editor property.
    /// </summary>
    public MergeEditor Editor
    {
      get { return (MergeEditor)this.GetValue(EditorProperty); }
      set { this.SetValue(EditorProperty, value); }
    }

    /// <summary>
    /// Gets or sets the IsModified property.
    /// </summary>
    public bool IsModified
    {
      get { return (bool)this.GetValue(IsModifiedProperty); }
      set { this.SetValue(IsModifiedProperty, value); }
    }

    /// <summary>
    /// Gets or sets the Title property.
    /// </summary>
    public string Title
    {
      get { return (string)this.GetValue(TitleProperty); }
      set { this.SetValue(TitleProperty, value); }
    }
  }
}
