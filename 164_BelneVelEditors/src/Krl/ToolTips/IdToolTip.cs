/*
 * A tooltip control for an identifier under the mouse, showing its name, KRL type and trimmed
 * declaration path. It offers commands to open the declaration and to jump to the identifier's
 * type, both created lazily. GoToDeclaration opens ModulePath at Line and Column through the
 * editor environment. GoToType looks Type up in the module's type cache before handing it to
 * TypeJumper. Unloading drops the module reference, which disables the type jump.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelneVel.CoreUtil;
using BelneVel.Editors.Common;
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
  ///   Interaction logic for IdToolTip.xaml
  /// </summary>
  public partial class IdToolTip : UserControl
  {
    private readonly IEditorEnvironment environment;
    private ICommand goToDeclaration;
    private ICommand goToType;
    private IKrlModule module;
    private string modulePath;
    private string trimmedModulePath;

    public IdToolTip(IEditorEnvironment environment, IKrlModule module)
    {
      this.environment = environment;
      this.module = module;
      InitializeComponent();
      DataContext = this;
      Unloaded += OnUnloaded;
    }

    #region >> Properties <<

    public int Column { get; set; }

    public ImageSource FieldImage
    {
      get { return Properties.Resources.field.ToBitmapSource(); }
    }

    public ICommand GoToDeclaration
    {
      get
      {
        return goToDeclaration ?? (goToDeclaration = new RelayCommand(JumpToDeclaration, CanJumpToDeclaration));
      }
    }

    public ICommand GoToType
    {
      get { return goToType ?? (goToType = new RelayCommand(o => JumpToType(), CanJumpToType)); }
    }

    public string IdName { get; set; }
    public int Line { get; set; }

    [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison",
      MessageId = "System.String.IndexOf(System.String,System.StringComparison)")]
    public string ModulePath
    {
      get { return modulePath; }
      set
      {
        modulePath = value;
        int index = modulePath.IndexOf("ExternalFiles", StringComparison.InvariantCultureIgnoreCase);
        // Same trimming as in DataTypeToolTip: only the text after 'ExternalFiles' and one
        // separator is kept, and only when the match is past index 0.
        TrimmedModulePath = index > 0 ? modulePath.Substring(index + 14) : value;
      }
    }

    public string TrimmedModulePath
    {
      get
      {
        // Paths reported by SystemModule.IsOperate show the localized SystemVariable text instead.
        if (SystemModule.IsOperate(modulePath))
          return Properties.Resources.SystemVariable;
        return trimmedModulePath;
      }
      private set { trimmedModulePath = value; }
    }

    public string Type { get; set; }

    #endregion

    #region >> Methods <<

    public static bool IsType(IKrlModule module, string name)
    {
      // False when the module has no model yet, even if the name would be a type.
      if (module.HasModel && module.Model.TypeCache.Contains(name))
        return true;

      return false;
    }

    private bool CanJumpToDeclaration(object obj)
    {
      // Declarations in paths reported by SystemModule.IsOperate cannot be opened.
      return !SystemModule.IsOperate(modulePath);
    }

    private bool CanJumpToType(object obj)
    {
      if (module == null)
        return false;

      if (IsType(module, Type))
        return true;

      return false;
    }

    private void JumpToDeclaration(object obj)
    {
      if (environment != null)
        OpenEditor(ModulePath, new NavigationInfo(Line, Column, IdName.Length));
    }

    private void OpenEditor(string path, NavigationInfo navigationInfo)
    {
      try
      {
        environment.Open(path, navigationInfo);
      }
      catch (DocumentOpenFailedException)
      {
        string name = PathFormatter.GetUserfriendlyName(path);
        environment.GetMessageBox().Show(String.Format(Properties.Resources.FileCouldNotBeRead, name),
          Properties.Resources.FileCouldNotBeReadShort, MessageType.Info);
      }
    }

    private void JumpToType()
    {
      CustomDataType dataType = module.Model.TypeCache.GetType(Type);
      // Unresolved or unknown type names end the jump without any message.
      if ((dataType == null) || (dataType.IsUnknown()))
        return;

      var jumpData = new JumpData
      {
        Environment = environment,
        Identifier = Type,
        Module = module,
      };

      var typeJumper = new TypeJumper(jumpData, dataType);

      typeJumper.Jump();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
      Unloaded -= OnUnloaded;
      module = null;
    }

    #endregion
  }
}
