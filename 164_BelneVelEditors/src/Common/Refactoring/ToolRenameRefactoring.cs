/*
 * Renames a tool, and can also renumber it, by producing text changes across a KRL model. Callers
 * that pass parameters (Number with Name, or Number with newNumber) work on the current model.
 * Without parameters, the refactoring starts from a string constant inside a TOOL_NAME array
 * initialization under the cursor and asks the user for a new name in a dialog. Reference edits
 * come from the inherited FrameDataRefactoring helpers. These find frame data by the TOOL_NO
 * component and rewrite text matched by ToolReplacementRegex, and config data edits are added to
 * them. All changes go to the refactoring manager in one batch. Only the cursor-driven path
 * publishes a ToolRenamedEvent. The dialog's silent choice is kept in a static field shared by all
 * instances.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using BelneVel.CoreUtil;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Events;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.Events;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using IRefactoring = BelneVel.Editors.Krl.Refactoring.IRefactoring<BelneVel.Editors.Common.Refactoring.IKrlContext>;
using RefactoringParameters = BelneVel.Editors.Krl.Refactoring.RefactoringParameters;

namespace BelneVel.Editors.Common.Refactoring
{
    public partial interface IToolRenameRefactoring : IRefactoring
    {
    }

    /// <summary>
    /// The base class supplies the reference search and the config data edits. This class fixes the
    /// identifier, the regex and the replacement text for tools.
    /// </summary>
    internal class ToolRenameRefactoring : FrameDataRefactoring, IToolRenameRefactoring
    {
        #region Constructors

        private readonly IRefactoringManager refactoringManager;

        public ToolRenameRefactoring(IRefactoringManager refactoringManager)
        {
            this.refactoringManager = refactoringManager;
        }

        #endregion

        #region Properties

        protected override string IdentifierName
        {
            get
            {
                return "TOOL_NO";
            }
        }

        protected override Regex ReplacementRegex
        {
            get
            {
                // Selects the "Tool[n]: ... Base[" fragment of a reference that
                // ComputeReplacementString rewrites.
                return ToolReplacementRegex;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Available only when the cursor is on a string constant inside an array initialization
        /// named TOOL_NAME, compared case-insensitively.
        /// </summary>
        public bool CanExecute(IKrlContext context)
        {
            if (context == null)
            {
                return false;
            }

            var constantString = context.CurrentElement as IKrlConstantString;

            if (constantString == null)
            {
                return false;
            }

            var namePreset = constantString.GetParentNode<IKrlArrayInitialization>();

            return namePreset != null && string.Equals(namePreset.IdentifierReference.Name, "TOOL_NAME", System.StringComparison.InvariantCultureIgnoreCase);
        }

        public bool CanExecute(IKrlContext context, Editors.Krl.Refactoring.IRefactoringParameters parameters)
        {
            if (context == null)
            {
                return false;
            }

            if (parameters != null)
            {
                // Parameter mode requires Number together with either a string Name or an int
                // newNumber. It then needs only a loaded model, and the cursor position is
                // irrelevant.
                if (parameters.Contain<int>("Number") &&
                    parameters.Contain<string>("Name"))
                {
                    return context.CurrentModel != null;
                }

                if (parameters.Contain<int>("Number") &&
                    parameters.Contain<int>("newNumber"))
                {
                    return context.CurrentModel != null;
                }
            }

            // Any other parameter set falls back to the cursor-based check.
            return CanExecute(context);
        }

        public void Execute(IKrlContext context, Editors.Krl.Refactoring.IRefactoringParameters parameters)
        {
            // A missing Number reads as -1. Only a positive number selects parameter mode, so 0
            // also falls through to the interactive path.
            var originalNumber = parameters.GetValue<int>("Number", -1);

            if (originalNumber > 0)
            {
                var krlModel = context.CurrentModel;
                if (krlModel != null)
                {
                    // Silent defaults to true when it is not given.
                    var silent = parameters.GetValue("Silent", true);
                    var newOriginalNumber = parameters.GetValue<int>("newNumber", -1);
                    var name = parameters.GetValue<string>("Name");

                    // Without newNumber the call is a pure rename, and Name is mandatory. With
                    // newNumber, Name may be null and is passed on as it is.
                    if (newOriginalNumber == -1)
                    {
                        if (name == null)
                        {
                            throw new RefactoringException("Parameter Name is missing.");
                        }

                        TraceLogger.Info("[ToolRenameRefactoring] Execute with parameters: Number: {0}; Name: {1}, Silent: {2}", originalNumber, name, silent);
                        Execute(krlModel, originalNumber, name, silent);
                    }
                    else
                    {
                        TraceLogger.Info("[ToolRenameRefactoring] Execute with parameters: Number: {0}; NewNumber: {1} Name: {2}, Silent: {3}", originalNumber, newOriginalNumber, name, silent);
                        Execute(krlModel, originalNumber, newOriginalNumber, name, silent);
                    }
                }
                else
                {
                    // Without a model, the call is logged and ends without any change.
                    TraceLogger.Warning("[ToolRenameRefactoring] Invalide Execute without KrlModel");
                }

                return;
            }

            TraceLogger.Info("[ToolRenameRefactoring] Execute without given parameters.");

            // Execute without given parameters
            var node = context.CurrentElement as IKrlConstantString;
            if (node != null)
            {
                var toolNamePreset = node.GetParentNode<IKrlArrayInitialization>();

                if (toolNamePreset != null && string.Equals("TOOL_NAME", toolNamePreset.IdentifierReference.Name, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    var renameInfo = GetUserRenameInfo(toolNamePreset);

                    if (renameInfo != null)
                    {
                        // The tool number is the first index of the TOOL_NAME element under the
                        // cursor; an element without an index gives -1.
                        originalNumber = toolNamePreset.IdentifierReference.GetIndex(0) ?? -1;
                        var silent = renameInfo.Silent;

                        TraceLogger.Info("[ToolRenameRefactoring] Computed parameters: Number: {0}; Name: {1}, Silent: {2}", originalNumber, renameInfo.Name, silent);

                        Execute(toolNamePreset, originalNumber, renameInfo.Name, silent);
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
            Execute(refactoringManager.CurrentContext<IKrlContext>());
        }

        public void Execute(Editors.Krl.Refactoring.IRefactoringParameters parameters)
        {
            Execute(refactoringManager.CurrentContext<IKrlContext>(), parameters);
        }

        /// <summary>
        /// Returns null when the dialog is cancelled. On confirmation, the dialog's Silent choice
        /// is remembered and preselected the next time.
        /// </summary>
        public RenameInfo GetUserRenameInfo(IKrlArrayInitialization toolNamePreset)
        {
            var existingNames = GetExistingNames(toolNamePreset);
            var toolName = toolNamePreset.Constant.GetValue() as string;
            var renameDialog = new RenameDialog(Editors.Properties.Resources.RenameTool, toolName)
            {
                Silent = lastUserDecision,
                ShowInTaskbar = false,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            // Each rule returns a message to reject the input or null to accept it. These rules
            // reject the current name (ignoring case), names longer than 24 characters, and names
            // already in use. Existing names are stored upper-cased, so the last check is
            // case-insensitive.
            renameDialog.AddValidationRule(s => s.Equals(toolName, System.StringComparison.InvariantCultureIgnoreCase) ? Editors.Properties.Resources.NameEqualsCurrentName : null);
            renameDialog.AddValidationRule(s => s.Length > 24 ? Editors.Properties.Resources.ToolNameToLong : null);
            renameDialog.AddValidationRule(s => existingNames.Contains(s.ToUpperInvariant()) ? Editors.Properties.Resources.ToolNameAlreadyExists : null);

            // A null dialog result counts as cancelled.
            if (refactoringManager.ShowDialog(renameDialog).GetValueOrDefault())
            {
                lastUserDecision = renameDialog.Silent;
                return new RenameInfo { Name = renameDialog.SelectedName, Silent = renameDialog.Silent };
            }

            return null;
        }

        public void Execute(IKrlArrayInitialization toolArrayPreset, int toolNumber, string name, bool silent)
        {
            // The old name and type are read before the changes are applied, because the event
            // reports them.
            var oldName = GetToolName(toolArrayPreset);
            var toolType = GetToolType(toolArrayPreset, toolNumber);
            // References are matched by comparing each frame data's TOOL_NO, read by
            // GetToolNumber, with the given tool number.
            var changes = ComputeChangesForReferences(toolArrayPreset.Module.Model, name, GetToolNumber, () => toolNumber).ToList();

            var configChange = ComputeConfigDatChange(toolArrayPreset, name);

            if (configChange != null)
            {
                changes.Add(configChange);
            }

            // Changes are applied before the event is published, so listeners see the renamed
            // state.
            refactoringManager.MakeChanges(changes, silent);
            TraceLogger.Info("[ToolRenameRefactoring] Performed {0} changes", changes.Count);

            var toolRenamedEventArgs = new ToolRenamedEventArgs
            {
                ModelRootPath = toolArrayPreset.Module.Model.RootPath,
                OldName = oldName,
                NewName = name,
                ToolNumber = toolNumber,
                ToolType = toolType
            };
            EditorEvents.GetEvent<ToolRenamedEvent>().Publish(toolRenamedEventArgs);
        }

        /// <summary>
        /// A rename without renumbering updates the references and the TOOL_NAME entry for the
        /// number in the config data.
        /// </summary>
        internal IList<ChangeBase> ComputeChanges(IKrlModel krlModel, int toolNumber, string name)
        {
            var changes = ComputeChangesForReferences(krlModel, name, GetToolNumber, () => toolNumber).ToList();

            var configChange = ComputeConfigDatChange(krlModel, "TOOL_NAME", toolNumber, name);

            if (configChange != null)
            {
                changes.Add(configChange);
            }

            return changes;
        }

        /// <summary>
        /// Renumbering retargets the references to newToolNumber. In the config data it moves
        /// TOOL_NAME and passes both numbers to ComputeFrameDataExchange for each per-tool array.
        /// It does the same for $LDC_CONFIG in the custom data. When no config data is found, only
        /// the reference changes are returned.
        /// </summary>
        internal IList<ChangeBase> ComputeChanges(IKrlModel krlModel, string name, int toolNumber, int newToolNumber)
        {
            var changes = ComputeChangesForReferences(krlModel, name, newToolNumber, GetToolNumber, () => toolNumber).ToList();

            var configDat = GetConfigDat(krlModel);

            if (configDat == null)
            {
                return changes;
            }

            var configChange = ComputeConfigDatChange(configDat, "TOOL_NAME", toolNumber, newToolNumber, name);

            if (configChange != null)
            {
                changes.AddRange(configChange);
            }

            foreach (var identifierReference in new[] { "TOOL_DATA", "LOAD_DATA", "TOOL_TYPE", "MACHINE_TOOL_DAT" })
            {
                configChange = ComputeFrameDataExchange(configDat, identifierReference, toolNumber, newToolNumber);

                if (configChange != null)
                {
                    changes.AddRange(configChange);
                }
            }

            var custDat = GetCustomDat(krlModel);

            if (custDat != null)
            {
                configChange = ComputeFrameDataExchange(custDat, "$LDC_CONFIG", toolNumber, newToolNumber);

                if (configChange != null)
                {
                    changes.AddRange(configChange);
                }
            }
            return changes;
        }

        /// <summary>
        /// Same operation with the tool numbers first; it only reorders the arguments.
        /// </summary>
        internal IList<ChangeBase> ComputeChanges(IKrlModel krlModel, int toolNumber, int newToolNumber, string name)
        {
            return ComputeChanges(krlModel, name, toolNumber, newToolNumber);
        }

        /// <summary>
        /// For example, number 3 and name "Gripper" give "Tool[3]:Gripper Base[". A null number
        /// formats as empty, giving "Tool[]:Gripper Base[".
        /// </summary>
        protected override string ComputeReplacementString(string newName, int? number)
        {
            return string.Format("Tool[{0}]:{1} Base[", number, newName);
        }

        /// <summary>
        /// Names are collected from the Tool_Name initializations of the preset's module,
        /// upper-cased for case-insensitive lookup; empty names are skipped.
        /// </summary>
        private static HashSet<string> GetExistingNames(IKrlArrayInitialization toolNamePreset)
        {
            var collection = new HashSet<string>();
            foreach (var item in toolNamePreset.Module.DeclarationList.GetArrayInitializations("Tool_Name"))
            {
                var toolName = GetToolName(item);

                if (string.IsNullOrEmpty(toolName))
                {
                    continue;
                }

                toolName = toolName.ToUpperInvariant();
                if (!collection.Contains(toolName))
                {
                    collection.Add(toolName);
                }
            }

            return collection;
        }

        /// <summary>
        /// A constant that is not a string yields an empty name, which then appears as the event's
        /// OldName.
        /// </summary>
        private static string GetToolName(IKrlArrayInitialization toolArrayPreset)
        {
            var constantString = toolArrayPreset.Constant as IKrlConstantString;

            if (constantString == null)
            {
                return string.Empty;
            }

            return constantString.Value;
        }

        /// <summary>
        /// Reads the TOOL_NO component, matched case-insensitively, from an aggregate constant such
        /// as {TOOL_NO 2, BASE_NO 1}, which gives 2. It returns null as soon as the constant,
        /// aggregate, component or integer value is absent.
        /// </summary>
        private static int? GetToolNumber(IVariableDeclaration frameData)
        {
            var constantAggregate = frameData.Constant as IKrlConstantAggregate;

            if (constantAggregate == null)
            {
                return null;
            }

            var aggregate = constantAggregate.Value;

            if (aggregate == null)
            {
                return null;
            }

            var component = aggregate.Components.FirstOrDefault(c => string.Equals(c.Name, "TOOL_NO", System.StringComparison.InvariantCultureIgnoreCase));

            if (component == null)
            {
                return null;
            }

            var constantInteger = component.Constant as IKrlConstantInteger;
            if (constantInteger == null)
            {
                return null;
            }

            return constantInteger.Value;
        }

        /// <summary>
        /// This parameter-driven rename applies its changes but publishes no ToolRenamedEvent,
        /// unlike the preset-based overload.
        /// </summary>
        private void Execute(IKrlModel krlModel, int toolNumber, string name, bool silent)
        {
            var changes = ComputeChanges(krlModel, toolNumber, name);
            refactoringManager.MakeChanges(changes, silent);
            TraceLogger.Info("[ToolRenameRefactoring] Performed {0} changes", changes.Count);
        }

        private void Execute(IKrlModel krlModel, int toolNumber, int newToolNumber, string name, bool silent)
        {
            var changes = ComputeChanges(krlModel, toolNumber, newToolNumber, name);
            // The renumbering batch is made with returnOverwriteResult set, unlike the plain
            // rename.
            refactoringManager.MakeChanges(changes, silent, returnOverwriteResult:true);
            TraceLogger.Info("[ToolRenameRefactoring] Performed {0} changes", changes.Count);
        }

        private string GetToolType(IKrlArrayInitialization toolArrayInitialization, int toolNumber)
        {
            // Looks up the TOOL_TYPE element in the same declaration list whose first index equals
            // the tool number. A missing element gives an empty string, and a non-string value
            // gives null.
            var typeArray = toolArrayInitialization.GetParentNode<IDeclarationList>().GetArrayInitializations("TOOL_TYPE").FirstOrDefault(ai => ai.IdentifierReference.GetIndex(0) == toolNumber);
            if (typeArray == null)
            {
                return string.Empty;
            }

            return typeArray.Constant.GetValue() as string;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Matches "tool[" with optional digits and "]", then a colon or whitespace, then
        /// everything up to the last "Base[" on the line, ignoring case. For example, in
        /// "Tool[3]:Gripper Base[1]" it matches "Tool[3]:Gripper Base[".
        /// </summary>
        internal static readonly Regex ToolReplacementRegex = new Regex("tool\\[\\d*\\](\\:|\\s+)(?>.*Base\\[)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Static, so the remembered silent choice is shared across instances; it starts as silent.
        /// </summary>
        private static bool lastUserDecision = true;

        #endregion
    }
}
