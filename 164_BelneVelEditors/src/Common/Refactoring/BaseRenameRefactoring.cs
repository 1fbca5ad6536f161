/*
 * Renames a base, meaning the BASE_NAME entry for one base number, and can also move a base to a
 * new number. Execute(context, parameters) chooses a path. Number with Name renames through the
 * model. Number with newNumber also moves the base's config entries. With neither, it reads the
 * string under the cursor, asks the user for a name and applies the rename. Each path builds a
 * list of ChangeBase edits from references found through the inherited frame-data search plus
 * config data edits, then hands the list to the refactoring manager in one call. Only the
 * cursor-driven path publishes a BaseRenamedEvent afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Events;
using BelneVel.Editors.Krl.Events;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
  using Resources = BelneVel.Editors.Properties.Resources;
  internal class BaseRenameRefactoring : FrameDataRefactoring, IBaseRenameRefactoring, IRefactoring<IKrlContext>
  {
    /// <summary>
    /// Matches, ignoring case, either Base[n]:text; up to the last semicolon on that line, or a
    /// bare Base[n]; with optional spaces before the semicolon; the digits may be absent, as in
    /// Base[]:x;.
    /// </summary>
    internal static readonly Regex BaseReplacementRegex = new Regex(@"(Base\[\d*\]\:(?>.*;))|Base\[\d*\]\s*;", RegexOptions.Compiled | RegexOptions.IgnoreCase);

    private readonly IRefactoringManager refactoringManager;

    /// <summary>
    /// Static, so every instance shares it: starts true and keeps the Silent choice from the last
    /// confirmed rename dialog, which then preselects the next dialog.
    /// </summary>
    private static bool lastUserDecision = true;

    public BaseRenameRefactoring(IRefactoringManager refactoringManager)
    {
      this.refactoringManager = refactoringManager;
    }

    /// <summary>
    /// True only when the cursor is on a string constant whose enclosing array initialization
    /// assigns BASE_NAME, for example the text in BASE_NAME[3]="Table"; the name comparison ignores
    /// case.
    /// </summary>
    public bool CanExecute(IKrlContext context)
    {
      if (context == null)
        return false;

      var baseNamePreset = context.CurrentElement as IKrlConstantString;
      if (baseNamePreset == null)
        return false;

      var arrayInitialization = baseNamePreset.GetParentNode<IKrlArrayInitialization>();
      return arrayInitialization != null && string.Equals(arrayInitialization.IdentifierReference.Identifier.Name, "BASE_NAME", StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Parameters take precedence: Number together with Name or newNumber only needs a loaded model
    /// and skips the cursor check; any other set, or null, falls back to the cursor test above.
    /// </summary>
    public bool CanExecute(IKrlContext context, IRefactoringParameters parameters)
    {
      if (context == null)
      {
        return false;
      }

      if (parameters != null)
      {
        if (parameters.Contain<int>("Number") && parameters.Contain<string>("Name"))
        {
          return context.CurrentModel != null;
        }

        if (parameters.Contain<int>("Number") && parameters.Contain<int>("newNumber"))
        {
          return context.CurrentModel != null;
        }
      }

      return CanExecute(context);
    }

    public void Execute(IKrlContext context, IRefactoringParameters parameters)
    {
      // A missing Number defaults to -1, so a zero or absent number sends control to the
      // interactive branch below.
      int number = parameters.GetValue("Number", -1);

      if (number > 0)
      {
        string name = parameters.GetValue<string>("Name", null);
        IKrlModel krlModel = context.CurrentModel;
        if (krlModel != null)
        {
          // Silent defaults to true for parameter-driven calls.
          bool silent = parameters.GetValue("Silent", true);
          int newNumber = parameters.GetValue("newNumber", -1);
          // A missing newNumber means a plain rename, which then requires Name; otherwise the base
          // is renumbered and Name may be null.
          if (newNumber == -1)
          {
            if (name == null)
            {
              throw new RefactoringException("Parameter Name is missing for performing the refactoring.");
            }

            TraceLogger.Info("[BaseRenameRefactoring] Execute with parameters: Number: {0}; Name: {1}, Silent: {2}", number, name, silent);
            Execute(krlModel, number, name, silent);
          }
          else
          {
            TraceLogger.Info("[BaseRenameRefactoring] Execute with parameters: Number: {0}; NewNumber: {1} Name: {2}, Silent: {3}", number, newNumber, name, silent);
            Execute(krlModel, number, newNumber, name, silent);
          }
        }
        else
        {
          TraceLogger.Warning("[BaseRenameRefactoring] Invalide Execute without KrlModel");
        }
      }
      else
      {
        TraceLogger.Info("[BaseRenameRefactoring] Execute without given parameters.");
        // Interactive path: acts only when the string under the cursor belongs to BASE_NAME, and
        // does nothing if the user cancels the dialog.
        var currentElement = context.CurrentElement as IKrlConstantString;
        if (currentElement != null)
        {
          var baseNamePreset = currentElement.GetParentNode<IKrlArrayInitialization>();
          if (baseNamePreset != null && string.Equals(baseNamePreset.IdentifierReference.Name, "BASE_NAME", StringComparison.InvariantCultureIgnoreCase))
          {
            RenameInfo name = GetUserRenameInfo(baseNamePreset);
            if (name != null)
            {
              // A missing first index becomes -1.
              number = baseNamePreset.IdentifierReference.GetIndex(0) ?? -1;
              bool silent = name.Silent;
              TraceLogger.Info("[BaseRenameRefactoring] Computed parameters: Number: {0}; Name: {1}, Silent: {2}", number, name.Name, silent);
              Execute(baseNamePreset, name.Name, name.Silent);
            }
          }
        }
      }
    }

    public void Execute(IKrlContext context)
    {
      Execute(context, new RefactoringParameters());
    }

    public void Execute()
    {
      Execute(this.refactoringManager.CurrentContext<IKrlContext>());
    }

    public void Execute(IRefactoringParameters parameters)
    {
      Execute(this.refactoringManager.CurrentContext<IKrlContext>(), parameters);
    }

    protected override string IdentifierName
    {
      get { return "BASE_NO"; }
    }

    protected override Regex ReplacementRegex
    {
      get { return BaseReplacementRegex; }
    }

    /// <summary>
    /// Old name, number and tool type are read before MakeChanges runs, so the published event
    /// carries the values from before the rename.
    /// </summary>
    public void Execute(IKrlArrayInitialization baseNameArray, string name, bool silent)
    {
      string baseName = GetBaseName(baseNameArray);
      int baseNumber = baseNameArray.IdentifierReference.GetIndex(0) ?? -1;
      string toolType = GetToolType(baseNameArray, baseNumber);
      // GetBaseNumber pulls BASE_NO from each frame declaration, and the delegate supplies the
      // number to match it against.
      var changes = this.ComputeChangesForReferences(baseNameArray.Module.Model, name, GetBaseNumber, () => baseNumber).ToList();
      // The BASE_NAME entry itself is edited separately and appended only when that produced a
      // change.
      ChangeBase configDatChange = this.ComputeConfigDatChange(baseNameArray, name);
      if (configDatChange != null)
        changes.Add(configDatChange);
      this.refactoringManager.MakeChanges(changes, silent);
      TraceLogger.Info("[BaseRenameRefactoring] Performed {0} changes", changes.Count);
      var renamedEventArgs = new BaseRenamedEventArgs
      {
        ModelRootPath = baseNameArray.Module.Model.RootPath,
        OldName = baseName,
        NewName = name,
        BaseNumber = baseNumber,
        ToolType = toolType
      };
      EditorEvents.GetEvent<BaseRenamedEvent>().Publish(renamedEventArgs);
    }

    /// <summary>
    /// Rename without renumbering: reference edits plus at most one edit to the BASE_NAME entry in
    /// the config data, located by name and number rather than by a syntax node.
    /// </summary>
    internal IList<ChangeBase> ComputeChanges(IKrlModel krlModel, int baseNumber, string name)
    {
      var changes = this.ComputeChangesForReferences(krlModel, name, GetBaseNumber, () => baseNumber).ToList();
      ChangeBase configDatChange = this.ComputeConfigDatChange(krlModel, "BASE_NAME", baseNumber, name);
      if (configDatChange != null)
        changes.Add(configDatChange);
      return changes;
    }

    /// <summary>
    /// Renumbering. When no config data module exists, only the reference edits are returned.
    /// Otherwise the BASE_NAME, BASE_DATA, BASE_TYPE and MACHINE_FRAME_DAT entries for the old
    /// number are exchanged with the new number through the inherited frame-data helpers.
    /// </summary>
    internal IList<ChangeBase> ComputeChanges(IKrlModel krlModel, int baseNumber, int newBaseNumber, string name)
    {
      var changes = this.ComputeChangesForReferences(krlModel, name, newBaseNumber, GetBaseNumber, () => baseNumber).ToList();
      IKrlModule configDat = GetConfigDat(krlModel);
      if (configDat == null)
        return changes;

      IList<ChangeBase> configDatChanges = ComputeConfigDatChange(configDat, "BASE_NAME", baseNumber, newBaseNumber, name);
      if (configDatChanges != null)
        changes.AddRange(configDatChanges);
      foreach (string variable in new[] { "BASE_DATA", "BASE_TYPE", "MACHINE_FRAME_DAT" })
      {
        configDatChanges = ComputeFrameDataExchange(configDat, variable, baseNumber, newBaseNumber);
        if (configDatChanges != null)
          changes.AddRange(configDatChanges);
      }

      return changes;
    }

    /// <summary>
    /// Text written over each regex match: number 3 and name Floor give Base[3]:Floor; and a null
    /// number gives Base[]:Floor;.
    /// </summary>
    protected override string ComputeReplacementString(string newName, int? number)
    {
      return $"Base[{number}]:{newName};";
    }

    /// <summary>
    /// Returns an empty string when the array's constant is not a string.
    /// </summary>
    private static string GetBaseName(IKrlArrayInitialization baseNameArray)
    {
      var name = baseNameArray.Constant as IKrlConstantString;
      return name == null ? string.Empty : name.Value;
    }

    /// <summary>
    /// Reads the BASE_NO field, matched ignoring case, from a frame variable's aggregate constant;
    /// {BASE_NO 2, ...} gives 2, and any missing piece or non-integer value gives null.
    /// </summary>
    private static int? GetBaseNumber(IVariableDeclaration frameData)
    {
      var constantAggregate = frameData.Constant as IKrlConstantAggregate;
      if (constantAggregate == null)
      {
        return null;
      }

      IKrlAggregate aggregate = constantAggregate.Value;
      if (aggregate == null)
      {
        return null;
      }

      IKrlAggregateComponent component = aggregate.Components.FirstOrDefault(c => string.Equals(c.Name, "BASE_NO", StringComparison.InvariantCultureIgnoreCase));
      if (component == null)
      {
        return null;
      }

      var constantInteger = component.Constant as IKrlConstantInteger;
      return constantInteger == null ? null : constantInteger.Value;
    }

    /// <summary>
    /// Collects the upper-cased, non-empty BASE_NAME values of the module holding the preset,
    /// including the preset's own name, so the dialog can reject duplicates regardless of case.
    /// </summary>
    private static HashSet<string> GetExistingNames(IKrlArrayInitialization toolNamePreset)
    {
      HashSet<string> existingNames = new HashSet<string>();
      foreach (IKrlArrayInitialization arrayInitialization in toolNamePreset.Module.DeclarationList.OfType<IKrlArrayInitialization>()
        .Where(x => string.Equals(x.ArrayName, "BASE_NAME", StringComparison.OrdinalIgnoreCase)))
      {
        string arrayName = GetBaseName(arrayInitialization);
        if (string.IsNullOrEmpty(arrayName))
        {
          continue;
        }

        arrayName = arrayName.ToUpperInvariant();
        if (!existingNames.Contains(arrayName))
        {
          existingNames.Add(arrayName);
        }
      }
      return existingNames;
    }

    /// <summary>
    /// Parameter-driven rename: applies the edits but publishes no BaseRenamedEvent.
    /// </summary>
    private void Execute(IKrlModel krlModel, int baseNumber, string name, bool silent)
    {
      IList<ChangeBase> changes = this.ComputeChanges(krlModel, baseNumber, name);
      this.refactoringManager.MakeChanges(changes, silent);
      TraceLogger.Info("[BaseRenameRefactoring] Performed {0} changes", changes.Count);
    }

    private void Execute(IKrlModel krlModel, int baseNumber, int newBaseNumber, string name, bool silent)
    {
      IList<ChangeBase> changes = this.ComputeChanges(krlModel, baseNumber, newBaseNumber, name);
      this.refactoringManager.MakeChanges(changes, silent);
      TraceLogger.Info("[BaseRenameRefactoring] Performed {0} changes", changes.Count);
    }

    /// <summary>
    /// Finds the BASE_TYPE entry with the same first index in the same declaration list; empty
    /// string when there is none.
    /// </summary>
    private string GetToolType(IKrlArrayInitialization baseArrayInitialization, int baseNumber)
    {
      IKrlArrayInitialization baseType = baseArrayInitialization.GetParentNode<IDeclarationList>().GetArrayInitializations("BASE_TYPE")
        .FirstOrDefault(ai => ai.IdentifierReference.GetIndex(0) == baseNumber);
      if (baseType == null)
        return string.Empty;

      return baseType.Constant.GetValue() as string;
    }

    /// <summary>
    /// Shows the rename dialog preset with the current name and returns the chosen name and Silent
    /// flag, or null when the dialog is not confirmed.
    /// </summary>
    private RenameInfo GetUserRenameInfo(IKrlArrayInitialization baseNamePreset)
    {
      HashSet<string> existingNames = GetExistingNames(baseNamePreset);
      string baseName = baseNamePreset.Constant.GetValue() as string;
      var dialog = new RenameDialog(Resources.RenameBase, baseName)
      {
        Silent = lastUserDecision,
        ShowInTaskbar = false,
        ResizeMode = System.Windows.ResizeMode.NoResize,
        WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
      };

      // Rejected names are the current name in any case, names longer than 24 characters (24
      // itself passes) and names already used by a base, compared upper-cased.
      dialog.AddValidationRule(s => s.Equals(baseName, StringComparison.InvariantCultureIgnoreCase) ? Resources.NameEqualsCurrentName : null);
      dialog.AddValidationRule(s => s.Length > 24 ? Resources.BaseNameToLong : null);
      dialog.AddValidationRule(s => existingNames.Contains(s.ToUpperInvariant()) ? Resources.BaseNameAlreadyExists : null);

      // Only a true result counts as confirmation; false or null means cancel.
      if (this.refactoringManager.ShowDialog(dialog) == true)
      {
        // Saved only on confirmation, so cancelling keeps the previous choice.
        lastUserDecision = dialog.Silent;
        return new RenameInfo { Name = dialog.SelectedName, Silent = dialog.Silent };
      }

      return null;
    }
  }
}
