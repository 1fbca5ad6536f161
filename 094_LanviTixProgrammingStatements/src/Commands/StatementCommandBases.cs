/*
 * Defines three exportable commands that insert a variable declaration, a WAIT FOR or a WHILE
 * statement, either into the statement model or, for the KRL view, as KRL source text. The
 * declaration command picks a routine-level scope, finds a free VAR name and inserts after the
 * last existing declaration; in the KRL view it adds a DECL line through the refactoring manager
 * instead. The WAIT FOR and WHILE commands return fixed, indented KRL text from their
 * CreateKrlStatement overrides, and WAIT FOR also gives new model statements a default condition.
 */
namespace LanviTix.Programming.Statements.Commands {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Linq;
  using Icons;
  using LanviTix.Programming.Statements.Commands.Krl;
  using LanviTix.Programming.Statements.Properties;
  using LanviTix.ProgrammingCore;
  using LanviTix.ProgrammingCore.Statements;
  using BelneVel.Editors.Common;
  using BelneVel.Editors.Common.Refactoring;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.DataModel;
  using BelneVel.Krl2.ObjectModel;
  using TelveVo.Create3D;

  /// <summary>
  /// Shared creation policy gives one exported instance; CreateForContext builds a separate
  /// instance bound to another programming context.
  /// </summary>
  [Export(typeof(IStatementCommand)), PartCreationPolicy(CreationPolicy.Shared), CommandLocation("LogicVariables", 0)]
  public class CreateVariableDeclarationStatementCommand : CreateStatementCommand<VariableDeclarationStatement>, IStatementContextCommand {
    [ImportingConstructor]
    public CreateVariableDeclarationStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl) 
      : base(programmingContext, simulationControl, "CreateVariableDeclarationStatement", Properties.Resources.VariableDeclaration, null,
          IconNames.VariableDeclarationStatementIcon) {
    }

    /// <summary>
    /// Does not check scope for null; the one-argument overload does that before calling here.
    /// </summary>
    public static VariableDeclarationStatement CreateDeclaration(IStatementScope scope, string variableName) {
      var index = GetDeclarationInsertionIndex(scope);
      VariableDeclarationStatement model = scope.AddStatement<VariableDeclarationStatement>(index);
      model.VariableName = variableName;
      return model;
    }

    public static VariableDeclarationStatement CreateDeclaration(IStatementScope scope) {
      if (scope == null) {
        throw new ArgumentNullException("scope");
      }

      string variableName = GetFreeVariableName(scope);
      return CreateDeclaration(scope, variableName);
    }

    /// <summary>
    /// Outside the KRL view the declaration goes into the teach context's routine scope and the
    /// creation callback runs; in the KRL view a DECL line is inserted and only RaiseOnExecuted
    /// fires.
    /// </summary>
    public override void Execute() {
      if (!this.CanExecute()) {
        return;
      }
      
      if (!ProgrammingEnvironment.IsKrlViewActive) {
        var model = CreateDeclaration(TeachContext);
        OnStatementCreated(model);
      } else {
        this.CreateAndInsertKrlDeclarationStatement();
        RaiseOnExecuted();
      }
    }

    public IStatementContextCommand CreateForContext(IProgrammingContext context) {
      return new CreateVariableDeclarationStatementCommand(context, this.SimulationControl);
    }

    /// <summary>
    /// CreateAndInsertKrlDeclarationStatement reads the selected function's Line, so a selected
    /// function must exist, along with write access and a teach context synchronized with the KRL
    /// module.
    /// </summary>
    protected override bool CanExecuteKrlCreate() {
      IKrlTeachContext krlTeachContext = this.ProgrammingEnvironment.KrlTeachContext;
      return krlTeachContext.IsSynchronizedWithKrlModule && !krlTeachContext.IsKrlReadOnly && krlTeachContext.GetSelectedFunction() != null
             && krlTeachContext.GetSelectedStatement() != null;
    }

    protected override bool IsKrlCreationSupported() {
      return true;
    }

    /// <summary>
    /// Names are compared case-insensitively, so a declaration named var blocks the proposal VAR.
    /// </summary>
    static string GetFreeVariableName(IStatementScope scope) {
      var names = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
      foreach (var model in StatementWalker.GetAllStatements(scope).OfType<VariableDeclarationStatement>()) {
        if (!names.Contains(model.VariableName)) {
          names.Add(model.VariableName);
        }
      }

      return GetFreeVariableName(names);
    }

    /// <summary>
    /// The selected function's symbol table serves as the set of taken names, again compared
    /// case-insensitively.
    /// </summary>
    static string GetFreeVariableName(IKrlFunction selectedFunction) {
      var names = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
      foreach (SymbolTableEntry entry in selectedFunction.SymbolTable) {
        if (!names.Contains(entry.Name)) {
          names.Add(entry.Name);
        }
      }

      return GetFreeVariableName(names);
    }

