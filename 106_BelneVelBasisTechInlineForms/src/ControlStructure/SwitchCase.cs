/*
 * Builds either a full SWITCH block or, when ProviderCommand is "CASE", bare CASE lines. Cases
 * maps string keys "1", "2", … to case text, and CaseOrder gives the order the keys are written
 * out. usedKeys tracks which numeric keys currently have field groups. The add and delete soft
 * keys change all three together and insert or remove form groups. On close, Validate flushes
 * input, may offer to declare an unknown condition variable, checks case text against the
 * variable's type and rejects duplicates. RedeclareStructures then inserts a DECL when the dialog
 * asked for one.
 */
namespace BelneVel.BasisTech.InlineForms.ControlStructure
{
    using BelneVel.BasisTech.InlineForms.Helper;
    using BelneVel.Common.ApplicationServices.Messaging;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Krl;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    public class SwitchCase : CtrlStructBase
    {
        /// <summary>
        /// Case text fields are keyed by this identifier plus the case key, such as "…Case3"; their
        /// groups use the identifier plus "Group" plus the key.
        /// </summary>
        public static readonly string CaseParamIdentifier = "BelneVel.Basistech.InlineForms.SwitchCase.Case";
        public static readonly string ConditionParamIdentifier = "BelneVel.Basistech.InlineForms.SwitchCase.Condition";
        private static readonly string AddCaseSKBKey = "BelneVel.Basistech.InlineForms.SwitchCase.AddCase";
        private static readonly string DelCaseSKBKey = "BelneVel.Basistech.InlineForms.SwitchCase.DelCase";
        private static readonly string SoftKeyBarSwitchCase = "BelneVel.Basistech.InlineForms.SwitchCase.SKB";
        /// <summary>
        /// Rebuilt on every BuildInlineForm and kept in step by InsertCase and DeleteCase;
        /// GetNextUnusedKey picks the lowest gap in it.
        /// </summary>
        private List<int> usedKeys;
        /// <summary>
        /// Set by Validate from the declare dialog and read by RedeclareStructures to insert a DECL
        /// of that type.
        /// </summary>
        private bool insertCharVariable;
        private bool insertIntVariable;

        /// <summary>
        /// Keys of Cases in the order GenerateKrl writes them; may differ from numeric key order
        /// after cases are added mid-list.
        /// </summary>
        public List<string> CaseOrder { get; set; }

        public Dictionary<string, string> Cases { get; set; }

        public string Condition { get; set; }

        public void InitializeSoftKeyBar()
        {
            this.Commands.AddCommand(AddCaseSKBKey, "BasisTech#AddCase", AddCaseAction);
            this.Commands.AddCommand(DelCaseSKBKey, "BasisTech#DelCase", DelCaseAction);

            // AddCase takes the second command slot and DelCase the third; the other three slots
            // stay empty.
            this.SoftKeyBars.AddSoftKeyBar(SoftKeyBarSwitchCase, null, AddCaseSKBKey, DelCaseSKBKey, null, null);
        }

        protected override void BuildInlineForm()
        {
            usedKeys = new List<int>();
            // CASE
            if (this.ProviderCommand == "CASE")
            {
                this.InlineFormGenerator.AddLabel("CASE ");
                // CASE mode shows one field keyed "…Case1"; InitializeProperties adds key "1" on
                // both of its paths.
                this.InlineFormGenerator.AddTextField(CaseParamIdentifier + "1", Cases["1"], this.OnCaseChanged);
                usedKeys.Add(1);
            }

            // SWITCH
            else
            {
                this.InlineFormGenerator.AddLabel("SWITCH ");
                this.InlineFormGenerator.AddNameField(ConditionParamIdentifier, Condition, this.OnConditionChanged);

                // For SWITCH, case groups are built only when adding a new block; opening for any
                // other reason shows only the condition.
                if (this.OpenReason.OpenAction == OpenActions.Add)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        // Inserts keys 1, 2, 3 at form indices 2, 3, 4, after the label at 0 and
                        // the condition at 1. Keys 1 to 3 exist in Cases only when
                        // InitializeProperties got no parameters.
                        InsertCase(i + 1, i + 2);
                    }
                }
            }
        }

        protected override bool CanCloseInlineForm()
        {
            if (!Validate())
            {
                return false;
            }

            return true;
        }

        protected override string GenerateKrl()
        {
            StringBuilder sb = new StringBuilder();
            // CASE
            if (this.ProviderCommand == "CASE")
            {
                // CASE mode writes only indented CASE lines, with no SWITCH, DEFAULT or ENDSWITCH
                // around them.
                foreach (string caseOrder in CaseOrder)
                {
                    sb.AppendLine("   CASE " + Cases[caseOrder]);
                }
            }
            else
            {
                // Condition nVal with cases "1" and "2,3" gives SWITCH nVal, CASE 1 and CASE 2,3,
                // each followed by a placeholder line, then DEFAULT with a placeholder and
                // ENDSWITCH.
                sb.AppendLine("SWITCH " + this.Condition);
                foreach (string caseOrder in CaseOrder)
                {
                    sb.AppendLine("   CASE " + Cases[caseOrder]);
                    sb.AppendLine("      ;insert your code here");
                }
                sb.AppendLine("   DEFAULT");
                sb.AppendLine("      ;insert your code here");

                sb.AppendLine("ENDSWITCH");
            }

            return sb.ToString();
        }

        protected override InlineFormParameters GetParameters()
        {
            return new InlineFormParameters();
        }

        protected override void InitializeProperties(InlineFormParameters parameters)
        {
            this.Condition = ParameterHelper.GetInitialValue(ConditionParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, string.Empty);
            Cases = new Dictionary<string, string>();
            CaseOrder = new List<string>();

            // With no parameters, three cases are seeded from keys "…Case1" to "…Case3". Otherwise
            // a single case "1" is read from the bare identifier with no numeric suffix.
            if (parameters == null || parameters.Count == 0)
            {
                Cases.Add("1", ParameterHelper.GetInitialValue(CaseParamIdentifier + "1", parameters, this.ModuleParameters, this.GlobalCache, string.Empty));
                Cases.Add("2", ParameterHelper.GetInitialValue(CaseParamIdentifier + "2", parameters, this.ModuleParameters, this.GlobalCache, string.Empty));
                Cases.Add("3", ParameterHelper.GetInitialValue(CaseParamIdentifier + "3", parameters, this.ModuleParameters, this.GlobalCache, string.Empty));
                CaseOrder.Add("1");
                CaseOrder.Add("2");
                CaseOrder.Add("3");
            }
            else
            {
                CaseOrder.Add("1");
                Cases.Add("1", ParameterHelper.GetInitialValue(CaseParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, string.Empty));
            }
        }

        protected override void OnFirstUsing()
        {
            this.InitializeSoftKeyBar();
        }

        protected override void RedeclareStructures()
        {
            if (this.insertCharVariable)
            {
                this.InsertRuntimeVariable("CHAR");
            }

            if (this.insertIntVariable)
            {
                this.InsertRuntimeVariable("INT");
            }
        }

        protected override void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
        }

        protected override void ShowSoftkeyBar()
        {
            // The add/delete case soft keys are offered only for a new SWITCH; every other case
            // shows the Default bar.
            if (this.OpenReason.OpenAction == OpenActions.Add && this.ProviderCommand != "CASE")
            {
                this.SoftKeyBars[SoftKeyBarSwitchCase].Show();
            }
            else
            {
                this.SoftKeyBars["Default"].Show();
            }
        }

        private void AddCaseAction(object[] obj)
        {
            int focusIndex = this.InlineFormGenerator.GetFocusedFieldOrGroupIndex();
            int index;

            // With focus on the condition field (index 1), the new group goes at index 2, directly
            // after it; otherwise it takes the focused index, ahead of the focused group.
            if (focusIndex == 1)
            {
                index = focusIndex + 1;
            }
            else
            {
                index = focusIndex;
            }

            int newKey = GetNextUnusedKey();
            string stringNewKey = newKey.ToString();

            // A key handed out by GetNextUnusedKey may still be in Cases, so its text is reset to
            // empty rather than added twice.
            if (Cases.ContainsKey(stringNewKey))
            {
                Cases[stringNewKey] = string.Empty;
            }
            else
            {
                Cases.Add(stringNewKey, string.Empty);
            }

            // Case groups start at form index 2, so focus index 4 places the new key at CaseOrder
            // position 2; indices below 2 clamp to 0.
            int newEntryIndex = focusIndex - 2 < 0 ? 0 : focusIndex - 2;
            this.CaseOrder.Insert(newEntryIndex, stringNewKey);

            // Refresh is suspended so the group insert redraws the form once.
            this.InlineFormGenerator.SuspendRefreshInlineForm();
            InsertCase(newKey, index);
            this.InlineFormGenerator.ResumeRefreshInlineForm();

            this.InlineFormGenerator.SetFocus($"{CaseParamIdentifier}{newKey}");
        }

        private void DelCaseAction(object[] obj)
        {
            int focusIndex = this.InlineFormGenerator.GetFocusedFieldOrGroupIndex();
            // The child one index before the focused one is the one checked and removed by
            // DeleteCase.
            ChildBase field = this.InlineFormGenerator.GetChildByIndex(focusIndex - 1);
            // At least one case must stay; with one or fewer entries the delete is refused with a
            // message.
            if (this.Cases.Count <= 1)
            {
                this.Messages.ShowMessage("BasisTech#ErrorCannotDeleteLastCase");
                return;
            }

            this.InlineFormGenerator.SuspendRefreshInlineForm();
            DeleteCase(focusIndex, field);
            this.InlineFormGenerator.ResumeRefreshInlineForm();
            // Focus steps two indices back but never before index 2, the first case group, then
            // lands on child 1 of that group, its text field after the label.
            var focusIndexNew = focusIndex - 2;

            if (focusIndexNew < 2)
            {
                focusIndexNew = 2;
            }

            var iff = this.InlineFormGenerator.GetChildByIndex(focusIndexNew) as InlineFormGroup;
            if (iff != null)
            {
                var child = iff.GetChildByIndex(1);
                this.InlineFormGenerator.SetFocus(child.Key);
            }
        }

        private void DeleteCase(int focusIndex, ChildBase field)
        {
            string keyValue = CaseParamIdentifier + "Group";
            // Only case groups are removed; the key is the suffix after "Group", so "…Group4"
            // gives "4".
            if (field.Key.StartsWith(keyValue))
            {
                string key = field.Key.Replace(keyValue, string.Empty);
                int keyInt;
                // A non-numeric suffix still removes the form field but leaves Cases, CaseOrder
                // and usedKeys unchanged.
                if (int.TryParse(key, out keyInt))
                {
                    this.Cases.Remove(key);
                    this.CaseOrder.Remove(key);
                    this.usedKeys.Remove(keyInt);
                }

                this.InlineFormGenerator.RemoveIlfField(focusIndex - 1);
            }
        }

        private int GetNextUnusedKey()
        {
            // Returns the lowest missing key: {1,2,4} gives 3, while {1,2,3} has no gap and gives
            // 4.
            for (int i = 1; i <= this.usedKeys.Max(); i++)
            {
                if (!this.usedKeys.Contains(i))
                {
                    return i;
                }
            }

            return this.usedKeys.Max() + 1;
        }

        private void InsertCase(int nextKey, int fieldIndex)
        {
            // Each group holds a " | CASE " label and a text field whose initial value is read
            // from Cases, so the key must already exist there.
            var ilfGroup = this.InlineFormGenerator.InsertGroup($"{CaseParamIdentifier}Group{nextKey}", fieldIndex);
            ilfGroup.AddLabel(" | CASE ");
            ilfGroup.AddTextField($"{CaseParamIdentifier}{nextKey}", Cases[nextKey.ToString()], this.OnCaseChanged);
            this.usedKeys.Add(nextKey);
        }

        private void InsertRuntimeVariable(string varType)
        {
            int lineNo = 0;
            for (int line = this.Editor.LineCursorIsOn; line >= 0; line--)
            {
                if (Regex.IsMatch(this.Module.GetLine(line), "^(DEF|DEFFCT|DEFDAT)\\b", RegexOptions.IgnoreCase))
                {
                    lineNo = line;
                    break;
                }
            }

            this.Module.InsertLines(lineNo, $"DECL {varType} {this.Condition}");
        }

        private void OnCaseChanged(ChildBase caseField, string oldValue, string newValue)
        {
            // "…Case2" gives "2"; the condition field and any non-numeric key are ignored.
            string key = caseField.Key.Replace(CaseParamIdentifier, string.Empty);
            int keyInt;
            if (int.TryParse(key, out keyInt))
            {
                this.Cases[key] = newValue;
            }
        }

        private void OnConditionChanged(ChildBase field, string oldValue, string newValue)
        {
            this.Condition = newValue;
        }

        private bool Validate()
        {
            // Pending edits are flushed first, and both declare flags are reset so an answer from
            // an earlier attempt does not carry over.
            InlineFormGenerator.UpdatePendingInputs();

            this.insertCharVariable = false;
            this.insertIntVariable = false;

            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages))
            {
                return false;
            }

            string type;

            // CASE
            if (this.ProviderCommand == "CASE")
            {
                // CASE mode allows only word characters, space, comma, '#' and double quote, and
                // does no type check. Characters are checked before emptiness.
                Regex invalidCharRegEx = new Regex(@"[^\w ,#""]", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (KeyValuePair<string, string> item in this.Cases)
                {
                    if (invalidCharRegEx.IsMatch(item.Value))
                    {
                        this.Messages.ShowMessage("CaseContainsInvalidCharacters", item.Value);
                        return false;
                    }
                    if (item.Value == string.Empty)
                    {
                        this.Messages.ShowMessage("FieldMustNotBeEmpty");
                        return false;
                    }
                }
                return true;
            }
            // SWITCH
            else
            {
                if (this.Condition == string.Empty)
                {
                    this.Messages.ShowMessage(@"FieldMustNotBeEmpty");
                    return false;
                }
                else if (!VariablesHelper.CheckVarExists(base.Variables, this.Editor, this.Module, this.Condition, out type))
                {
                    this.Messages.ShowMessage("VariableDoesNotExist");
                    var answerFromAskForDecl = this.DialogAskForDeclVariable(this.Condition);
                    switch (answerFromAskForDecl)
                    {
                        case "CHAR":
                            this.insertCharVariable = true;
                            type = answerFromAskForDecl;
                            break;
                        case "INT":
                            this.insertIntVariable = true;
                            type = answerFromAskForDecl;
                            break;
                        case "No":
                            return true;
                        case "Cancel":
                            return false;
                        default:
                            throw new NotSupportedException();
                    }
                }

                // Moved or copied blocks skip the type and duplicate checks.
                if ((this.OpenReason.OpenAction == OpenActions.Move) ||
                    (this.OpenReason.OpenAction == OpenActions.Copy))
                {
                    return true;
                }

                // Only INT, CHAR and ENUM variables can drive the switch; any other type is
                // rejected with a message naming the type.
                switch (type)
                {
                    case "INT":
                        if (!CheckIntCases())
                        {
                            return false;
                        }
                        break;
                    case "CHAR":
                        if (!CheckCharCases())
                        {
                            return false;
                        }
                        break;
                    case "ENUM":
                        if (!CheckEnumCases())
                        {
                            return false;
                        }
                        break;
                    default:
                        this.Messages.ShowMessage("VariableTypeNotAllowedForSwitch", type, this.Condition);
                        return false;
                }

                // Check cases for duplicates
                var duplicatedCases = (from i in this.Cases.Values
                                       group i by i into g
                                       where g.Count() > 1
                                       select g.Key).ToList();
                // Duplicates compare exact strings, so "1" and "01" are not treated as equal.
                // Values "1", "2", "1" report "1".
                if (duplicatedCases.Count > 0)
                {
                    this.Messages.ShowMessage("DuplicatedCasesFound", duplicatedCases.Aggregate((a, b) => a + "," + b));
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Offers INT, CHAR, No or Cancel, logs the choice with the variable name and returns the
        /// button text. Any other result throws NotSupportedException.
        /// </summary>
        internal string DialogAskForDeclVariable(string varName)
        {
            var result = this.Messages.ShowMessageBox(
                MessageBoxSymbols.Question,
                "BasisTech#BasisTech",
                new string[] { "INT", "CHAR", "No", "Cancel" },
                "BasisTech#DialogAskForDeclVariable",
                new object[] { varName });

            switch (result)
            {
                case "CHAR":
                    this.Messages.LogUserAction("ControlStructure#DialogAskForDeclVariable", LogSeverity.Information, varName, " --> CHAR");
                    break;
                case "INT":
                    this.Messages.LogUserAction("ControlStructure#DialogAskForDeclVariable", LogSeverity.Information, varName, " --> INT");
                    break;
                case "No":
                    this.Messages.LogUserAction("ControlStructure#DialogAskForDeclVariable", LogSeverity.Information, varName, " --> No");
                    break;
                case "Cancel":
                    this.Messages.LogUserAction("ControlStructure#DialogAskForDeclVariable", LogSeverity.Information, varName, " --> Cancel");
                    break;
                default:
                    throw new NotSupportedException();
            }

            return result;
        }

        private bool CheckEnumCases()
        {
            foreach (KeyValuePair<string, string> kvp in this.Cases)
            {
                // Elements are split on commas and trimmed. Each must start with '#' or parse as a
                // whole number, so "#RED, 2" passes while "RED" fails.
                string[] enums = kvp.Value.Split(',').Select(e => e.Trim()).ToArray();
                foreach (var oneEnum in enums)
                {
                    int i;
                    // Each trimmed enum element must start with '#';
                    // whole numbers are also allowed.
                    if (!oneEnum.StartsWith("#") && !int.TryParse(oneEnum, out i))
                    {
                        this.Messages.ShowMessage("CaseInvalidForVariableTypeEnum", oneEnum, this.Condition);
                        return false;
                    }
                }
            }

            return true;
        }

        private bool CheckCharCases()
        {
            foreach (KeyValuePair<string, string> kvp in this.Cases)
            {

                string[] charCases = kvp.Value.Split(',');
                foreach (var oneCaseToCheck in charCases)
                {
                    string oneCase = oneCaseToCheck.Trim();
                    // Each trimmed element must be wrapped in double quotes and hold exactly one
                    // character inside them: "A" passes, "AB" fails.
                    if (!oneCase.StartsWith("\"") || !oneCase.EndsWith("\""))
                    {
                        this.Messages.ShowMessage("CaseInvalidForVariableTypeChar", oneCase, this.Condition);
                        return false;
                    }

                    char i;
                    if (!char.TryParse(oneCase.Trim('"'), out i))
                    {
                        this.Messages.ShowMessage("CaseInvalidForVariableTypeChar", oneCase, this.Condition);
                        return false;
                    }
                }
            }

            return true;
        }

        private bool CheckIntCases()
        {
            foreach (KeyValuePair<string, string> kvp in this.Cases)
            {

                string[] intCases = kvp.Value.Split(',');
                foreach (var oneCaseToCheck in intCases)
                {
                    string oneCase = oneCaseToCheck.Trim();
                    int i;
                    // Each trimmed element must parse as an int, so "1, -2" passes, while "1.5"
                    // fails, and so does the empty element in "1,,2".
                    if (!int.TryParse(oneCase, out i))
                    {
                        this.Messages.ShowMessage("CaseInvalidForVariableTypeInt", oneCase, this.Condition);
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
