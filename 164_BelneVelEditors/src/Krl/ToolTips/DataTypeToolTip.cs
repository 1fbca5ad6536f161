/*
 * A tooltip control describing a KRL ENUM or STRUC type, showing a kind label, an icon and the
 * module path. It offers a GoToType command that jumps to the type through TypeJumper. Each
 * constructor takes the matching declaration; the caller sets ModulePath, Line and Column
 * afterwards. On unload it drops its type and declaration references, which also disables the jump
 * command.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelneVel.CoreUtil;
using BelneVel.Editors.Common.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.Commands;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl.ToolTips
{
  /// <summary>
  ///   Interaction logic for DataTypeToolTip.xaml
  /// </summary>
  public partial class DataTypeToolTip : UserControl
  {
    private ICommand goToType;
    private string modulePath;
    private string trimmedModulePath;

    public DataTypeToolTip(IEditorEnvironment editorEnvironment, IKrlEnumDeclaration enumeration,
      CustomDataType dataType)
    {
      EditorEnvironment = editorEnvironment;
      Enumeration = enumeration;
      DataType = dataType;
      InitializeComponent();
      // Bindings in the XAML resolve against this control's own properties.
      DataContext = this;
      Unloaded += OnUnloaded;
    }

    public DataTypeToolTip(IEditorEnvironment editorEnvironment, IKrlStrucDeclaration struc,
      CustomDataType dataType)
    {
      EditorEnvironment = editorEnvironment;
      Struc = struc;
      DataType = dataType;
      InitializeComponent();
      DataContext = this;
      Unloaded += OnUnloaded;
    }

    #region >> Properties <<

    public int Column { get; set; }

    public CustomDataType DataType { get; private set; }

    public ImageSource DataTypeImage
    {
      get
      {
        if (DataType.IsEnum())
          return Properties.Resources.EnumType.ToBitmapSource();

        if (DataType.IsStruc())
          return Properties.Resources.SimpleType.ToBitmapSource();

        // Types that are neither enum nor struc get no image.
        return null;
      }
    }

    public string DataTypeKind
    {
      get
      {
        if (DataType.IsEnum())
          return "ENUM";
        if (DataType.IsStruc())
          return "STRUC";
        return "UNKNOWN";
      }
    }

    public string DataTypeName
    {
      get { return DataType.Name; }
    }

    public IEditorEnvironment EditorEnvironment { get; set; }
    public IKrlEnumDeclaration Enumeration { get; set; }
    public ICommand GoToType
    {
      // Created on first access and reused afterwards.
      get { return goToType ?? (goToType = new RelayCommand(JumpToType, CanJumpToType)); }
    }

    public int Line { get; set; }

    [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison",
      MessageId = "System.String.IndexOf(System.String,System.StringComparison)")]
    public string ModulePath
    {
      get { return modulePath; }
      set
      {
        modulePath = value;
        // For a path below an 'ExternalFiles' folder, only the part after that 13-character name
        // and one separator is kept, e.g. 'C:\P\ExternalFiles\a.dat' becomes 'a.dat'; no match, or
        // a match at index 0, keeps the whole value.
        int index = modulePath.IndexOf("ExternalFiles", StringComparison.InvariantCultureIgnoreCase);
        TrimmedModulePath = index > 0 ? modulePath.Substring(index + 14) : value;
      }
    }
    public IKrlStrucDeclaration Struc { get; set; }

    public string TrimmedModulePath
    {
      get
      {
        // Paths that SystemModule.IsOperate reports show the localized SystemType text instead.
        if (SystemModule.IsOperate(ModulePath))
          return Properties.Resources.SystemType;
        return trimmedModulePath;
      }
      private set { trimmedModulePath = value; }
    }

    #endregion

    private bool CanJumpToType(object obj)
    {
      // The jump needs a type, the declaration matching its kind, and a path that
      // SystemModule.IsOperate does not report.
      if (DataType == null)
        return false;

      if (DataType.IsStruc() && Struc == null)
        return false;

      if (DataType.IsEnum() && Enumeration == null)
        return false;

      return !SystemModule.IsOperate(ModulePath);
    }

    private void JumpToType(object obj)
    {
      var jumpData = new JumpData
      {
        CurrentNode = DataType,
        Environment = EditorEnvironment
      };

      var typeJumper = new TypeJumper(jumpData, DataType);

      typeJumper.Jump();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
      // Unsubscribes so this runs once; after the references are cleared, CanJumpToType returns
      // false.
      Unloaded -= OnUnloaded;
      DataType = null;
      Enumeration = null;
      Struc = null;
    }
  }
}
