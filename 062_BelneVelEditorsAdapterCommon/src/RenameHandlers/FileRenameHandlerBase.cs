/*
 * Handles requests to rename files, with extra handling for KRL modules. Rename first rejects
 * invalid KRL names. It then uses RenameMode to choose between renaming one file and renaming a
 * module, which means the file together with its partner. In the automatic mode it may ask the
 * user through message boxes. Subclasses do the actual disk work through the three abstract
 * methods. The base class also provides helpers that point an open editor at the new path and
 * rewrite the DEF-line name inside the renamed file through the refactoring manager.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

namespace BelneVel.EditorsAdapter.Common.RenameHandlers
{
  using System;
  using System.IO;
  using System.Text.RegularExpressions;
  using System.Windows;

  public abstract class FileRenameHandlerBase : IFileHandlingServices
  {
    /// <summary>
    /// Captures the environment's refactoring and model managers once, so the environment must
    /// already expose them when the handler is built.
    /// </summary>
    protected FileRenameHandlerBase(IEditorEnvironment environment, IFileAccess fileAccess)
    {
      Environment = environment;
      RefactoringManager = Environment.RefactoringManager;
      KrlModelManager = Environment.KrlModelManager;
      FileAccess = fileAccess;
    }

    /// <summary>
    /// The name check applies only when the new path is a KRL file. Any mode other than the three
    /// handled here returns false without renaming anything.
    /// </summary>
    public bool Rename(string oldPath, string newPath, RenameMode mode)
    {
      // check new name for validity
      if (KrlExtensions.IsKrlFile(newPath) && !IsValidKrlName(newPath))
      {
        var message = string.Format(Resources.InvalidKrlFileName, Path.GetFileNameWithoutExtension(newPath));
        InvalidRenameOverride(message);
        return false;
      }

      // simple rename file
      if (mode == RenameMode.SimpleFile)
      {
        return RenameSingleFile(oldPath, newPath);
      }

      var oldExtension = Path.GetExtension(oldPath);
      var newExtension = Path.GetExtension(newPath);

      // force module renaming
      if (mode == RenameMode.ForceModule)
      {
        // ForceModule falls back to a single-file rename when there is no partner path, or when
        // the subclass reports no partner on disk.
        var modulePartnerPath = KrlExtensions.GetModulePartner(oldPath);
        // no partner or no partner file on disk
        if (modulePartnerPath == null || !ModulePartnerExists(modulePartnerPath))
        {
          return RenameSingleFile(oldPath, newPath);
        }

        return RenameModule(oldPath, newPath);
      }

      // automatically distinct
      if (mode == RenameMode.AutomaticallyDistinct)
      {
        // also show re-name single file dialog if file extension changed
        if (oldExtension != newExtension)
        {
          return RenameSingleFile(oldPath, newPath);
        }

        var modulePartnerPath = KrlExtensions.GetModulePartner(oldPath);
        // No partner path means only the single file is renamed.
        if (modulePartnerPath == null)
        {
          return RenameSingleFile(oldPath, newPath);
        }

        // module partner exists
        if (ModulePartnerExists(modulePartnerPath))
        {
          // Yes renames the module, No renames only this file, and Cancel (null) aborts with
          // false.
          var answer = RenameModuleQuestion();
          if (answer.HasValue)
          {
            return answer.Value 
                ? RenameModule(oldPath, newPath) 
                : RenameSingleFile(oldPath, newPath);
          }
          
          return false;
        }
        
        // module partner does not exist -> only single file renaming is allowed
        return RenameSingleFile(oldPath, newPath);
      }

      return false;
    }

    /// <summary>
    /// A rename that keeps the extension is always allowed. When the extension changes, a silent
    /// call is allowed without asking; otherwise the user must confirm through
    /// RenameAllowedOverride.
    /// </summary>
    public virtual bool RenameAllowed(string oldPath, string newPath, bool silent)
    {
      var oldExtensio = Path.GetExtension(oldPath);
      var newExtension = Path.GetExtension(newPath);
      
      if (oldExtensio != newExtension)
      {
        // extension changed -> show dialog (if renaming is not silent)
        if (!silent)
        {
          var result = RenameAllowedOverride(oldPath, newPath);
          if (!result)
          {
            return false;
          }
        }
        else
        {
          return true;
        }
      }
      return true;
    }

    public virtual void Initialize()
    {
    }

    protected IEditorEnvironment Environment { get; private set; }
    protected IFileAccess FileAccess { get; private set; }
    protected IKrlModelManager KrlModelManager { get; private set; }
    /// <summary>
    /// Exposes the same DEF-line regex that ComputeChange uses to locate the module name.
    /// </summary>
    protected Regex ModuleNameRegex { get { return KrlRegex.DefLine; } }
    protected IRefactoringManager RefactoringManager { get; private set; }
    /// <summary>
    /// The name must be 1 to 24 characters: a letter, underscore or $ followed by letters, digits,
    /// underscores or $. For example "Prog_1" passes, while "1Prog" fails on its first character.
    /// </summary>
    private static readonly Regex ValidFilenameRegex = new Regex("^(?<Name>[A-Za-z_$]{1}[A-Za-z_$0-9]{0,23})$", RegexOptions.Compiled);

    /// <summary>
    /// Only touches an editor that is open for oldPath; with none open it reports success. The
    /// background layer is invalidated so the view redraws for the new path. Any exception is
    /// logged and turns into false.
    /// </summary>
    protected virtual bool ChangeEditorFilePath(string oldPath, string newPath)
    {
      var editor = Environment.GetEditor(oldPath);
      if (editor != null)
      {
        try
        {
          editor.FilePath = newPath;
          editor.TextArea.TextView.InvalidateLayer(KnownLayer.Background);
        }
        catch (Exception ex)
        {
          DebugLogger.WriteError(ex);
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Reads the text from newPath, so the file must already exist under its new name. It returns
    /// true whenever ComputeChange yields a change, including the empty change for an unchanged
    /// name. It returns false when the file cannot be read or has no DEF line.
    /// </summary>
    protected virtual bool ChangeFileContent(string oldPath, string newPath)
    {
      var content = FileAccess.GetText(newPath);
      if (content == null)
      {
        return false;
      }

      // create a document - not from editor, because it could be not opened
      var textDocument = new TextDocument(content);

      // create a change if new name is not "identical" with name in the old file
      var change = ComputeChange(newPath, textDocument);
      if (change != null)
      {
        RefactoringManager.MakeChanges(new[] { change }, true, true, false);
        return true;
      }

      return false;
    }

    protected virtual void InvalidRenameOverride(string message)
    {
      // Can be overridden to report the invalid name without showing a modal box.
      MessageBox.Show(message, Resources.RenamingFailedCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
    }

    protected virtual bool RenameAllowedOverride(string oldPath, string newPath)
    {
      var result = MessageBox.Show(string.Format(Resources.ChangeExtensionCaption, Path.GetFileName(oldPath)),
        string.Empty,
        MessageBoxButton.YesNo,
        MessageBoxImage.Question);
      // Any answer other than No counts as permission.
      return result != MessageBoxResult.No;
    }

    protected virtual bool RenameEditors(string oldPath, string newPath)
    {
      var editor = Environment.GetEditor(oldPath);
      if (editor != null)
      {
        try
        {
          editor.FilePath = newPath;
          editor.TextArea.TextView.InvalidateLayer(KnownLayer.Background);
        }
        catch (Exception ex)
        {
          DebugLogger.WriteError(ex);
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Maps the three-button box to a nullable result so that Rename can tell Cancel apart from No.
    /// </summary>
    protected virtual bool? RenameModuleQuestion()
    {
      var answer = MessageBox.Show(Resources.ModuleRenameQuestion, Resources.ModuleRenameHeader, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
      if (answer == MessageBoxResult.Yes)
      {
        return true;
      }

      if (answer == MessageBoxResult.No)
      {
        return false;
      }

      return null;
    }

    /// <summary>
    /// Only the first line matching the DEF-line regex is considered. If its name already equals
    /// the new file name, ignoring case, an empty change is returned so that nothing is rewritten.
    /// </summary>
    private ChangeBase ComputeChange(string newPath, TextDocument textDocument)
    {
      foreach (var line in textDocument.Lines)
      {
        var text = textDocument.GetText(line);

        var match = KrlRegex.DefLine.Match(text);
        if (match.Success)
        {
          var newName = Path.GetFileNameWithoutExtension(newPath);
          var group = match.Groups["Name"];

          // do not replace - identical names !
          if (string.Equals(group.Value, newName, StringComparison.InvariantCultureIgnoreCase))
          {
            return ChangeBase.GetEmpty(newPath);
          }

          // The regex group index is zero-based, so 1 is added to give the column. For example, a
          // name at index 4 is replaced starting at column 5.
          return new ReplaceChange(newPath, line.LineNumber, group.Index + 1, group.Length, newName);
        }
      }

      return null;
    }

    private bool IsValidKrlName(string path)
    {
      var name = Path.GetFileNameWithoutExtension(path);
      if (name == null)
      {
        return false;
      }

      if (!ValidFilenameRegex.IsMatch(name))
      {
        return false;
      }

      // no single letter for filename but underscore etc is allowed too
      if (name.Length == 1 && !char.IsLetter(name[0]))
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Implemented by subclasses. Rename calls these three methods only after its own checks have
    /// passed.
    /// </summary>
    protected abstract bool ModulePartnerExists(string modulePartnerPath);
    protected abstract bool RenameModule(string path, string newPath);
    protected abstract bool RenameSingleFile(string path, string newPath);
  }
}
