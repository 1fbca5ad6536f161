/*
 * Defines three routed editor commands for KRL text: find usages (Shift+F12), rename (Ctrl+R) and
 * clean (Ctrl+K), each with a CanExecute handler, an Executed handler and a static property
 * exposing the command. Every handler starts from the TextArea sender and looks up the hosting
 * editor and its services; a missing piece makes the check return false or the action return
 * quietly. Find usages publishes its results on the event aggregator. Rename tries a fixed chain
 * of refactorings and runs the first that accepts the context. Clean shows a rule dialog, then
 * submits the enabled rules' changes in one batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Events;
using BelneVel.Editors.Krl.Events;
using BelneVel.Editors.Krl.FindUsage;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Krl.Refactoring.CleanUp;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Commands
{
  using Resources = BelneVel.Editors.Properties.Resources;
  public static class KrlEditorCommands
  {
    /// <summary>
    /// Shift+F12 starts find usages. The owner type is LandaliaTextEditor, so bindings registered
    /// on that type or its subclasses pick it up.
    /// </summary>
    private static readonly RoutedUICommand FindUsagesCommand = new RoutedUICommand(
      Resources.FindUsages,
      "FindUsages",
      typeof(LandaliaTextEditor),
      new InputGestureCollection { new KeyGesture(Key.F12, ModifierKeys.Shift) });

    /// <summary>
    /// Exposes the shared command instance so bindings can attach CanFindUsages and
    /// FindUsagesExecute to it.
    /// </summary>
    public static RoutedUICommand FindUsages
    {
      get { return FindUsagesCommand; }
    }

    public static void CanFindUsages(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = CanFindUsages(sender);
    }

    public static bool CanFindUsages(object sender)
    {
      // Offered only when the sender is a TextArea hosted in a KrlEditor that has an editor
      // environment.
      var textArea = sender as TextArea;
      if (textArea != null)
      {
        var krlEditor = textArea.GetService(typeof(TextEditor)) as KrlEditor;
        if (krlEditor != null && krlEditor.EditorEnvironment != null)
        {
          return true;
        }
      }

      return false;
    }

    public static void FindUsagesExecute(object sender, ExecutedRoutedEventArgs e)
    {
      var textArea = sender as TextArea;
      if (textArea != null)
      {
        var krlEditor = textArea.GetService(typeof(TextEditor)) as KrlEditor;
        if (krlEditor != null)
        {
          // The refactoring manager and model manager act only as gates here: if either service is
          // missing the command does nothing, and neither is passed on.
          var refactoringManager = krlEditor.GetService<IRefactoringManager>();
          if (refactoringManager == null)
          {
            return;
          }

          var modelManager = krlEditor.GetService<IKrlModelManager>();
          if (modelManager == null)
          {
            return;
          }

          DoFindUsages(krlEditor);
        }
      }
    }

    /// <summary>
    /// Entry point for callers that already hold a KRL context; the searched word is taken from
    /// that context's current word.
    /// </summary>
    public static void DoFindUsages(
      IKrlContext krlContext, IKrlModelManager modelManager, IFileAccess fileAccess, IEventAggregator aggregator, Action<string> showInfoAction = null)
    {
      DoFindUsages(krlContext, krlContext.CurrentWord, fileAccess, aggregator, showInfoAction);
    }

    private static void DoFindUsages(KrlEditor krlEditor)
    {
      // Unlike the Executed handler, this method reports missing services to the user in the text
      // area instead of returning silently.
      var aggregator = krlEditor.GetService<IEventAggregator>();
      if (aggregator == null)
      {
        InsightMessage.ShowError(krlEditor.TextArea, "IEventAggregator service not found. Usages can not be computed.");
        return;
      }

      var fileAccess = krlEditor.GetService<IFileAccess>();
      if (fileAccess == null)
      {
        InsightMessage.ShowError(krlEditor.TextArea, "IFileAccess service not found. Usages can not be computed.");
        return;
      }

      // Info messages go to the editor's text area; the context is the editor's refactoring
      // context and becomes null if that is not an IKrlContext.
      DoFindUsages(krlEditor.GetRefactoringContext() as IKrlContext, krlEditor.CurrentWord, fileAccess, aggregator, m => InsightMessage.ShowInfo(krlEditor.TextArea, m));
    }

    private static void DoFindUsages(IKrlContext krlContext, string currentWord, IFileAccess fileAccess, IEventAggregator aggregator, Action<string> showInfoAction)
    {
      // There are three outcomes: unsupported and empty results only show an info message when a
      // callback was given; otherwise the word and result are published as a FindUsageEvent for
      // any subscriber.
      var finder = new KrlUsageFinder(fileAccess);
      var result = finder.FindUsages(krlContext);
      if (result.IsNotSupported)
      {
        if (showInfoAction != null)
        {
          showInfoAction(Resources.NotSupported);
        }
      }
      else if (result.IsEmpty)
      {
        if (showInfoAction != null)
        {
          showInfoAction(Resources.NoUsagesFound);
        }
      }
      else
      {
        aggregator.GetEvent<FindUsageEvent>().Publish(new FindUsageEventArgs(currentWord, result));
      }
    }

    #region Rename..

    /// <summary>
    /// Defines the Ctrl+R rename command; both its text and its name come from the localized Rename
    /// resource.
    /// </summary>
    private static readonly RoutedUICommand RenameField =
      new RoutedUICommand(Resources.Rename, Resources.Rename, typeof(LandaliaTextEditor),
        new InputGestureCollection { new KeyGesture(Key.R, ModifierKeys.Control) });

    public static RoutedUICommand Rename
    {
      get
      {
        return RenameField;
      }
    }

    public static void CanRename(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = CanRename(sender);
    }

    /// <summary>
    /// Each check below must pass in order; the first failing one returns false.
    /// </summary>
    public static bool CanRename(object sender)
    {
      var textArea = sender as TextArea;
      if (textArea == null)
      {
        return false;
      }

      var krlEditor = textArea.GetService(typeof(TextEditor)) as KrlEditor;
      if (krlEditor == null || krlEditor.EditorEnvironment == null)
      {
        return false;
      }

      // While the editor provides a MultiSegmentInputHandler service, rename is not offered.
      var inputHandler = krlEditor.GetService<MultiSegmentInputHandler>();
      if (inputHandler != null)
      {
        return false;
      }

      // The model manager is looked up on the text area here, while the executed handler reads it
      // from the editor.
      var modelManager = textArea.GetService(typeof(IKrlModelManager)) as IKrlModelManager;
      if (modelManager == null)
      {
        return false;
      }

      var module = modelManager.GetModule(krlEditor.FilePath);
      if (module == null)
      {
        return false;
      }

      IKrlFile file = GetFile(module, krlEditor.FilePath);
      if (file == null)
      {
        return false;
      }

      // The caret position selects the node to check; with no node under the caret there is
      // nothing to rename.
      IKrlNode element = file.GetElementAt(textArea.Caret.Line, textArea.Caret.Column);
      if (element == null)
      {
        return false;
      }

      if (!CanRenameNode(element))
      {
        return false;
      }

      return true;
    }

    public static void RenameExecute(object sender, ExecutedRoutedEventArgs e)
    {
      var textArea = sender as TextArea;
      if (textArea != null)
      {
        var landaliaTextEditor = textArea.GetService(typeof(TextEditor)) as LandaliaTextEditor;
        if (landaliaTextEditor != null)
        {
          try
          {
            // Nothing runs until a model for this file exists and reports IsLoaded.
            if (!ModelInitialized(landaliaTextEditor))
            {
              return;
            }

            var refactoringManager = landaliaTextEditor.GetService<IRefactoringManager>();
            if (refactoringManager == null)
            {
              return;
            }

            // Order matters: tool, base, function, point and variable rename are tried in turn,
            // and the first whose CanExecute accepts the context runs and ends the command; if
            // none accepts, nothing happens.
            var krlContext = refactoringManager.CurrentContext<IKrlContext>();

            // find the correct refactoring and let it execute the work
            var toolRefactoring = refactoringManager.CreateRefactoring<IToolRenameRefactoring, IKrlContext>();
            if (toolRefactoring != null)
            {
              if (toolRefactoring.CanExecute(krlContext))
              {
                toolRefactoring.Execute(krlContext);
                return;
              }
            }

            var baseRefactoring = refactoringManager.CreateRefactoring<IBaseRenameRefactoring, IKrlContext>();
            if (baseRefactoring != null)
            {
              if (baseRefactoring.CanExecute(krlContext))
              {
                baseRefactoring.Execute(krlContext);
                return;
              }
            }

            var functionRefactoring = refactoringManager.CreateRefactoring<IFunctionRenameRefactoring, IKrlContext>();
            if (functionRefactoring != null)
            {
              if (functionRefactoring.CanExecute(krlContext))
              {
                functionRefactoring.Execute(krlContext);
                return;
              }
            }

            var pointRefactoring = refactoringManager.CreateRefactoring<IPointRenameRefactoring, IKrlContext>();
            if (pointRefactoring != null)
            {
              if (pointRefactoring.CanExecute(krlContext))
              {
                pointRefactoring.Execute(krlContext);
                return;
              }
            }

            var variableRefactoring = refactoringManager.CreateRefactoring<IVariableRenameRefactoring, IKrlContext>();
            if (variableRefactoring != null)
            {
              if (variableRefactoring.CanExecute(krlContext))
              {
                variableRefactoring.Execute(krlContext);
                return;
              }
            }
          }
          catch (RefactoringException ex)
          {
            // RefactoringException messages are shown as they are, other exceptions get a
            // "Refactoring failed" prefix, and neither is rethrown.
            InsightMessage.ShowError(textArea, ex.Message);
          }
          catch (Exception ex)
          {
            InsightMessage.ShowError(textArea, string.Format("Refactoring failed: {0}", ex.Message));
          }
        }
      }
    }

    /// <summary>
    /// Returns true only when a model manager, a model for the editor's file path and a loaded
    /// state are all present.
    /// </summary>
    private static bool ModelInitialized(LandaliaTextEditor landaliaTextEditor)
    {
      var modelManager = landaliaTextEditor.GetService(typeof(IKrlModelManager)) as IKrlModelManager;
      if (modelManager == null)
      {
        return false;
      }

      var model = modelManager.GetModel(landaliaTextEditor.FilePath);
      if (model == null)
      {
        return false;
      }

      if (!model.IsLoaded)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Files recognised by IsDatFile map to the module's data file, and all others map to its
    /// source file.
    /// </summary>
    private static IKrlFile GetFile(IKrlModule module, string filePath)
    {
      if (filePath.IsDatFile())
      {
        return module.DatFile;
      }

      return module.SourceFile;
    }

    /// <summary>
    /// Rejects identifiers whose parent is a struc declaration, a struc member or an enum
    /// declaration, as well as struc or enum declaration nodes themselves; every other node,
    /// including non-identifiers, passes.
    /// </summary>
    private static bool CanRenameNode(IKrlNode element)
    {
      var variableNameModel = element as IKrlIdentifier;
      if (variableNameModel != null)
      {
        if (variableNameModel.Parent is IKrlStrucDeclaration)
        {
          // We can not rename struc declarations
          return false;
        }

        // We can not rename struc fields
        if (variableNameModel.Parent is IKrlStrucMember)
        {
          return false;
        }

        // We can not rename struc enum values
        if (variableNameModel.Parent is IKrlEnumDeclaration)
        {
          return false;
        }
      }

      if (element is IKrlStrucDeclaration)
      {
        return false;
      }

      if (element is IKrlEnumDeclaration)
      {
        return false;
      }

      return true;
    }

    #endregion

    #region Clean
    
    /// <summary>
    /// Defines the Ctrl+K clean command, which CanClean offers only for writable .dat files.
    /// </summary>
    private static readonly RoutedUICommand CleanCommand =
      new RoutedUICommand(Resources.CleanFile, Resources.CleanFile, typeof(LandaliaTextEditor),
        new InputGestureCollection { new KeyGesture(Key.K, ModifierKeys.Control) });

    public static RoutedUICommand Clean
    {
      get
      {
        return CleanCommand;
      }
    }

    public static void CanClean(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = CanClean(sender);
    }

    public static bool CanClean(object sender)
    {
      var textArea = sender as TextArea;
      if (textArea != null)
      {
        var krlEditor = textArea.GetService(typeof(TextEditor)) as KrlEditor;
        // The .dat check ignores case, so FILE.DAT qualifies as well as file.dat.
        if (krlEditor != null && krlEditor.EditorEnvironment != null && !krlEditor.IsReadOnly && krlEditor.FilePath.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase))
        {
          return true;
        }
      }

      return false;
    }

    public static void CleanExecute(object sender, ExecutedRoutedEventArgs e)
    {
      var textArea = sender as TextArea;
      if (textArea != null)
      {
        var krlEditor = textArea.GetService(typeof(TextEditor)) as KrlEditor;
        if (krlEditor != null)
        {
          var refactoringManager = krlEditor.GetService<IRefactoringManager>();
          if (refactoringManager == null)
          {
            return;
          }

          CleanInternal(krlEditor, refactoringManager);
        }
      }
    }

    /// <summary>
    /// CleanExecute does not call CanClean, so the .dat extension is checked again here before any
    /// dialog opens.
    /// </summary>
    private static void CleanInternal(KrlEditor krlEditor, IRefactoringManager refactoringManager)
    {
      // Cleanup should only be available for *DAT files.
      if (!krlEditor.FilePath.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase))
      {
        return;
      }

      // create all cleanup rules
      var cleanupRules = new List<ICleanupRule>
        {
          new RemoveUnusedVariablesRule { Enabled = true },
          new RemoveUnusedGlobalVariablesRule { Enabled = false },
          new RemoveUnusedSignalsRule { Enabled = true },
          new RemoveEmptyLinesRule { Enabled = true }
        };

      // The viewmodel gets the same rule instances that are read again after the dialog closes, so
      // any Enabled change made through it decides which rules run; unused global variable removal
      // starts off and the other three start on.
      var viewmodel = new CleanUpViewmodel(cleanupRules);
      var window = new Window
      {
        Width = 500d,
        Height = 300d,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        Content = new CleanUpView(viewmodel)
      };

      // Closing through the viewmodel sets DialogResult to the inverse of Cancel, so a cancelled
      // request yields false.
      viewmodel.CloseRequest +=
        (s, e) =>
        {
          window.DialogResult = !e.Cancel;
          window.Close();
        };

      var result = krlEditor.EditorEnvironment.ShowDialog(window);
      // A null or false dialog result aborts without touching the file.
      if (result == null || !result.Value)
      {
        return;
      }

      // Changes from all enabled rules are collected in list order first, then handed to the
      // refactoring manager as one batch.
      var changes = new List<ChangeBase>();
      foreach (var cleanupRule in cleanupRules.Where(r => r.Enabled))
      {
        var ruleChanges = cleanupRule.GetChanges(krlEditor);
        changes.AddRange(ruleChanges);
      }

      refactoringManager.MakeChanges(changes, false, true);
    }
    #endregion
  }
}
