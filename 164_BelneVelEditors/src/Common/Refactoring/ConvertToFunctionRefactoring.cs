/*
 * Turns a KRL DEF procedure into a DEFFCT function. Execute gets the function to convert and
 * infers a return type from its first RETURN that has a value. It then builds text edits: DEF
 * becomes DEFFCT plus the type, END becomes ENDFCT, and calls whose result would be dropped get an
 * assignment to a new variable declared in the calling function. When no type can be inferred, INT
 * is written as a placeholder and the file is reparsed. A linked multi-segment edit then lets the
 * user overwrite INT in the header and in declarations of variables assigned from the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Editors.Common.Refactoring
{
  using Resources = BelneVel.Editors.Properties.Resources;
  /// <summary>
  /// Result of ComputeConversionData: the header segment the user edits plus the linked declaration
  /// type segments.
  /// </summary>
  internal class ConversionData
  {
    public ConversionData()
    {
      this.Changes = new List<ChangeBase>();
      this.TypeSegments = new List<ISegment>();
    }

    public IList<ChangeBase> Changes { get; }
    public IList<ISegment> TypeSegments { get; }
    public ISegment EditSegment { get; set; }
  }

  internal class ConvertToFunctionRefactoring : IConvertToFunctionRefactoring, IRefactoring<IKrlContext>
  {
    public ConvertToFunctionRefactoring(IRefactoringManager refactoringManager)
    {
      this.RefactoringManager = refactoringManager;
    }

    public bool CanExecute(IKrlContext context)
    {
      return this.CanExecute(context, new RefactoringParameters());
    }

    /// <summary>
    /// Only procedures qualify; a function that already has a return type is rejected.
    /// </summary>
    public bool CanExecute(IKrlContext context, IRefactoringParameters parameters)
    {
      var function = this.GetFunctionToConvert(context, parameters);
      return function != null && function.ReturnType == null;
    }

    public void Execute(IKrlContext context, IRefactoringParameters parameters)
    {
      IKrlFunction function = this.GetFunctionToConvert(context, parameters);
      if (function == null)
      {
        RefactoringManager.ShowError(Resources.FunctionNotFound);
        return;
      }

      // A null type means no RETURN with a value of known type, so INT is written and the user
      // edits it afterwards.
      IKrlDataType returnType = GetReturnType(parameters, function);
      if (returnType == null)
      {
        // The linked edit needs the KRL editor; without one nothing is changed.
        KrlEditor krlEditor = context.GetService(typeof (TextEditor)) as KrlEditor;
        if (krlEditor == null)
        {
          return;
        }

        // Silent defaults to false here.
        bool silent = parameters.GetValue("Silent", false);
        var changes = ComputeRequiredChangeData(function, "INT").ToList();
        RefactoringManager.MakeChanges(changes, silent, true);
        AllowUserTypeUpdate(function, krlEditor);
      }
      else
      {
        bool silent = parameters.GetValue("Silent", false);
        var changes = ComputeRequiredChangeData(function, returnType.GetName()).ToList();
        RefactoringManager.MakeChanges(changes, silent, true);
      }
    }

    private void AllowUserTypeUpdate(IKrlFunction function, KrlEditor editor)
    {
      // Reparsing first makes the module reflect the INT text just inserted, so the new return
      // type node and its column exist for the segment computations.
      editor.Reparse();
      var module = editor.KrlModelManager.GetModule(editor.FilePath, true);
      var ds = ComputeConversionData(module.SourceFile, function.Name, "INT", editor);
      if (ds.EditSegment == null)
      {
        return;
      }

      // Code completion is switched off during the linked edit and restored by OnRenameCompleted.
      editor.UseCodeCompletion = false;
      var change = MultiSegmentChange.Begin(editor, ds.EditSegment, ds.TypeSegments);
      change.Ignore(MultiSegmentInputHandler.ForbiddenKrlCharacters);
      change.ChangeCompleted += OnRenameCompleted;
    }

    private ConversionData ComputeConversionData(ISourceFile sourceFile, string functionName, string typeName, KrlEditor krlEditor)
    {
      IKrlFunction function = sourceFile.GetFunction(functionName);
      if (function == null)
      {
        return null;
      }

      ConversionData result = new ConversionData();
      // The header segment starts at the return type's column and spans the type text, 3
      // characters for INT.
      result.EditSegment = this.ComputeSegment(krlEditor, function.Line, function.ReturnType.Column, typeName);
      var callGroups = function.GetCalls().GroupBy(c => c.GetParentNode<IKrlFunction>());
      foreach (var callGroup in callGroups)
      {
        foreach (IKrlCall call in callGroup)
        {
          var assignment = call.GetParentNode<IKrlAssignment>();
          IKrlCall expressionCall;
          // Only calls that form the whole right side of an assignment count; the assigned
          // variable's type is linked only when its declaration is in the file open in the editor.
          if (assignment != null && assignment.Expression.TryGetCall(out expressionCall) && Equals(expressionCall, call))
          {
            var variableDeclaration = assignment.IdReference.GetDeclaration() as IVariableDeclaration;
            if (variableDeclaration != null && string.Equals(variableDeclaration.GetPath(), krlEditor.FilePath, StringComparison.OrdinalIgnoreCase))
            {
              ISegment typeSegment = this.ComputeSegment(krlEditor, variableDeclaration.Type.Line, variableDeclaration.Type.Column, typeName);
              result.TypeSegments.Add(typeSegment);
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Unsubscribes itself so the handler runs once per linked edit, then turns code completion
    /// back on.
    /// </summary>
    private static void OnRenameCompleted(object sender, System.EventArgs e)
    {
      MultiSegmentChange change = sender as MultiSegmentChange;
      if (change != null)
      {
        change.ChangeCompleted -= OnRenameCompleted;
        ((KrlEditor)change.Editor).UseCodeCompletion = true;
      }
    }

    public void Execute(IKrlContext context)
    {
      this.Execute(context, new RefactoringParameters());
    }

    public void Execute()
    {
      this.Execute(this.RefactoringManager.CurrentContext<IKrlContext>());
    }

    public void Execute(IRefactoringParameters parameters)
    {
      this.Execute(this.RefactoringManager.CurrentContext<IKrlContext>(), parameters);
    }

    public IRefactoringManager RefactoringManager { get; }

    private IEnumerable<ChangeBase> ComputeRequiredChangeData(IKrlFunction function, string typeName)
    {
      // Replaces only the DEF keyword span, so DEF Foo() becomes DEFFCT INT Foo().
      int line = function.Def.Line;
      int startColumn = function.Def.Column;
      int length = function.Def.EndColumn - function.Def.Column;
      yield return new ReplaceChange(
        function.GetPath(),
        line,
        startColumn,
        length,
        "DEFFCT " + typeName);

      line = function.End.Line;
      // Uses the column span of the END keyword itself.
      startColumn = function.End.Column;
      length = function.End.EndColumn - function.End.Column;
      yield return new ReplaceChange(
       function.GetPath(),
       line,
       startColumn,
       length,
       "ENDFCT");
      // This is an iterator, so call-site edits are computed only when the caller enumerates it,
      // as ToList does in Execute.
      foreach (var change in this.ComputeInvocationChanges(function, typeName))
      {
        yield return change;
      }
    }

    /// <summary>
    /// Maps a line and column to a document offset and covers typeName.Length characters from
    /// there; null without an editor.
    /// </summary>
    private ISegment ComputeSegment(KrlEditor editor, int line, int column, string typeName)
    {
      if (editor == null)
      {
        return null;
      }

      int editorStartOffset = editor.Document.GetOffset(line, column);
      return new TextSegment { StartOffset = editorStartOffset, Length = typeName.Length };
    }

    /// <summary>
    /// Calls are grouped by their containing function, and each group shares one variable name. A
    /// standalone call gets the name and " = " inserted before it through a zero-length replace, so
    /// GetSpeed() becomes Speed = GetSpeed(). A group gets one declaration, and only if some call
    /// in it was standalone.
    /// </summary>
    private IEnumerable<ChangeBase> ComputeInvocationChanges(IKrlFunction function, string typeName)
    {
      IEnumerable<IKrlCall> calls = function.GetCalls();
      var callGroups = calls.GroupBy(c => c.GetParentNode<IKrlFunction>());
      foreach (var callsGroup in callGroups)
      {
        bool variableRequired = false;
        string variableName = this.ComputeName(function);
        foreach (IKrlCall call in callsGroup)
        {
          if (this.IsStandaloneCall(call))
          {
            variableRequired = true;
            yield return new ReplaceChange(call.GetPath(), call.Line, call.Column, 0, variableName + " = ");
          }
        }

        if (variableRequired)
        {
          yield return this.ComputeVariableDeclarationChange(callsGroup.Key, typeName, variableName);
        }
      }
    }

    /// <summary>
    /// Drops a Get or Compute prefix, ignoring case: GetSpeed gives Speed, ComputeOffset gives
    /// Offset, and any other name gives RESULT.
    /// </summary>
    private string ComputeName(IKrlFunction function)
    {
      const string Suffix = "RESULT";
      string name = function.Name;
      if (name.StartsWith("Get", StringComparison.OrdinalIgnoreCase))
      {
        return name.Substring(3);
      }

      if (name.StartsWith("Compute", StringComparison.OrdinalIgnoreCase))
      {
        return name.Substring(7);
      }

      return Suffix;
    }

    private ChangeBase ComputeVariableDeclarationChange(IKrlFunction function, string typeName, string variableName)
    {
      // Produces, for example, "   DECL INT Speed" at the line from GetInsertionLine.
      string text = $"   DECL {typeName} {variableName}";
      int line = this.GetInsertionLine(function);
      return new InsertLineChange(function.GetPath(), line, text, false);
    }

    private IKrlFunction GetFunctionFromContext(IKrlContext context)
    {
      // The function qualifies only when the cursor is on its header line.
      var parentFunction = context.CurrentElement?.GetParentNode<IKrlFunction>();
      if (parentFunction == null)
        return null;
      if (parentFunction.Line != context.Line)
        return null;
      return parentFunction;
    }

    private IKrlFunction GetFunctionToConvert(IKrlContext context, IRefactoringParameters parameters)
    {
      return parameters.GetValue(() => GetFunctionFromContext(context));
    }

    /// <summary>
    /// Walks leading statements, skipping empty lines, until the first one that is not a
    /// declaration. Returns the last declaration's line, or the function's own line when it starts
    /// without declarations.
    /// </summary>
    private int GetInsertionLine(IKrlFunction function)
    {
      IKrlDeclaration lastDeclaration = null;
      foreach (IKrlStatement statement in function.Statements)
      {
        var variableDeclaration = statement as IKrlDeclaration;
        if (variableDeclaration != null)
        {
          lastDeclaration = variableDeclaration;
        }
        else if (!(statement is IKrlEmptyLine))
        {
          break;
        }
      }

      if (lastDeclaration == null)
      {
        return function.Line;
      }

      return lastDeclaration.Line;
    }

    private IKrlDataType GetReturnType(IRefactoringParameters parameters, IKrlFunction function)
    {
      return parameters.GetValue(() => GetReturnTypeFromFunction(function));
    }

    /// <summary>
    /// Uses the first RETURN that has an expression; null when there is none or its type is
    /// unknown.
    /// </summary>
    private IKrlDataType GetReturnTypeFromFunction(IKrlFunction function)
    {
      IKrlExpression returnExpression = function.GetStatements().OfType<IKrlReturn>().FirstOrDefault(r => r.Expression != null)?.Expression;
      if (returnExpression == null)
        return null;
      IKrlDataType returnType = returnExpression.GetResultingType();
      if (returnType.IsUnknown())
        return null;
      return returnType;
    }

    /// <summary>
    /// A call is standalone, so its result would be discarded, unless its direct parent is a
    /// trigger or it sits inside any expression.
    /// </summary>
    private bool IsStandaloneCall(IKrlCall call)
    {
      if (call.Parent is IKrlTrigger)
      {
        return false;
      }

      if (call.GetParentNode<IKrlExpression>() != null)
      {
        return false;
      }

      return true;
    }
  }
}