    /// <summary>
    /// Tries VAR first, then VAR2, VAR3 and so on, so VAR1 is never produced. Example: with VAR and
    /// VAR2 taken, number goes to 2 and then 3, and VAR3 is returned.
    /// </summary>
    static string GetFreeVariableName(HashSet<string> hash) {
      string baseName = "VAR";
      var number = 1;
      while (hash.Contains(baseName)) {
        number++;
        baseName = string.Format("VAR{0}", number);
      }

      return baseName;
    }

    /// <summary>
    /// Only the scope's direct Statements list is searched. Example: with declarations at indices 0
    /// and 1 and other statements after them, the result is 2.
    /// </summary>
    static int GetDeclarationInsertionIndex(IStatementScope scope) {
      IStatement position = scope.Statements.LastOrDefault(s => s is VariableDeclarationStatement);
      if (position != null) {
        return scope.Statements.IndexOf(position) + 1;
      }

      return 0;
    }

    /// <summary>
    /// Prefers the enclosing routine so a declaration lands at routine level even when a nested
    /// block is active; falls back to the active scope when no routine parent exists.
    /// </summary>
    static IStatementScope GetScope(IStatementTeachContext teachContext) {
      IStatementScope activeScope = teachContext.ActiveScope;
      if (activeScope is IRoutine) {
        return activeScope;
      }

      var routine = activeScope.GetParent<IRoutine>();
      return routine ?? activeScope;
    }

    static VariableDeclarationStatement CreateDeclaration(IStatementTeachContext teachContext) {
      if (teachContext == null) {
        throw new ArgumentNullException("teachContext");
      }

      return CreateDeclaration(GetScope(teachContext));
    }

    /// <summary>
    /// The new name is checked only against the selected function's symbol table, and the declared
    /// type is fixed as INT.
    /// </summary>
    void CreateAndInsertKrlDeclarationStatement() {
      IKrlFunction selectedFunction = this.KrlTeachContext.GetSelectedFunction();
      int selectedLine = selectedFunction.Line;
      // The DECL line is inserted at the selected function's line through the refactoring manager.
      // This requires the active editor to be a LandaliaTextEditor; any other editor type makes
      // the cast throw.
      var change = new InsertLineChange(this.KrlTeachContext.ActiveEditor.FilePath, selectedLine, "DECL INT " + GetFreeVariableName(selectedFunction), true);
      this.KrlTeachContext.GetRefactoringManager().MakeChange(change);
    }
  }

  [Export(typeof(IStatementCommand)), PartCreationPolicy(CreationPolicy.Shared), CommandLocation("InputOutput", 21)]
  public class CreateWaitForStatementCommand : CreateStatementCommand<WaitForStatement>, IStatementContextCommand {
    [ImportingConstructor]
    public CreateWaitForStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl) 
      : base(programmingContext, simulationControl, "CreateWaitForStatement", Properties.Resources.WaitFor, Properties.Resources.WaitForDescription,
          IconNames.WaitForStatementIcon) {
    }

    public IStatementContextCommand CreateForContext(IProgrammingContext context) {
      return new CreateWaitForStatementCommand(context, this.SimulationControl);
    }

    /// <summary>
    /// Each new WAIT FOR gets the same default input condition that the KRL view text uses, set
    /// before the base handling runs.
    /// </summary>
    protected override void OnStatementCreated(WaitForStatement statement) {
      statement.Expression = "$IN[1]";

      base.OnStatementCreated(statement);
    }

    protected override bool IsKrlCreationSupported() {
      return true;
    }

    /// <summary>
    /// Returns the same text regardless of context, carrying its own four-space indentation.
    /// </summary>
    protected override string CreateKrlStatement(IKrlStatementCreationContext context) {
      return "    WAIT FOR ($IN[1])";
    }
  }

  [Export(typeof(IStatementCommand)), PartCreationPolicy(CreationPolicy.Shared), CommandLocation("Loops", 200)]
  public class CreateWhileStatementCommand : CreateStatementCommand<WhileStatement>, IStatementContextCommand {
    [ImportingConstructor]
    public CreateWhileStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl) 
      : base(programmingContext, simulationControl, "CreateWhileStatement", Properties.Resources.While, Properties.Resources.WhileDescription,
          IconNames.WhileStatementIcon) {
    }

    public IStatementContextCommand CreateForContext(IProgrammingContext context) {
      return new CreateWhileStatementCommand(context, this.SimulationControl);
    }

    protected override bool IsKrlCreationSupported() {
      return true;
    }

    /// <summary>
    /// Emits an endless WHILE TRUE loop with CRLF between the header and ENDWHILE, both indented
    /// four spaces.
    /// </summary>
    protected override string CreateKrlStatement(IKrlStatementCreationContext context) {
      return "    WHILE TRUE\r\n    ENDWHILE";
    }
  }
}
