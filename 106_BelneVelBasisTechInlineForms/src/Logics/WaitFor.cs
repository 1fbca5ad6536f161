/*
 * Provides an inline form for editing a WAIT FOR condition made of bracketed terms, where each
 * term holds operands that test either a system variable by index or a user-list condition.
 * Parameters stored with the program line are read into a WaitForParameters model, and
 * BuildInlineForm lays out the fields from that model. Field-change handlers and soft-key actions
 * keep the model and the field list in step through shared numeric keys. On accept, edited long
 * texts are written back to user text, and the model becomes a fold holding the serialized
 * parameters and the generated WAIT FOR statement. OnFirstUsing must run first, because it
 * registers the commands, the soft-key bars and the user list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Xml;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.KRCModel.Language;
using BelneVel.Krl;

namespace BelneVel.BasisTech.InlineForms.Logics
{
    /// <summary>
    /// The form keeps two views of one condition: the WaitForParameters model and the generated
    /// fields. Every field name is a parameter-identifier prefix followed by a term or operand key.
    /// Handlers recover the key by stripping the prefix and then search the model for it. Term and
    /// operand keys come from one pool, usedKeys, which lets a single key search cover both terms
    /// and operands.
    /// </summary>
    public class WaitFor : InlineFormProviderBase
    {
        /// <summary>
        /// Command keys for the soft keys. Each is registered in OnFirstUsing with a display text
        /// and a handler, and the soft-key bars refer to commands by these keys.
        /// </summary>
        private const string AddAndOpSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.AddAndOp";
        private const string AddAndTermSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.AddAndTerm";
        private const string AddOrOpSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.AddOrOp";
        private const string AddOrTermSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.AddOrTerm";
        private const string AddXOrOpSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.AddXOrOp";
        private const string AddXOrTermSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.AddXOrTerm";
        /// <summary>
        /// Access right that decides whether the long-text name fields and soft key 4 of the
        /// long-text bar are enabled.
        /// </summary>
        private const string CanChangeIoNameString = "HMIFeatures.ChangeIoName";
        private const string ContFieldString = "cont";
        private const string DeleteOperandSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.DeleteOperand";
        private const string DeleteTermSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.DeleteTerm";
        private const string IoFieldString = "io";
        private const string IoNameFieldString = "ioName";
        private const string LongTextSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.LongText";
        private const string OpenSystemListSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.OpenSystemList";
        private const string OpenUserListSKBKey = "BelneVel.Basistech.InlineForms.Logics.WaitFor.OpenUserList";
        /// <summary>
        /// Names of the soft-key bars created in OnFirstUsing. OnFocusChanged shows one of them
        /// depending on which field gains focus.
        /// </summary>
        private const string SoftKeyBarAddOp = "BelneVel.BasisTech.InlineForms.Logics.WaitFor.SKBAddOp";
        private const string SoftKeyBarAddTerm = "BelneVel.BasisTech.InlineForms.Logics.WaitFor.SKBAddTerm";
        private const string SoftKeyBarDelOp = "BelneVel.BasisTech.InlineForms.Logics.WaitFor.SKBDelOp";
        private const string SoftKeyBarLongText = "BelneVel.BasisTech.InlineForms.Logics.WaitFor.SKBLongText";
        private const string SoftKeyBarUserList = "BelneVel.BasisTech.InlineForms.Logics.WaitFor.SKBUserList";
        /// <summary>
        /// XML file read once by ReadUserListConfig. When it is absent no user-list entries exist,
        /// and OpenUserListAction refuses to switch an operand to user-list mode.
        /// </summary>
        private const string UserListConfigFilePath = "C:\\KRC\\USER\\WaitForUserList.xml";
        /// <summary>
        /// These identifiers double as field-name prefixes. Operand-level parameters take the form
        /// prefix + operand key + ".Term" + term key, as built in SerializeToInlineFormParameters.
        /// </summary>
        private const string WaitForConditionParamIdentifier = "Landalia.WaitForCondition";
        private const string WaitForContParamIdentifier = "Landalia.WaitForCont";
        private const string WaitForIndexNameParamIdentifier = "Landalia.WaitForIndexName";
        private const string WaitForIndexParamIdentifier = "Landalia.WaitForIndex";
        private const string WaitForLeftRoundBracketParamIdentifier = "Landalia.LeftBracket";
        private const string WaitForNotParamIdentifier = "Landalia.WaitForNot";
        private const string WaitForOpGroupParamIdentifier = "Landalia.WaitForOpGroup";
        private const string WaitForOpNumbersParamIdentifier = "Landalia.WaitForOpNumbers";
        private const string WaitForParametersIdentifier = "Landalia.WaitForParams";
        private const string WaitForRightRoundBracketParamIdentifier = "Landalia.RightBracket";
        private const string WaitForSysVarParamIdentifier = "Landalia.WaitForSysVar";
        private const string WaitForTermNumbersParamIdentifier = "Landalia.WaitForTermNumbers";
        private const string WaitLogicOpParamIdentifier = "Landalia.WaitLogicOp";
        private const string WaitLogicTermParamIdentifier = "Landalia.WaitLogicTerm";
        private const string WaitNotTermParamIdentifier = "Landalia.Term.WaitNot";
        /// <summary>
        /// Maps the shown value to the emitted text, and "NOCONT" maps to an empty string.
        /// OnContChanged only compares the chosen value against "CONT".
        /// </summary>
        private Dictionary<string, string> contDictionary = new Dictionary<string, string> { { "NOCONT", string.Empty }, { "CONT", "CONT" } };
        /// <summary>
        /// Limit on operand groups that AddOperand and AddTerm check. ReadUserListConfig replaces
        /// it when the user list file gives an integer OperandLevels.
        /// </summary>
        private int maxOperands = 12;
        /// <summary>
        /// Upper bound of the index field for IN and OUT. It is replaced with $NUM_OUT each time
        /// the form is displayed, before the fields are built.
        /// </summary>
        private int numInOut = 4096;
        /// <summary>
        /// The keys are the values shown and stored in the logic list fields. OnOperandChanged
        /// parses them case-insensitively into OperandType.
        /// </summary>
        private Dictionary<string, string> operandDictionary = new Dictionary<string, string> { { "AND", "AND" }, { "OR", "OR" }, { "EXOR", "EXOR" } };
        private Dictionary<string, string> opNotDictionary = new Dictionary<string, string> { { "NONOT", string.Empty }, { "NOT", "NOT" } };
        /// <summary>
        /// Number of operand groups put into the form by BuildInlineForm and
        /// InsertIlfFieldsForOperand. It is reset to zero at each build and compared against
        /// maxOperands.
        /// </summary>
        private int opCount;
        /// <summary>
        /// Marks an operand as a system-variable operand. When parameters are read, any SysVar not
        /// found here is treated as a user-list entry, and OnFocusChanged uses the same test to
        /// choose which list-switch command to offer.
        /// </summary>
        private Dictionary<string, string> sysVarDictionary = new Dictionary<string, string> { { "IN", "IN" }, { "OUT", "OUT" }, { "CYCFLAG", "CYCFLAG" }, { "TIMER", "TIMER" }, { "FLAG", "FLAG" } };
        /// <summary>
        /// Every numeric key currently used by a term or an operand. GetNextUnusedKey picks the
        /// lowest gap from this list, and deletions remove keys so they can be handed out again.
        /// </summary>
        private List<int> usedKeys;
        /// <summary>
        /// Filled from the user list file, with each entry mapped to itself. It stays empty when
        /// the file or its node is missing.
        /// </summary>
        private Dictionary<string, string> userListDictionary = new Dictionary<string, string>();
        private ConfigWaitForUserList userListConfig;
        /// <summary>
        /// Term and operand keys as read from the stored key lists or the defaults. New keys are
        /// appended on insertion, and OnAccessRightsChanged walks opKeys to re-apply the name-field
        /// rights.
        /// </summary>
        private List<string> termKeys;
        private List<string> opKeys;
        private IUserText userText;
        public bool IsCont { get; set; }
        public WaitForParameters WaitForParams { get; set; }

        /// <summary>
        /// Looks up the IUserText service on first use and caches it in userText for all later name
        /// lookups and writes.
        /// </summary>
        public IUserText UserText
        {
            get { return this.userText ?? (this.userText = GetService<IUserText>()); }
        }

        /// <summary>
        /// Closing only proceeds when Validate passes. Invalid field input or an unreadable
        /// user-list condition therefore keeps the form open.
        /// </summary>
        protected override bool CanCloseInlineForm()
        {
            if (!Validate())
            {
                return false;
            }
            return true;
        }

        protected override bool CanOpenInlineForm()
        {
            // Refuses when the cursor line belongs to a fold that is currently open. A closed
            // fold, or no fold at all, falls through to the base check.
            var foldModelFold = (FoldModelFold)Module.FoldModel;
            if (foldModelFold.GetFoldByLineNumber(Module.LineCursorIsOn) != null && !Module.IsCursorOnClosedFold)
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }
            return base.CanOpenInlineForm();
        }

        /// <summary>
        /// Always detaches the rights handler that OnDisplayInlineForm attached. Only on accept are
        /// the long texts saved, and then the program text is generated and written, so cancelling
        /// leaves both user text and the module unchanged.
        /// </summary>
        protected override void OnCloseInlineForm(bool accept)
        {
            base.OnCloseInlineForm(accept);
            UserAccess.RightsChanged -= this.OnAccessRightsChanged;
            if (accept)
            {
                UpdateLongTexts();
                var krl = GenerateKrl();
                WriteKrl(krl);
            }
        }

        /// <summary>
        /// Re-applies the name-change right after a rights change. The name field of each known
        /// operand group, and soft key 4 of the long-text bar, follow UserAccess.HasRights. Keys
        /// whose group is no longer in the form are skipped by the null check.
        /// </summary>
        private void OnAccessRightsChanged(object sender, EventArgs e)
        {
            foreach (var term in opKeys)
            {
                var group = InlineFormGenerator.GetChildByName(WaitForOpGroupParamIdentifier + term) as InlineFormGroup;
                if (group != null)
                {
                    group.GetChildByName(WaitForIndexNameParamIdentifier + term).IsEnabled = UserAccess.HasRights(CanChangeIoNameString);
                }
            }
            this.SoftKeyBars[SoftKeyBarLongText].SetSoftKeyEnabled(4, this.UserAccess.HasRights(CanChangeIoNameString));
        }

        /// <summary>
        /// Order matters here. $NUM_OUT is read before BuildInlineForm because the index fields
        /// take numInOut as their maximum, and the model must be deserialized before the fields can
        /// be laid out. The term soft-key bar is shown first, and the control is created from the
        /// generator at the end.
        /// </summary>
        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            UserAccess.RightsChanged += this.OnAccessRightsChanged;
            numInOut = Variables.GetLocalIntVariable("$NUM_OUT");
            InitializeProperties(parameters);
            BuildInlineForm();

            this.SoftKeyBars[SoftKeyBarLongText].SetSoftKeyEnabled(4, this.UserAccess.HasRights(CanChangeIoNameString));
            this.SoftKeyBars[SoftKeyBarAddTerm].Show();

            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        /// <summary>
        /// Runs once before the form is used. It loads the user list, which may also change
        /// maxOperands, and registers every command and soft-key bar that later actions and
        /// OnFocusChanged look up by key. The system-list and user-list commands both call
        /// OpenUserListAction, which toggles the mode of the focused operand.
        /// </summary>
        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();
            this.userListConfig = ReadUserListConfig();

            Commands.AddCommand(AddAndTermSKBKey, "BasisTech#AddAndTerm", AddAndTermAction);
            Commands.AddCommand(AddOrTermSKBKey, "BasisTech#AddOrTerm", AddOrTermAction);
            Commands.AddCommand(AddXOrTermSKBKey, "BasisTech#AddXOrTerm", AddXOrTermAction);
            this.SoftKeyBars.AddSoftKeyBar(SoftKeyBarAddTerm, null, null, AddAndTermSKBKey, AddOrTermSKBKey, AddXOrTermSKBKey);

            Commands.AddCommand(AddAndOpSKBKey, "BasisTech#AddAndOp", AddAndOpAction);
            Commands.AddCommand(AddOrOpSKBKey, "BasisTech#AddOrOp", AddOrOpAction);
            Commands.AddCommand(AddXOrOpSKBKey, "BasisTech#AddXOrOp", AddXOrOpAction);
            this.SoftKeyBars.AddSoftKeyBar(SoftKeyBarAddOp, null, null, AddAndOpSKBKey, AddOrOpSKBKey, AddXOrOpSKBKey);

            Commands.AddCommand(OpenSystemListSKBKey, "BasisTech#SystemList", OpenUserListAction);
            Commands.AddCommand(OpenUserListSKBKey, "BasisTech#UserList", OpenUserListAction);
            this.SoftKeyBars.AddSoftKeyBar(SoftKeyBarUserList, null, OpenUserListSKBKey, null, null, null);

            Commands.AddCommand(LongTextSKBKey, "BasisTech#LongText", LongTextAction);
            this.SoftKeyBars.AddSoftKeyBar(SoftKeyBarLongText, null, null, LongTextSKBKey, null, null);

            // Term deletion and operand deletion share DeleteAction. OnFocusChanged swaps which
            // command sits on the delete soft key, and DeleteOperandGroupOrTerm decides from the
            // focused field's name what to remove.
            Commands.AddCommand(DeleteTermSKBKey, "BasisTech#DeleteTerm", DeleteAction);
            Commands.AddCommand(DeleteOperandSKBKey, "BasisTech#DeleteOperand", DeleteAction);
            this.SoftKeyBars.AddSoftKeyBar(SoftKeyBarDelOp, null, null, null, null, DeleteOperandSKBKey);
        }

        /// <summary>
        /// Adds the provider name, and copies any value stored under key "3" to "time". All other
        /// migrated entries come from the base class.
        /// </summary>
        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            var dictionary = base.OnMigrateParameters(parameters);
            dictionary.Add("IlfProvider", ProviderName);
            if (parameters.ContainsKey("3"))
            {
                dictionary.Add("time", parameters["3"]);
            }

            return dictionary;
        }

        /// <summary>
        /// Builds the default model: one term with key "1", no logic operator and no negation,
        /// holding the default operand with key "2".
        /// </summary>
        private static WaitForParameters GetDefaultWaitForParams()
        {
            var waitForParams = new WaitForParameters();
            var opStructure = GetDefaultOperand();

            var termStructure = new TermStructure
            {
                Key = "1",
                Negated = false
            };
            termStructure.Operands.Add(opStructure);
            termStructure.OperandType = OperandType.None;

            waitForParams.Terms.Add(termStructure);
            return waitForParams;
        }

        /// <summary>
        /// Builds the default operand: IN[1], not negated, no logic operator, with an empty name
        /// and condition. Key "2" matches the fallback used in DeserializeFromInlineFormParameters.
        /// </summary>
        private static OperandStructure GetDefaultOperand()
        {
            return new OperandStructure 
            { 
                Key = "2", 
                SysVar = "IN", 
                Index = 1, 
                Negated = false, 
                Operand = OperandType.None, 
                IndexName = string.Empty,
                Condition = string.Empty
            };
        }

        private void AddAndOpAction(object[] objects)
        {
            AddOperand(OperandType.And);
        }

        private void AddAndTermAction(object[] objects)
        {
            AddTerm(OperandType.And);
        }

        /// <summary>
        /// Adds an operand after the focused one. The focused child's key is taken as an operand
        /// group name, so the new group's fields go one position after it. Refresh is suspended
        /// around the insert so the several field inserts show as one change.
        /// </summary>
        private void AddOperand(OperandType operandType)
        {
            // opCount counts operand groups. With the default limit of 12, a thirteenth operand is
            // refused with a message.
            if (opCount >= maxOperands)
            {
                Messages.ShowMessage("MaximumOperandsReached");
                return;
            }

            int focusedFieldOrGroupIndex = this.InlineFormGenerator.GetFocusedFieldOrGroupIndex();
            var focusedChild = InlineFormGenerator.GetChildByIndex(focusedFieldOrGroupIndex);

            this.InlineFormGenerator.SuspendRefreshInlineForm();

            this.InsertOperandGroup(focusedFieldOrGroupIndex + 1, focusedChild.Key, operandType);

            this.InlineFormGenerator.ResumeRefreshInlineForm();
        }

        private void AddOrOpAction(object[] objects)
        {
            AddOperand(OperandType.Or);
        }

        private void AddOrTermAction(object[] objects)
        {
            AddTerm(OperandType.Or);
        }

        /// <summary>
        /// Adds a new term after the focused term. The operand limit also applies here because
        /// every new term carries one operand. InsertTerm reads the focused child's key as a term
        /// NOT field name.
        /// </summary>
        private void AddTerm(OperandType operandType)
        {
            if (opCount >= maxOperands)
            {
                Messages.ShowMessage("MaximumOperandsReached");
                return;
            }

            int focusedFieldOrGroupIndex = this.InlineFormGenerator.GetFocusedFieldOrGroupIndex();
            var focusedChild = InlineFormGenerator.GetChildByIndex(focusedFieldOrGroupIndex);

            this.InlineFormGenerator.SuspendRefreshInlineForm();

            this.InsertTerm(focusedFieldOrGroupIndex, focusedChild.Key, operandType);

            this.InlineFormGenerator.ResumeRefreshInlineForm();
        }

        private void AddXOrOpAction(object[] objects)
        {
            AddOperand(OperandType.Exor);
        }

        private void AddXOrTermAction(object[] objects)
        {
            AddTerm(OperandType.Exor);
        }

        /// <summary>
        /// Lays out the whole form from WaitForParams in a fixed field order: the "WAIT FOR" label;
        /// for each term an optional logic list, the NOT list, the "(" label, the operand fields
        /// and the ")" label; and finally the CONT list. The field counts in
        /// DeleteOperandGroupOrTerm depend on this order. The method also rebuilds usedKeys and
        /// opCount from the model.
        /// </summary>
        private void BuildInlineForm()
        {
            this.usedKeys = new List<int>();
            this.opCount = 0;

            // Focus changes decide which soft-key bar is visible; see OnFocusChanged.
            this.InlineFormGenerator.OnCurrentFieldIndexChangedAction += this.OnFocusChanged;
            InlineFormGenerator.AddLabel("WAIT FOR");

            foreach (var term in WaitForParams.Terms)
            {
                var intKey = int.Parse(term.Key, CultureInfo.InvariantCulture);
                usedKeys.Add(intKey);

                // A term whose OperandType is None gets no logic list. In the default model this
                // is the first term, and later terms are joined by AND, OR or EXOR.
                if (term.OperandType != OperandType.None)
                {
                    InlineFormGenerator.AddListField(WaitLogicTermParamIdentifier + term.Key, operandDictionary, OnOperandChanged).Value = term.OperandType.ToString().ToUpper();
                }

                // The term's NOT list is named with WaitNotTermParamIdentifier, while an operand's
                // NOT list uses WaitForNotParamIdentifier, so OnFocusChanged can tell them apart.
                InlineFormGenerator.AddListField(WaitNotTermParamIdentifier + term.Key, opNotDictionary, OnNegationFieldChanged).Value = term.Negated ? "NOT" : "NONOT";
                InlineFormGenerator.AddLabel(WaitForLeftRoundBracketParamIdentifier + term.Key, "(");

                foreach (var operand in term.Operands)
                {
                    intKey = int.Parse(operand.Key, CultureInfo.InvariantCulture);
                    usedKeys.Add(intKey);

                    // As with terms, an operand with OperandType.None gets no logic list. Such an
                    // operand therefore offers no delete entry point in DeleteOperandGroupOrTerm.
                    if (operand.Operand != OperandType.None)
                    {
                        InlineFormGenerator.AddListField(WaitLogicOpParamIdentifier + operand.Key, operandDictionary, OnOperandChanged).Value = operand.Operand.ToString().ToUpper();
                    }

                    // Each operand is a group of five fields: NOT, system variable or user-list
                    // entry, index, long-text name, and condition. Depending on IsUserList, only
                    // the index and name are visible, or only the condition.
                    var newOp = InlineFormGenerator.AddGroup(WaitForOpGroupParamIdentifier + operand.Key);
                    newOp.AddListField(WaitForNotParamIdentifier + operand.Key, opNotDictionary, OnNegationFieldChanged).Value = operand.Negated ? "NOT" : "NONOT";
                    newOp.AddListField(WaitForSysVarParamIdentifier + operand.Key, operand.IsUserList ? this.userListDictionary : this.sysVarDictionary, OnSysVarFieldChanged).Value = operand.SysVar;
                    // The index range starts at 1 and is capped by numInOut, whatever the system
                    // variable is. OnSysVarFieldChanged changes the cap when the variable is
                    // changed.
                    var indexField = newOp.AddIntField(WaitForIndexParamIdentifier + operand.Key, 1, this.numInOut, operand.Index, OnIndexFieldChanged);

                    // The name is always looked up fresh from user text for the current index, so
                    // any name stored in the parameters is replaced. A user-list SysVar matches no
                    // case and gets an empty name.
                    var name = string.Empty;
                    switch (operand.SysVar)
                    {
                        case "IN":
                            name = GetNameOfInput(operand.Index);
                            break;
                        case "OUT":
                            name = GetNameOfOutput(operand.Index);
                            break;
                        case "CYCFLAG":
                            name = GetNameOfCycflag(operand.Index);
                            break;
                        case "TIMER":
                            name = GetNameOfTimer(operand.Index);
                            break;
                        case "FLAG":
                            name = GetNameOfFlag(operand.Index);
                            break;
                    }

                    var textField = newOp.AddTextField(WaitForIndexNameParamIdentifier + operand.Key, name, OnIndexNameFieldChanged);
                    textField.IsEnabled = UserAccess.HasRights(CanChangeIoNameString);
                    // The model must match the shown name, because UpdateLongTexts writes
                    // IndexName back to user text on accept.
                    operand.IndexName = name;
                    var condField = newOp.AddTextField(WaitForConditionParamIdentifier + operand.Key, operand.Condition, OnConditionFieldChanged);

                    if (operand.IsUserList)
                    {
                        indexField.IsVisible = false;
                        textField.IsVisible = false;
                        condField.IsVisible = true;
                    }
                    else
                    {
                        indexField.IsVisible = true;
                        textField.IsVisible = true;
                        condField.IsVisible = false;
                    }
                    
                    this.opCount++;
                }

                InlineFormGenerator.AddLabel(WaitForRightRoundBracketParamIdentifier + term.Key, ")");
            }

            // The CONT field sits last. Its value comes from IsCont, which InitializeProperties
            // sets.
            InlineFormGenerator.AddListField(WaitForContParamIdentifier, contDictionary, OnContChanged).Value = IsCont ? "CONT" : "NOCONT";
        }

        /// <summary>
        /// Deletes whatever the focused child represents. Refresh is suspended so that removing
        /// several fields appears as one change.
        /// </summary>
        private void DeleteAction(object[] obj)
        {
            int focusedFieldOrGroupIndex = this.InlineFormGenerator.GetFocusedFieldOrGroupIndex();
            var focusedChild = InlineFormGenerator.GetChildByIndex(focusedFieldOrGroupIndex);

            this.InlineFormGenerator.SuspendRefreshInlineForm();

            this.DeleteOperandGroupOrTerm(focusedFieldOrGroupIndex, focusedChild);

            this.InlineFormGenerator.ResumeRefreshInlineForm();
        }

        /// <summary>
        /// The focused field's name prefix decides what is removed: a term logic list removes the
        /// whole term, and an operand logic list removes one operand. Any other field matches
        /// neither branch, and nothing happens.
        /// </summary>
        private void DeleteOperandGroupOrTerm(int focusIndex, ChildBase field)
        {
            if (field.Key.StartsWith(WaitLogicTermParamIdentifier))
            {
                // Counts the fields from the logic list to the closing bracket. That is 4 for the
                // logic list, the NOT list, "(" and ")", plus 2 for each operand with a logic list
                // and 1 for each operand without one. A term with operands None and And gives 4 +
                // 1 + 2 = 7.
                var fieldCount = 4 + WaitForParams.Terms.Where(t => t.Key == field.Key.Replace(WaitLogicTermParamIdentifier, string.Empty)).SelectMany(t => t.Operands).Sum(o => o.Operand != OperandType.None ? 2 : 1);
                // Removes fields from the highest index down, so earlier indices do not shift
                // while later ones are still waiting to be removed.
                for (var i = fieldCount - 1; i >= 0; i--)
                {
                    InlineFormGenerator.RemoveIlfField(focusIndex + i);
                }

                var key = field.Key.Replace(WaitLogicTermParamIdentifier, string.Empty);
                TermStructure term = null;

                foreach (var structure in WaitForParams.Terms)
                {
                    if (structure.Key == key)
                    {
                        term = structure;
                        break;
                    }
                }

                // The model cleanup mirrors the field removal: the operand keys and the term key
                // go back to the free pool before the term leaves the list.
                if (term != null)
                {
                    foreach (var operand in term.Operands)
                    {
                        usedKeys.Remove(int.Parse(operand.Key, CultureInfo.InvariantCulture));
                    }

                    usedKeys.Remove(int.Parse(term.Key, CultureInfo.InvariantCulture));
                    WaitForParams.Terms.Remove(term);
                }
            }
            else if (field.Key.StartsWith(WaitLogicOpParamIdentifier))
            {
                // An operand with a logic list occupies two fields, the list and the group right
                // after it. Both are removed, the later one first.
                for (var i = 1; i >= 0; i--)
                {
                    InlineFormGenerator.RemoveIlfField(focusIndex + i);
                }

                // The operand key is the focused logic field's name with its prefix stripped. That
                // same key names the group that was just removed.
                var key = field.Key.Replace(WaitLogicOpParamIdentifier, string.Empty);
                OperandStructure operand = null;
                var found = false;

                foreach (var terms in WaitForParams.Terms)
                {
                    foreach (var op in terms.Operands)
                    {
                        if (op.Key == key)
                        {
                            operand = op;
                            found = true;
                            break;
                        }
                    }

                    // Only the first match is removed and the method returns at once, since a key
                    // belongs to a single operand.
                    if (found)
                    {
                        usedKeys.Remove(int.Parse(operand.Key, CultureInfo.InvariantCulture));
                        terms.Operands.Remove(operand);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the model from stored parameters. Null or empty parameters give the default
        /// model and default key lists. Otherwise the comma-separated term and operand key lists
        /// are read, and each stored operand is matched to a term by probing for the key
        /// WaitLogicOp + operand key + ".Term" + term key.
        /// </summary>
        private WaitForParameters DeserializeFromInlineFormParameters(InlineFormParameters parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                this.termKeys = new List<string> { "1" };
                this.opKeys = new List<string> { "2" };

                return GetDefaultWaitForParams();
            }

            // Only these two key lists are decoded here. The individual values come straight from
            // GetInitialValue, with the default given in each call.
            var terms = ParameterHelper.GetInitialValue(WaitForTermNumbersParamIdentifier, parameters, ModuleParameters, GlobalCache, "1").DecodeParameter();
            var operands = ParameterHelper.GetInitialValue(WaitForOpNumbersParamIdentifier, parameters, ModuleParameters, GlobalCache, "2").DecodeParameter();
            // For example, "1, 3" splits into "1" and "3"; trimming removes the space that
            // SerializeToInlineFormParameters writes after each comma.
            this.termKeys = terms.Split(',').Select(s => s.Trim()).ToList();
            this.opKeys = operands.Split(',').Select(s => s.Trim()).ToList();
            var result = new WaitForParameters();

            foreach (var term in this.termKeys)
            {
                var termStruct = new TermStructure();
                // A value that does not parse as an OperandType falls back to OperandType.None, so
                // a term without a stored operator gets no logic list.
                var termOperatorName = ParameterHelper.GetInitialValue(WaitLogicTermParamIdentifier + term, parameters, ModuleParameters, GlobalCache, "None");
                var not = ParameterHelper.GetInitialValue(WaitForNotParamIdentifier + term, parameters, ModuleParameters, GlobalCache, false);
                OperandType operandType;
                var termOperatorParsed = Enum.TryParse(termOperatorName, true, out operandType);
                termStruct.Key = term;
                termStruct.OperandType = termOperatorParsed ? operandType : OperandType.None;
                termStruct.Negated = not;

                // Operand order within a term follows the order of opKeys, not the order of the
                // parameters. The logic-operator entry is written for every operand, so its
                // presence alone decides which term an operand belongs to.
                foreach (var operandKey in this.opKeys)
                {
                    if (parameters.ContainsKey(string.Format("{0}{1}.Term{2}", WaitLogicOpParamIdentifier, operandKey, term)))
                    {
                        var operandStruct = new OperandStructure();
                        var operandOperatorName = ParameterHelper.GetInitialValue(string.Format("{0}{1}.Term{2}", WaitLogicOpParamIdentifier, operandKey, term), parameters, ModuleParameters, GlobalCache, "None");
                        var operand2not = ParameterHelper.GetInitialValue(string.Format("{0}{1}.Term{2}", WaitForNotParamIdentifier, operandKey, term), parameters, ModuleParameters, GlobalCache, false);
                        var operand2SysVar = ParameterHelper.GetInitialValue(string.Format("{0}{1}.Term{2}", WaitForSysVarParamIdentifier, operandKey, term), parameters, ModuleParameters, GlobalCache, string.Empty);
                        var operandIndex = ParameterHelper.GetInitialValue(string.Format("{0}{1}.Term{2}", WaitForIndexParamIdentifier, operandKey, term), parameters, ModuleParameters, GlobalCache, 1);
                        var operandIndexName = ParameterHelper.GetInitialValue(string.Format("{0}{1}.Term{2}", WaitForIndexNameParamIdentifier, operandKey, term), parameters, ModuleParameters, GlobalCache, string.Empty);
                        OperandType operandOperator;
                        var operandOperatorParsed = Enum.TryParse(operandOperatorName, true, out operandOperator);
                        operandStruct.Key = operandKey;
                        operandStruct.Operand = operandOperatorParsed ? operandOperator : OperandType.None;
                        operandStruct.Negated = operand2not;
                        operandStruct.SysVar = operand2SysVar;
                        operandStruct.Index = operandIndex;
                        operandStruct.IndexName = operandIndexName;

                        // An operand is treated as user-list when its SysVar is not one of the
                        // five system variables. An empty or missing SysVar therefore also makes
                        // it a user-list operand.
                        if (this.sysVarDictionary.ContainsKey(operandStruct.SysVar))
                        {
                            operandStruct.IsUserList = false;
                        }
                        else
                        {
                            operandStruct.IsUserList = true;
                        }

                        // The condition is read for every operand. Only user-list operands store
                        // one, so the others get an empty string.
                        operandStruct.Condition = ParameterHelper.GetInitialValue(string.Format("{0}{1}.Term{2}", WaitForConditionParamIdentifier, operandKey, term), parameters, ModuleParameters, GlobalCache, string.Empty);
                        termStruct.Operands.Add(operandStruct);
                    }
                    else if (term == "1" && operandKey == "2")
                    {
                        // Keeps the first term from being empty when the stored data has no entry
                        // for the default operand key "2" under term "1".
                        termStruct.Operands.Add(GetDefaultOperand());
                    }
                }

                result.Terms.Add(termStruct);
            }

            return result;
        }

        /// <summary>
        /// Produces a fold: a header with a readable summary, the parameter fold, a Continue
        /// statement when IsCont is set, the WAIT FOR statement, and the fold end. The result is
        /// the text of the whole statement list.
        /// </summary>
        private string GenerateKrl()
        {
            var stmL = new StatementList();
            // The doubled braces in the format string produce a literal "{PE}" in the header. The
            // header also gets " CONT" when IsCont is set.
            stmL.Add(
                new Fold
                    {
                        Value = string.Format(
                            "WAIT FOR{0} {1} ;%{{PE}}", GetFoldHeaderTermsAndOperandsString(), IsCont ? " CONT" : string.Empty)
                    });

            // add parameter fold
            stmL.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            if (IsCont)
            {
                stmL.Add(new Continue());
            }

            // With a first term holding NOT IN 5 and a second OR term holding OUT 3, the line
            // reads "WAIT FOR  ( NOT $IN[5] ) OR ( $OUT[3] )". The double space appears because
            // GetWaitForCondition starts with a space.
            stmL.Add(new StatementGeneral { Stuff = string.Format("WAIT FOR {0}", GetWaitForCondition()) });
            stmL.Add(new FoldEnd());

            return stmL.ToKrl();
        }

        private string GetDefaultWaitForParamsString()
        {
            return SerializeHelper.Serialize(GetDefaultWaitForParams());
        }

        /// <summary>
        /// Walks the model like GetWaitForCondition, but builds the fold header. System variables
        /// are shown by name, index and quoted long text, as in " ( IN 5 'name' )". User-list
        /// operands are shown as entry and condition separated by a space.
        /// </summary>
        private string GetFoldHeaderTermsAndOperandsString()
        {
            var sb = new StringBuilder();

            foreach (var term in WaitForParams.Terms)
            {
                if (term.OperandType != OperandType.None)
                {
                    sb.Append(" ");
                    sb.Append(term.OperandType.ToString().ToUpper());
                }

                if (term.Negated)
                {
                    sb.Append(" NOT");
                }

                sb.Append(" (");
                foreach (var operand in term.Operands)
                {
                    if (operand.Operand != OperandType.None)
                    {
                        sb.Append(" ");
                        sb.Append(operand.Operand.ToString().ToUpper());
                    }

                    if (operand.Negated)
                    {
                        sb.Append(" NOT");
                    }

                    sb.Append(" ");
                    sb.Append(operand.SysVar);

                    if (operand.IsUserList)
                    {
                        sb.Append(" ");
                        sb.Append(operand.Condition);
                    }
                    else
                    {
                        sb.Append(" ");
                        sb.Append(operand.Index);
                        sb.Append(" '");
                        sb.Append(operand.IndexName);
                        sb.Append("'");
                    }
                }

                sb.Append(" )");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Long texts live in user-text configuration sections. CYCFLAG names sit under NOTICE with
        /// the key NOTICETEXT plus the number, so index 7 reads NOTICETEXT7. The setters further
        /// down use the same section and key pairs.
        /// </summary>
        private string GetNameOfCycflag(int number)
        {
            var key = string.Format("NOTICETEXT{0}", number);
            return UserText.GetConfigString(true, "NOTICE", key);
        }

        private string GetNameOfFlag(int number)
        {
            var key = string.Format("FLAGTEXT{0}", number);
            return UserText.GetConfigString(true, "FLAG", key);
        }

        /// <summary>
        /// Inputs and outputs share the IO section and differ only in the IN_ or OUT_ key prefix,
        /// so index 3 reads IN_3 or OUT_3.
        /// </summary>
        private string GetNameOfInput(int number)
        {
            var key = string.Format("IN_{0}", number);
            return UserText.GetConfigString(true, "IO", key);
        }

        private string GetNameOfOutput(int number)
        {
            var key = string.Format("OUT_{0}", number);
            return UserText.GetConfigString(true, "IO", key);
        }

        private string GetNameOfTimer(int number)
        {
            var key = string.Format("TIMERTEXT{0}", number);
            return UserText.GetConfigString(true, "TIMER", key);
        }

        /// <summary>
        /// Returns the smallest positive key not in usedKeys, or one past the maximum when there is
        /// no gap. With keys 1, 2, 4 the result is 3; with 1, 2, 3 it is 4. The caller must add the
        /// result to usedKeys before asking again, or the same key comes back.
        /// </summary>
        private int GetNextUnusedKey()
        {
            for (var index = 1; index <= usedKeys.Max(); index++)
            {
                if (!usedKeys.Contains(index))
                {
                    return index;
                }
            }

            return usedKeys.Max() + 1;
        }

        /// <summary>
        /// Collects the parameters embedded in the fold: the provider name, the serialized model
        /// and the CONT flag. DeserializeFromInlineFormParameters and InitializeProperties read
        /// them back when the form is opened on this fold again.
        /// </summary>
        private InlineFormParameters GetParameters()
        {
            var parameters = new InlineFormParameters();
            parameters.Add("IlfProvider", ProviderName);
            foreach (var para in SerializeToInlineFormParameters(WaitForParams))
            {
                parameters.Add(para.Key, para.Value);
            }

            parameters.Add(WaitForContParamIdentifier, KrlConvert.ToString(IsCont));

            return parameters;
        }

        /// <summary>
        /// Builds the condition text. Each term becomes an optional logic keyword, an optional NOT
        /// and a bracketed list of operands, and each operand adds its own optional logic keyword
        /// and NOT the same way.
        /// </summary>
        private string GetWaitForCondition()
        {
            var sb = new StringBuilder();

            foreach (var term in WaitForParams.Terms)
            {
                if (term.OperandType != OperandType.None)
                {
                    sb.Append(" ");
                    sb.Append(term.OperandType.ToString().ToUpper());
                }

                if (term.Negated)
                {
                    sb.Append(" NOT");
                }

                sb.Append(" (");
                foreach (var operand in term.Operands)
                {
                    if (operand.Operand != OperandType.None)
                    {
                        sb.Append(" ");
                        sb.Append(operand.Operand.ToString().ToUpper());
                    }

                    if (operand.Negated)
                    {
                        sb.Append(" NOT");
                    }

                    // User-list operands emit the entry and the condition with no space between
                    // them. This is the same name that Validate reads as a boolean variable.
                    if (operand.IsUserList)
                    {
                        sb.Append(" ");
                        sb.Append(operand.SysVar);
                        sb.Append(operand.Condition);
                    }
                    else
                    {
                        // A system-variable operand is written as $ plus the variable name, then
                        // the index in square brackets, for example $IN[5].
                        sb.Append(" $");
                        sb.Append(operand.SysVar);

                        // TIMER operands test $TIMER_FLAG[n] rather than $TIMER[n].
                        if (operand.SysVar == "TIMER")
                        {
                            sb.Append("_FLAG");
                        }

                        sb.Append("[");
                        sb.Append(operand.Index);
                        sb.Append("]");
                    }
                }

                sb.Append(" )");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reads the model first and then CONT. Both fall back to defaults when the parameters lack
        /// them.
        /// </summary>
        private void InitializeProperties(InlineFormParameters parameters)
        {
            WaitForParams = DeserializeFromInlineFormParameters(parameters);
            IsCont = ParameterHelper.GetInitialValue(WaitForContParamIdentifier, parameters, ModuleParameters, GlobalCache, false);
        }

        /// <summary>
        /// Inserts an operand's fields at one index. The group goes in first, and the logic list is
        /// then inserted at the same index, which pushes the group one place on. The final order is
        /// logic list then group, as in BuildInlineForm. The list field offers the system
        /// variables, and opCount grows by one.
        /// </summary>
        private void InsertIlfFieldsForOperand(int fieldIndexToInsert, OperandStructure operand)
        {
            var op = InlineFormGenerator.InsertGroup(WaitForOpGroupParamIdentifier + operand.Key, fieldIndexToInsert);
            op.AddListField(WaitForNotParamIdentifier + operand.Key, opNotDictionary, OnNegationFieldChanged).Value = operand.Negated ? "NOT" : "NONOT";
            op.AddListField(WaitForSysVarParamIdentifier + operand.Key, sysVarDictionary, OnSysVarFieldChanged).Value = operand.SysVar;
            op.AddIntField(WaitForIndexParamIdentifier + operand.Key, 1, numInOut, operand.Index, OnIndexFieldChanged);
            var textField = op.AddTextField(WaitForIndexNameParamIdentifier + operand.Key, operand.IndexName, OnIndexNameFieldChanged);
            textField.IsEnabled = UserAccess.HasRights(CanChangeIoNameString);
            var condField = op.AddTextField(WaitForConditionParamIdentifier + operand.Key, operand.Condition, OnConditionFieldChanged);
            // Only the condition's visibility is set here. The index and name fields keep their
            // default visibility.
            condField.IsVisible = operand.IsUserList;

            if (operand.Operand != OperandType.None)
            {
                InlineFormGenerator.InsertListField(WaitLogicOpParamIdentifier + operand.Key, fieldIndexToInsert, operandDictionary, OnOperandChanged).Value = operand.Operand.ToString().ToUpper();
            }

            this.opCount++;
        }

        /// <summary>
        /// Creates an operand with a fresh key after the operand named by key. foundTerm is the
        /// 1-based position of the match, so inserting at that position puts the new operand
        /// directly after it. With operands 2, 5, 7 and 5 focused, the result is 2, 5, new, 7; with
        /// 7 focused the position equals the count, and the operand is appended.
        /// </summary>
        private void InsertOperandGroup(int fieldIndexToInsert, string key, OperandType opType)
        {
            var operandKey = key.Replace(WaitForOpGroupParamIdentifier, string.Empty);
            // The key is reserved in usedKeys and opKeys right away, so the next GetNextUnusedKey
            // call does not hand it out again.
            var opKey = this.GetNextUnusedKey();
            this.usedKeys.Add(opKey);
            this.opKeys.Add(opKey.ToString(CultureInfo.InvariantCulture));
            var operand = new OperandStructure
                {
                    Key = opKey.ToString(CultureInfo.InvariantCulture), 
                    Operand = opType, 
                    Negated = false, 
                    SysVar = "IN", 
                    Index = 1, 
                    IndexName = GetNameOfInput(1),
                    Condition = string.Empty
                };
            TermStructure term = null;
            var foundTerm = 0;
            var found = false;

            foreach (var terms in this.WaitForParams.Terms)
            {
                foundTerm = 0;
                foreach (var op in terms.Operands)
                {
                    foundTerm++;
                    if (op.Key == operandKey)
                    {
                        term = terms;
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    break;
                }
            }

            if (found)
            {
                if (foundTerm >= term.Operands.Count)
                {
                    term.Operands.Add(operand);
                }
                else
                {
                    term.Operands.Insert(foundTerm, operand);
                }
            }

            InsertIlfFieldsForOperand(fieldIndexToInsert, operand);
        }

        /// <summary>
        /// Adds a term holding one default IN[1] operand after the term named by key. A new key is
        /// drawn for the term, then one for the operand. foundIndex is the 1-based position of the
        /// current term, so the new term lands right after it in the model.
        /// </summary>
        private void InsertTerm(int focusIndex, string key, OperandType opType)
        {
            var curTerm = key.Replace(WaitNotTermParamIdentifier, string.Empty);
            var termKey = this.GetNextUnusedKey();
            this.usedKeys.Add(termKey);
            this.termKeys.Add(termKey.ToString(CultureInfo.InvariantCulture));
            // The second key is drawn only after the first was added to usedKeys, so the new term
            // and its operand never share a key.
            var opKey = this.GetNextUnusedKey();
            this.usedKeys.Add(opKey);
            this.opKeys.Add(opKey.ToString(CultureInfo.InvariantCulture));
            var operand = new OperandStructure
                {
                    Key = opKey.ToString(CultureInfo.InvariantCulture), 
                    Operand = OperandType.None, 
                    Negated = false, 
                    SysVar = "IN", 
                    Index = 1, 
                    IndexName = GetNameOfInput(1),
                    Condition = string.Empty
                };
            var term = new TermStructure
                {
                    Key = termKey.ToString(CultureInfo.InvariantCulture),
                    OperandType = opType,
                    Negated = false
                };
            term.Operands.Add(operand);
            var foundIndex = 0;
            var found = false;

            foreach (var terms in this.WaitForParams.Terms)
            {
                foundIndex++;
                if (terms.Key == curTerm)
                {
                    found = true;
                    break;
                }
            }

            if (found)
            {
                if (foundIndex >= this.WaitForParams.Terms.Count)
                {
                    this.WaitForParams.Terms.Add(term);
                }
                else
                {
                    this.WaitForParams.Terms.Insert(foundIndex, term);
                }
            }

            // The new term's fields start right after the current term's closing bracket. Every
            // insert below uses that same index, so they are issued in reverse: ")" first, then
            // the operand, "(", NOT, and finally the logic list, which ends up first.
            var righBracketField = InlineFormGenerator.GetChildByName(WaitForRightRoundBracketParamIdentifier + curTerm);
            var indexForField = InlineFormGenerator.GetIndexOfChild(righBracketField) + 1;
            InlineFormGenerator.InsertLabel(WaitForRightRoundBracketParamIdentifier + term.Key, indexForField, ")");
            InsertIlfFieldsForOperand(indexForField, operand);
            InlineFormGenerator.InsertLabel(WaitForLeftRoundBracketParamIdentifier + term.Key, indexForField, "(");
            InlineFormGenerator.InsertListField(WaitNotTermParamIdentifier + term.Key, indexForField, opNotDictionary, OnNegationFieldChanged).Value = term.Negated ? "NOT" : "NONOT";

            if (term.OperandType != OperandType.None)
            {
                InlineFormGenerator.InsertListField(WaitLogicTermParamIdentifier + term.Key, indexForField, operandDictionary, OnOperandChanged).Value = term.OperandType.ToString().ToUpper();
            }
        }

        /// <summary>
        /// Reloads from user text the long text of the operand whose group sits just before the
        /// focused index, replacing the name in the model and in the field. Pending input is
        /// committed first, so the model is current before it is overwritten.
        /// </summary>
        private void LongTextAction(object[] objects)
        {
            this.InlineFormGenerator.UpdatePendingInputs();
            int focusedFieldOrGroupIndex = this.InlineFormGenerator.GetFocusedFieldOrGroupIndex();
            var longTextField = InlineFormGenerator.GetChildByIndex(focusedFieldOrGroupIndex - 1) as InlineFormGroup;

            if (longTextField != null)
            {
                var key = longTextField.Key.Replace(WaitForOpGroupParamIdentifier, string.Empty);

                this.InlineFormGenerator.SuspendRefreshInlineForm();

                OperandStructure operand = null;
                var found = false;
                foreach (var struc in WaitForParams.Terms)
                {
                    foreach (var op in struc.Operands)
                    {
                        if (op.Key == key)
                        {
                            // A user-list SysVar matches no case, so its IndexName stays as it is.
                            switch (op.SysVar)
                            {
                                case "IN":
                                    op.IndexName = GetNameOfInput(op.Index);
                                    break;
                                case "OUT":
                                    op.IndexName = GetNameOfOutput(op.Index);
                                    break;
                                case "TIMER":
                                    op.IndexName = GetNameOfTimer(op.Index);
                                    break;
                                case "FLAG":
                                    op.IndexName = GetNameOfFlag(op.Index);
                                    break;
                                case "CYCFLAG":
                                    op.IndexName = GetNameOfCycflag(op.Index);
                                    break;
                            }

                            operand = op;
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }

                if (found)
                {
                    // The field is updated only when the group still holds a text field for this
                    // key. Refresh resumes in either case.
                    var textField = longTextField.GetChildByName(WaitForIndexNameParamIdentifier + key) as InlineFormTextField;

                    if (textField != null)
                    {
                        textField.Value = operand.IndexName;
                    }
                }

                this.InlineFormGenerator.ResumeRefreshInlineForm();
            }
        }

        /// <summary>
        /// Copies a condition edit into the operand with the same key, but only when that operand's
        /// group and condition field are present in the form.
        /// </summary>
        private void OnConditionFieldChanged(ChildBase field, string oldValue, string newValue)
        {
            var key = field.Key.Replace(WaitForConditionParamIdentifier, string.Empty);
            var longTextField = InlineFormGenerator.GetChildByName(WaitForOpGroupParamIdentifier + key) as InlineFormGroup;

            if (longTextField != null && longTextField.GetChildByName(WaitForConditionParamIdentifier + key) is InlineFormTextField)
            {
                var found = false;

                foreach (var struc in this.WaitForParams.Terms)
                {
                    foreach (var op in struc.Operands)
                    {
                        if (op.Key == key)
                        {
                            op.Condition = newValue;
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Any value other than "CONT", including "NOCONT", clears IsCont.
        /// </summary>
        private void OnContChanged(ChildBase field, string oldValue, string newValue)
        {
            this.IsCont = newValue == "CONT";
        }

        /// <summary>
        /// Shows the soft-key bar that fits the newly focused field, chosen by name prefix. A field
        /// whose name matches none of the prefixes leaves the current bar shown.
        /// </summary>
        private void OnFocusChanged(object field, CurrentFieldIndexChangedEventArgs e)
        {
            if (e.NewField.Key.StartsWith(WaitNotTermParamIdentifier))
            {
                this.SoftKeyBars[SoftKeyBarAddTerm].Show();
            }

            if (e.NewField.Key.StartsWith(WaitForNotParamIdentifier))
            {
                this.SoftKeyBars[SoftKeyBarAddOp].Show();
            }

            if (e.NewField.Key.StartsWith(WaitForSysVarParamIdentifier))
            {
                // A field holding a system variable offers the switch to the user list; a field
                // holding a user-list entry offers the switch back. Both commands run
                // OpenUserListAction.
                var skKey = this.sysVarDictionary.ContainsKey(e.NewField.TPValueString) ? OpenUserListSKBKey : OpenSystemListSKBKey;
                this.SoftKeyBars[SoftKeyBarUserList].SetCommandAt(3, this.Commands[skKey], true);
                this.SoftKeyBars[SoftKeyBarUserList].Show();
            }

            if (e.NewField.Key.StartsWith(WaitForIndexNameParamIdentifier))
            {
                this.SoftKeyBars[SoftKeyBarLongText].Show();
            }

            // The delete bar is shared. Its command is replaced so that the same soft key deletes
            // a term or an operand, depending on which logic list has focus.
            if (e.NewField.Key.StartsWith(WaitLogicTermParamIdentifier))
            {
                this.SoftKeyBars[SoftKeyBarDelOp].SetCommandAt(
                            6, this.Commands[DeleteTermSKBKey], true);
                this.SoftKeyBars[SoftKeyBarDelOp].Show();
            }

            if (e.NewField.Key.StartsWith(WaitLogicOpParamIdentifier))
            {
                this.SoftKeyBars[SoftKeyBarDelOp].SetCommandAt(
                            6, this.Commands[DeleteOperandSKBKey], true);
                this.SoftKeyBars[SoftKeyBarDelOp].Show();
            }

            if (e.NewField.Key.StartsWith(WaitForContParamIdentifier))
            {
                this.SoftKeyBars["Default"].Show();
            }
        }

        /// <summary>
        /// When the index changes, the long text for the new index is looked up under the currently
        /// selected system variable and shown in the name field. The new index and that name are
        /// then copied into the model. A user-list value in the list field matches no case, so only
        /// the model is updated.
        /// </summary>
        private void OnIndexFieldChanged(ChildBase child, int oldValue, int newValue)
        {
            var key = child.Key.Replace(WaitForIndexParamIdentifier, string.Empty);
            var group = InlineFormGenerator.GetChildByName(WaitForOpGroupParamIdentifier + key) as InlineFormGroup;

            if (group != null)
            {
                var drop = group.GetChildByName(WaitForSysVarParamIdentifier + key) as InlineFormListField;
                var longText = group.GetChildByName(WaitForIndexNameParamIdentifier + key) as InlineFormTextField;

                if (drop != null && longText != null)
                {
                    switch (drop.Value)
                    {
                        case "IN":
                            longText.Value = GetNameOfInput(newValue);
                            break;
                        case "OUT":
                            longText.Value = GetNameOfOutput(newValue);
                            break;
                        case "CYCFLAG":
                            longText.Value = GetNameOfCycflag(newValue);
                            break;
                        case "TIMER":
                            longText.Value = GetNameOfTimer(newValue);
                            break;
                        case "FLAG":
                            longText.Value = GetNameOfFlag(newValue);
                            break;
                    }

                    var found = false;
                    foreach (var struc in this.WaitForParams.Terms)
                    {
                        foreach (var op in struc.Operands)
                        {
                            if (op.Key == key)
                            {
                                op.Index = newValue;
                                op.IndexName = longText.Value;
                                found = true;
                                break;
                            }
                        }

                        if (found)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the model is updated here. The name reaches user text through UpdateLongTexts when
        /// the form is accepted.
        /// </summary>
        private void OnIndexNameFieldChanged(ChildBase field, string oldValue, string newValue)
        {
            var key = field.Key.Replace(WaitForIndexNameParamIdentifier, string.Empty);

            foreach (var struc in this.WaitForParams.Terms)
            {
                foreach (var op in struc.Operands)
                {
                    if (op.Key == key)
                    {
                        op.IndexName = newValue;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// One handler serves both term and operand NOT fields. Both prefixes are stripped, and the
        /// key is matched against terms first and then against the operands of each term. This
        /// works because term and operand keys are distinct.
        /// </summary>
        private void OnNegationFieldChanged(ChildBase field, string oldValue, string newValue)
        {
            var key = field.Key.Replace(WaitForNotParamIdentifier, string.Empty).Replace(WaitNotTermParamIdentifier, string.Empty);

            foreach (var struc in this.WaitForParams.Terms)
            {
                if (struc.Key == key)
                {
                    struc.Negated = newValue == "NOT";
                    return;
                }

                foreach (var op in struc.Operands)
                {
                    if (op.Key == key)
                    {
                        op.Negated = newValue == "NOT";
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by term and operand logic lists, which are matched the same way as in
        /// OnNegationFieldChanged. Enum.Parse with ignoreCase turns "EXOR" into OperandType.Exor.
        /// </summary>
        private void OnOperandChanged(ChildBase field, string oldValue, string newValue)
        {
            var key = field.Key.Replace(WaitLogicOpParamIdentifier, string.Empty).Replace(WaitLogicTermParamIdentifier, string.Empty);

            foreach (var struc in this.WaitForParams.Terms)
            {
                if (struc.Key == key)
                {
                    struc.OperandType = (OperandType)Enum.Parse(typeof(OperandType), newValue, true);
                    return;
                }

                foreach (var op in struc.Operands)
                {
                    if (op.Key == key)
                    {
                        op.Operand = (OperandType)Enum.Parse(typeof(OperandType), newValue, true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Changing the system variable resets the index field's maximum and reloads the long text
        /// for the current index. Values outside the five variables leave both untouched. The model
        /// is updated for every operand with this key, and the form is then refreshed so the new
        /// bound and name show.
        /// </summary>
        private void OnSysVarFieldChanged(ChildBase child, string oldValue, string newValue)
        {
            var key = child.Key.Replace(WaitForSysVarParamIdentifier, string.Empty);
            var group = InlineFormGenerator.GetChildByName(WaitForOpGroupParamIdentifier + key) as InlineFormGroup;

            if (group != null)
            {
                var index = group.GetChildByName(WaitForIndexParamIdentifier + key) as InlineFormIntField;
                var longText = group.GetChildByName(WaitForIndexNameParamIdentifier + key) as InlineFormTextField;

                if (index != null && longText != null)
                {
                    switch (newValue)
                    {
                        case "IN":
                            index.Max = numInOut;
                            longText.Value = GetNameOfInput(index.Value);
                            break;
                        case "OUT":
                            index.Max = numInOut;
                            longText.Value = GetNameOfOutput(index.Value);
                            break;
                        case "CYCFLAG":
                            // The maximum index depends on the variable: 256 for CYCFLAG, 64 for
                            // TIMER, 1024 for FLAG, and numInOut for IN and OUT.
                            index.Max = 256;
                            longText.Value = GetNameOfCycflag(index.Value);
                            break;
                        case "TIMER":
                            index.Max = 64;
                            longText.Value = GetNameOfTimer(index.Value);
                            break;
                        case "FLAG":
                            index.Max = 1024;
                            longText.Value = GetNameOfFlag(index.Value);
                            break;
                    }

                    foreach (var struc in this.WaitForParams.Terms)
                    {
                        foreach (var op in struc.Operands)
                        {
                            if (op.Key == key)
                            {
                                op.SysVar = newValue;
                                op.IndexName = longText.Value;
                            }
                        }
                    }

                    this.InlineFormGenerator.RefreshInlineForm();
                }
            }
        }

        /// <summary>
        /// Toggles the operand whose group sits just before the focused index between
        /// system-variable mode and user-list mode. When the user list is empty, only a message is
        /// shown.
        /// </summary>
        private void OpenUserListAction(object[] objects)
        {
            if (this.userListDictionary.Count <= 0)
            {
                Messages.ShowMessage("NoUserListProjected");
                return;
            }

            int focusedFieldOrGroupIndex = this.InlineFormGenerator.GetFocusedFieldOrGroupIndex();
            var longTextField = InlineFormGenerator.GetChildByIndex(focusedFieldOrGroupIndex - 1) as InlineFormGroup;

            if (longTextField != null)
            {
                var key = longTextField.Key.Replace(WaitForOpGroupParamIdentifier, string.Empty);

                this.InlineFormGenerator.SuspendRefreshInlineForm();

                OperandStructure operand = null;
                var found = false;
                foreach (var term in this.WaitForParams.Terms)
                {
                    foreach (var op in term.Operands)
                    {
                        if (op.Key == key)
                        {
                            // The mode is flipped in the model first. The list field, the
                            // visibility and the soft key below all follow the new IsUserList
                            // value.
                            op.IsUserList = !op.IsUserList;
                            operand = op;
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }

                if (found)
                {
                    var listField = longTextField.GetChildByName(WaitForSysVarParamIdentifier + key) as InlineFormListField;
                    var indexField = longTextField.GetChildByName(WaitForIndexParamIdentifier + key) as InlineFormIntField;
                    var indexLongTextField = longTextField.GetChildByName(WaitForIndexNameParamIdentifier + key) as InlineFormTextField;
                    var condField = longTextField.GetChildByName(WaitForConditionParamIdentifier + key) as InlineFormTextField;

                    if (listField != null && indexField != null && indexLongTextField != null && condField != null)
                    {
                        // The list field is refilled with the dictionary for the new mode and set
                        // to its first entry, so the operand's SysVar changes with the mode. The
                        // user list is non-empty because of the check above, and sysVarDictionary
                        // starts with "IN".
                        var dict = operand.IsUserList ? this.userListDictionary : this.sysVarDictionary;
                        listField.UpdateItems(dict);
                        var opString = dict.First().Value;
                        listField.Value = opString;
                        operand.SysVar = opString;
                        // System-variable mode shows the index and the name; user-list mode shows
                        // only the condition.
                        indexField.IsVisible = !operand.IsUserList;
                        indexLongTextField.IsVisible = !operand.IsUserList;
                        condField.IsVisible = operand.IsUserList;
                    }
                }

                this.InlineFormGenerator.ResumeRefreshInlineForm();

                // After the toggle, the soft key offers the opposite switch, matching the rule in
                // OnFocusChanged.
                if (found)
                {
                    var skKey = operand.IsUserList ? OpenSystemListSKBKey : OpenUserListSKBKey;
                    this.SoftKeyBars[SoftKeyBarUserList].SetCommandAt(3, this.Commands[skKey], true);
                }
            }
        }

        /// <summary>
        /// Loads the user list from XML and returns its config section. A missing file, or a
        /// missing /Config/WaitForUserList node, gives an empty config and an empty dictionary. The
        /// method may also replace maxOperands.
        /// </summary>
        private ConfigWaitForUserList ReadUserListConfig()
        {
            // Cleared first so that a repeated read does not add duplicate keys, which
            // Dictionary.Add would reject.
            this.userListDictionary.Clear();

            if (File.Exists(UserListConfigFilePath))
            {
                var doc = new XmlDocument();
                doc.Load(UserListConfigFilePath);
                var xmlUserList = doc.SelectSingleNode("/Config/WaitForUserList");

                if (xmlUserList == null)
                {
                    return new ConfigWaitForUserList();
                }

                // Once the node is known to exist, the whole document is deserialized as Config.
                // Each ListParam Item becomes both the key and the shown value.
                var config = SerializeHelper.Deserialize<Config>(doc.OuterXml);

                if (config != null && config.WaitForUserList != null && config.WaitForUserList.ListParam != null)
                {
                    foreach (var item in config.WaitForUserList.ListParam)
                    {
                        this.userListDictionary.Add(item.Item, item.Item);
                    }
                }

                int maxOps;

                // A non-numeric OperandLevels leaves maxOperands at its current value.
                if (int.TryParse(config.WaitForUserList.OperandLevels, out maxOps))
                {
                    this.maxOperands = maxOps;
                }

                return config.WaitForUserList;
            }

            return new ConfigWaitForUserList();
        }

        /// <summary>
        /// Flattens the model into parameters. Term-level entries are keyed by prefix + term key,
        /// and operand-level entries by prefix + operand key + ".Term" + term key. The comma-joined
        /// key lists are added last. Conditions are written only for user-list operands, and the
        /// reader defaults them to empty.
        /// </summary>
        private InlineFormParameters SerializeToInlineFormParameters(WaitForParameters wfParams)
        {
            var parameters = new InlineFormParameters();
            var terms = new List<string>();
            var operands = new List<string>();

            foreach (var term in wfParams.Terms)
            {
                terms.Add(term.Key);
                parameters.AddOrChangeWithEncode(WaitLogicTermParamIdentifier + term.Key, term.OperandType.ToString());
                parameters.AddOrChangeWithEncode(WaitForNotParamIdentifier + term.Key, KrlConvert.ToString(term.Negated));

                foreach (var op in term.Operands)
                {
                    operands.Add(op.Key);
                    // This entry is written even for OperandType.None, because the reader uses its
                    // presence to place the operand in this term.
                    parameters.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", WaitLogicOpParamIdentifier, op.Key, term.Key), op.Operand.ToString());
                    parameters.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", WaitForNotParamIdentifier, op.Key, term.Key), KrlConvert.ToString(op.Negated));
                    parameters.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", WaitForSysVarParamIdentifier, op.Key, term.Key), op.SysVar);
                    parameters.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", WaitForIndexParamIdentifier, op.Key, term.Key), KrlConvert.ToString(op.Index));
                    parameters.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", WaitForIndexNameParamIdentifier, op.Key, term.Key), op.IndexName);

                    if (op.IsUserList)
                    {
                        parameters.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", WaitForConditionParamIdentifier, op.Key, term.Key), op.Condition);
                    }
                }
            }

            // Keys are joined with ", ", as in "1, 3". DeserializeFromInlineFormParameters splits
            // on commas and trims.
            parameters.AddOrChangeWithEncode(WaitForTermNumbersParamIdentifier, terms.Aggregate((current, next) => current + ", " + next));
            parameters.AddOrChangeWithEncode(WaitForOpNumbersParamIdentifier, operands.Aggregate((current, next) => current + ", " + next));

            return parameters;
        }

        /// <summary>
        /// The setters write a long text back under the same section and key that the matching
        /// getter reads.
        /// </summary>
        private void SetNameOfCycflag(int number, string name)
        {
            var key = string.Format("NOTICETEXT{0}", number);
            UserText.SetConfigString(name, "NOTICE", key);
        }

        private void SetNameOfFlag(int number, string name)
        {
            var key = string.Format("FLAGTEXT{0}", number);
            UserText.SetConfigString(name, "FLAG", key);
        }

        private void SetNameOfInput(int number, string name)
        {
            var key = string.Format("IN_{0}", number);
            UserText.SetConfigString(name, "IO", key);
        }

        private void SetNameOfOutput(int number, string name)
        {
            var key = string.Format("OUT_{0}", number);
            UserText.SetConfigString(name, "IO", key);
        }

        private void SetNameOfTimer(int number, string name)
        {
            var key = string.Format("TIMERTEXT{0}", number);
            UserText.SetConfigString(name, "TIMER", key);
        }

        /// <summary>
        /// Saves the long text of every system-variable operand to user text under its variable and
        /// index; user-list operands match no case and are skipped. It is called on accept, before
        /// the program text is generated.
        /// </summary>
        private void UpdateLongTexts()
        {
            foreach (var wfterm in WaitForParams.Terms)
            {
                foreach (var op in wfterm.Operands)
                {
                    switch (op.SysVar)
                    {
                        case "IN":
                            SetNameOfInput(op.Index, op.IndexName);
                            break;
                        case "OUT":
                            SetNameOfOutput(op.Index, op.IndexName);
                            break;
                        case "TIMER":
                            SetNameOfTimer(op.Index, op.IndexName);
                            break;
                        case "FLAG":
                            SetNameOfFlag(op.Index, op.IndexName);
                            break;
                        case "CYCFLAG":
                            SetNameOfCycflag(op.Index, op.IndexName);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Commits pending field input and lets the generator report field errors. It then checks
        /// each user-list operand by reading SysVar + Condition as a boolean variable. A failed
        /// read or a null result shows a message with the error text and blocks closing.
        /// </summary>
        private bool Validate()
        {
            this.InlineFormGenerator.UpdatePendingInputs();

            if (!this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages))
            {
                return false;
            }

            foreach (var wfterm in WaitForParams.Terms)
            {
                foreach (var op in wfterm.Operands)
                {
                    if (op.IsUserList)
                    {
                        bool? cond = null;
                        string err = null;
                        var condName = string.Format("{0}{1}", op.SysVar, op.Condition);

                        try
                        {
                            cond = Variables.GetBoolVariable(null, condName);
                        }
                        catch (Exception e)
                        {
                            cond = null;
                            // Drops the "Error accessing variable " prefix, so only the remaining
                            // detail goes into the message.
                            err = e.Message.Replace("Error accessing variable ", string.Empty);
                        }

                        if (!cond.HasValue)
                        {
                            Messages.ShowMessage("ErrorSplineCondStopConditionInvalid", string.Format(": {0}", err));
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Chooses one of three placements. Modifying an existing form replaces its fold. A new
        /// form opened on a closed fold goes after that fold, with the cursor on the line after the
        /// inserted code. Otherwise the text is inserted at the line the cursor was on when the
        /// form opened, and the cursor moves one line down.
        /// </summary>
        private void WriteKrl(string krl)
        {
            if (this.OpenReason.OpenAction == OpenActions.ModifyInlineForm)
            {
                // the whole fold will be replaced
                Module.ReplaceCurrentFold(krl);
                return;
            }

            if (Module.CursorWasOnClosedFoldOnOpening)
            {
                var lineNumberOfInsertedCode = Module.InsertLinesAfterCurrentFold(krl);

                Module.LineCursorIsOn = lineNumberOfInsertedCode + 1;
                return;
            }

            Module.InsertLines(Module.LineCursorWasOnOpening, krl);
            Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
        }
    }
}
