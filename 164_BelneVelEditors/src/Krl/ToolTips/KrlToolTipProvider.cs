/*
 * Answers editor tooltip requests for a KRL module. It fetches the module's model from the model
 * manager and shows a placeholder while that loads, then resolves the word under the mouse. A
 * type-cache word that is an enum or struc yields a DataTypeToolTip for the declaration visible at
 * that position. Otherwise the syntax element at the mouse position is resolved to its declaration
 * and yields an IdToolTip. TypeToImageConveter maps analyser results and messages to severity
 * icons.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Editors.Resources;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Editors.Krl.ToolTips
{
  public class KrlToolTipProvider : IToolTipProvider
  {
    #region >> Fields <<

    private readonly KrlEditor krlEditor;
    private readonly string modulePath;

    #endregion

    #region >> Constructors <<

    public KrlToolTipProvider(IKrlModelManager modelManager, KrlEditor krlEditor, string modulePath)
    {
      this.krlEditor = krlEditor;
      this.modulePath = modulePath;
      KrlModelManager = modelManager;
    }

    #endregion

    #region >> Properties <<

    public IKrlModelManager KrlModelManager { get; }

    #endregion
    
    #region IToolTipProvider Members

    public bool HasToolTip(ToolTipInfo info)
    {
      // Claims a tooltip whenever info and a model manager exist; GetToolTip may still return
      // null.
      if ((info == null) || (KrlModelManager == null))
        return false;
      return true;
    }

    public ToolTipData GetToolTip(ToolTipInfo info)
    {
      var lazyModel = KrlModelManager.GetModel(modulePath);

      if (lazyModel == null)
        return null;
      
      if (!lazyModel.IsLoaded)
      {
        // A model still loading yields a text placeholder rather than no tooltip.
        return new ToolTipData(this) { Content = new TextBlock { Text = "Loading..." } };
      }

      var model = lazyModel.Model;
      var module = model.GetModule(modulePath);
      if (module == null)
        return null;

      IKrlEnumDeclaration enumDeclaration;
      IKrlStrucDeclaration strucDeclaration;
      IKrlDeclaration declaration;

      // Type names take precedence; a cached type that is neither enum nor struc falls through to
      // the declaration lookup below.
      if (model.TypeCache.Contains(info.WordUnderMouse))
      {
        var dataType = model.TypeCache.GetType(info.WordUnderMouse);
   
        if (dataType.IsEnum())
        {
          // A missing visible declaration returns no tooltip instead of trying the identifier
          // lookup.
          enumDeclaration = GetEnumDeclaration(module, info, dataType.Name);
          if (enumDeclaration == null)
            return null;

          return new ToolTipData(this)
          {
            Content = new DataTypeToolTip(krlEditor.EditorEnvironment, enumDeclaration, dataType)
            {
              ModulePath = enumDeclaration.Module.Path,
              Line = enumDeclaration.Line,
              Column = enumDeclaration.Column
            }
          };
        }

        if (dataType.IsStruc())
        {
          strucDeclaration = GetStrucDeclaration(module, info, dataType.Name);
          if (strucDeclaration == null)
            return null;

          return new ToolTipData(this)
          {
            Content = new DataTypeToolTip(krlEditor.EditorEnvironment, strucDeclaration, dataType)
            {
              ModulePath = strucDeclaration.Module.Path,
              Line = strucDeclaration.Line,
              Column = strucDeclaration.Column
            }
          };
        }
      }

      declaration = GetDeclaration(module, info);
      if (declaration != null)
      {
        var column = GetColumn(declaration, info.WordUnderMouse);

        var dtDeclaration = declaration as IKrlDeclarationWithDataType;
        var signalDeclaration = declaration as IKrlSignalDeclaration;
        string type;
        // Type text: data-typed declarations print their KRL type, signal declarations read
        // 'SIGNAL', and any other declaration reads 'Unknown'.
        if (dtDeclaration == null)
        {
          type = "Unknown";
          if (signalDeclaration != null)
            type = "SIGNAL";
        }
        else
          type = dtDeclaration.Type.ToKrl();

        // Declarations inside a function point at the module's source file, others at its data
        // file.
        return new ToolTipData(this)
        {
          Content = new IdToolTip(this.krlEditor.EditorEnvironment, module) { IdName = info.WordUnderMouse, Line = declaration.Line, Column = column, Type = type, ModulePath = declaration.GetParentNode<IKrlFunction>() != null ? declaration.Module.SourcePath : declaration.Module.DatPath }
        };
      }

      return null;
    }

    private IKrlEnumDeclaration GetEnumDeclaration(IKrlModule module, ToolTipInfo toolTipInfo, string enumName)
    {
      // In a dat file the module's declaration list is searched; elsewhere the function at the
      // mouse line decides visibility, and a line outside any function gives null.
      if (modulePath.IsDatFile())
      {
        return module.DeclarationList.GetVisibleEnumDeclaration(enumName);
      }

      var function = module.SourceFile.GetFunction(toolTipInfo.Line);
      if (function == null)
        return null;

      return function.GetVisibleEnumDeclaration(enumName);
    }

    private IKrlStrucDeclaration GetStrucDeclaration(IKrlModule module, ToolTipInfo toolTipInfo, string strucName)
    {
      // Same selection rule as GetEnumDeclaration.
      if (modulePath.IsDatFile())
      {
        return module.DeclarationList.GetVisibleStrucDeclaration(strucName);
      }

      var function = module.SourceFile.GetFunction(toolTipInfo.Line);
      if (function == null)
        return null;

      return function.GetVisibleStrucDeclaration(strucName);
    }

    /// <summary>
    /// Nothing is released when a tooltip closes.
    /// </summary>
    public void ToolTipClosed(ToolTipData data)
    {
    }

    #endregion

    
    #region >> Methods <<

    /// <summary>
    /// Variable declarations report the exact column of the named identifier. Other data-typed
    /// declarations give declaration column plus type-name length plus 3, e.g. column 1 with 'INT'
    /// gives 7. Anything else gives 0.
    /// </summary>
    private int GetColumn(IKrlDeclaration declaration, string idName)
    {
      // Get real column of expression

      var variableDeclaration = declaration as IVariableDeclaration;
      if (variableDeclaration != null)
      {
        IKrlIdentifier identifier = variableDeclaration.GetId(idName);
        if (identifier != null)
          return identifier.Column;
      }

      var dtDeclaration = declaration as IKrlDeclarationWithDataType;
      if (dtDeclaration != null)
        return declaration.Column + dtDeclaration.Type.GetName().Length + 3;

      return 0;
    }

    private IKrlDeclaration GetDeclaration(IKrlModule module, ToolTipInfo toolTipInfo)
    {
      IKrlNode krlNode;

      // Picks the source or data file tree by the editor's own path, not by the provider's
      // modulePath.
      if (krlEditor.FilePath.IsSrcOrSubFile())
        krlNode = module.SourceFile.GetElementAt(toolTipInfo.Line, toolTipInfo.Column);
      else
        krlNode = module.DatFile.GetElementAt(toolTipInfo.Line, toolTipInfo.Column);

      if (krlNode == null)
        return null;

      // Both a declared identifier and a reference to one resolve to the declaration; other nodes
      // give null.
      if ((krlNode as IKrlIdentifier) != null)
        return (krlNode as IKrlIdentifier).GetDeclaration();

      var reference = krlNode as IKrlIdentifierReference;
      if (reference != null)
        return reference.GetDeclaration();

      return null;
    }

    #endregion
  }

  #region >> Class TypeToImageConveter <<

  public class TypeToImageConveter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var result = value as AnalyserResult;
      if (result != null)
      {
        // Flags are tested from most to least severe, so a result with both Error and Warning
        // shows the error icon; none of the three gives the bulb.
        if ((result.ResultType & AnalyserResultType.Error) == AnalyserResultType.Error)
          return Icons.Error;
        if ((result.ResultType & AnalyserResultType.Warning) == AnalyserResultType.Warning)
          return Icons.Warning;
        if ((result.ResultType & AnalyserResultType.Information) == AnalyserResultType.Information)
          return Icons.Information;
        return Icons.Bulb;
      }

      // Messenger messages always show as errors; any other value passes through unchanged.
      if (value is Message)
        return Icons.Error;
      return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // One-way only; converting back throws.
      throw new NotImplementedException();
    }

    #endregion
  }

  #endregion
}
