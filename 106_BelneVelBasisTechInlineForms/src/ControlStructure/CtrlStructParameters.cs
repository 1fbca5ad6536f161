/*
 * Keeps an editable model of a logical condition, a list of terms that each hold bracketed
 * operands, and mirrors that model into inline form fields. DeserializeFromInlineFormParameters
 * rebuilds Terms from stored parameters, or from a one-term, one-operand default.
 * AddConditionFields then creates the matching fields and rebuilds the key bookkeeping. Field
 * callbacks write each edit back into the term or operand whose key is left after stripping the
 * field's identifier prefix. Soft-key actions registered by InitializeSoftKeyBars insert, delete
 * and switch operands and terms, updating the model, the key lists and the form together, and they
 * draw new keys from one shared integer pool. GetTheCondition turns the model into the final
 * condition text, Validate checks user-list operands against live variables, and UpdateLongTexts
 * writes edited names back to the user text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BelneVel.KRCModel.Language;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;

namespace BelneVel.BasisTech.InlineForms.ControlStructure
{
  /// <summary>
  /// The CtrlParameters for the ControlStructure IfThen module
  /// </summary>
  public class CtrlStructParameters
  {
    /// <summary>
    /// Upper bound on opCount, checked before any operand or term is added. ReadUserListConfig
    /// replaces it when the configuration carries a parsable OperandLevels value; otherwise it
    /// keeps its current value.
    /// </summary>
    private int maxOperands = 12;
    /// <summary>
    /// Choices for the logic field in front of a term or operand. Key and value are equal, and
    /// OnOperandChanged parses the chosen text case-insensitively into OperandType, so "EXOR"
    /// becomes OperandType.Exor.
    /// </summary>
    private Dictionary<string, string> operandDictionary = new Dictionary<string, string>()
    {
      { "AND", "AND" },
      { "OR", "OR" },
      { "EXOR", "EXOR" },
    };
    /// <summary>
    /// Negation choices. The "NONOT" entry carries an empty value, and the callbacks only compare
    /// the selected text against "NOT" to set Negated.
    /// </summary>
    private Dictionary<string, string> opNotDictionary = new Dictionary<string, string>()
    {
      { "NONOT", string.Empty },
      { "NOT", "NOT" },
    };
    /// <summary>
    /// System variable kinds an operand can index. When parameters are read, membership in this
    /// dictionary marks an operand as a plain system operand rather than a user-list one, and its
    /// keys drive the name lookups in the switch statements.
    /// </summary>
    private Dictionary<string, string> sysVarDictionary = new Dictionary<string, string>()
    {
      { "IN", "IN" },
      { "OUT", "OUT" },
      { "CYCFLAG", "CYCFLAG" },
      { "TIMER", "TIMER" },
      { "FLAG", "FLAG" },
    };
    /// <summary>
    /// User-list entries loaded by ReadUserListConfig and offered as the variable choices of
    /// user-list operands. When it is empty, CycleListAction and ShowSoftKeyBar skip the user-list
    /// mode.
    /// </summary>
    private Dictionary<string, string> userListDictionary = new Dictionary<string, string>();

    /// <summary>
    /// Initializes a new instance of the <see cref="CtrlStructParameters"/> class.
    /// </summary>
    public CtrlStructParameters()
    {
      // Starts with an empty model; DeserializeFromInlineFormParameters fills it before the form
      // is built.
      Terms = new List<TermStructure>();
    }

    /// <summary>
    /// Gets a list of unique keys to identify the inline form fields to an operator
    /// </summary>
    public List<string> OpKeys => opKeys;

    /// <summary>
    /// Gets or sets a list of terms
    /// </summary>
    public List<TermStructure> Terms { get; set; }

    /// <summary>
    /// Operand keys as strings, kept in step with usedKeys when operands are inserted or deleted.
    /// It stays null until DeserializeFromInlineFormParameters or ResetTermAndOpKeys sets it, and
    /// the insert methods add to it.
    /// </summary>
    private List<string> opKeys;
    /// <summary>
    /// Term keys as strings. New keys are appended at the end, whatever position the term takes in
    /// Terms, and RemoveAllConditionFields walks a copy of this list to delete each term.
    /// </summary>
    private List<string> termKeys;
    /// <summary>
    /// Command provider kept by InitializeSoftKeyBars, so that CycleListAction can later swap the
    /// list-mode command without being passed the provider.
    /// </summary>
    private CommandProvider Commands;
    private UserAccessProvider userAccess;
    /// <summary>
    /// Message catalog used to report the operand limit and validation failures. It is set by
    /// AddConditionFields, so the add actions and Validate rely on that call having run first.
    /// </summary>
    private Messages messages;

    /// <summary>
    /// Form being edited. AddConditionFields sets it, and every insert, delete and callback method
    /// uses it to find fields by key or index.
    /// </summary>
    private InlineFormGenerator inlineFormGenerator;

    /// <summary>
    /// Every numeric key in use, terms and operands together. GetNextUnusedKey picks new keys from
    /// its gaps, so removing a key here lets that key be reused.
    /// </summary>
    private List<int> usedKeys;
    /// <summary>
    /// Number of operands currently on the form. It is counted while building fields, raised by
    /// InsertIlfFieldsForOperand and lowered once per removed operand.
    /// </summary>
    private int opCount;
    /// <summary>
    /// Upper bound of the index field for inputs and outputs; the other variable kinds get fixed
    /// bounds in OnSysVarFieldChanged.
    /// </summary>
    private int numInOut;
    private IUserText userText;
    /// <summary>
    /// Soft key bar provider kept by InitializeSoftKeyBars for CycleListAction.
    /// </summary>
    private SoftKeyBarProvider SoftKeyBars;

    /// <summary>
    /// Command keys for the soft keys. Each is registered with an action in InitializeSoftKeyBars
    /// and looked up again by the same string when a bar's slot is replaced.
    /// </summary>
    public static readonly string AddAndOpSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.AddAndOp";
    public static readonly string AddAndTermSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.AddAndTerm";
    public static readonly string AddOrOpSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.AddOrOp";
    public static readonly string AddOrTermSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.AddOrTerm";
    public static readonly string AddXOrOpSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.AddXOrOp";
    public static readonly string AddXOrTermSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.AddXOrTerm";
    public static readonly string CanChangeIoNameString = "HMIFeatures.ChangeIoName";
    public static readonly string ContFieldString = "cont";
    public static readonly string DeleteOperandSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.DeleteOperand";
    public static readonly string DeleteTermSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.DeleteTerm";
    public static readonly string IoFieldString = "io";
    public static readonly string IoNameFieldString = "ioName";
    public static readonly string LongTextSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.LongText";
    public static readonly string OpenSystemListSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.OpenSystemList";
    public static readonly string OpenUserListSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.OpenUserList";
    public static readonly string OpenFreeFieldSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.ShowFreeField";
    /// <summary>
    /// Identifiers of the soft key bars built from those commands; ShowSoftKeyBar picks among them
    /// by the prefix of the focused field's key.
    /// </summary>
    public static readonly string SoftKeyBarAddOp = "BelneVel.BasisTech.InlineForms.Logics.IfThen.SKBAddOp";
    public static readonly string SoftKeyBarAddTerm = "BelneVel.BasisTech.InlineForms.Logics.IfThen.SKBAddTerm";
    public static readonly string SoftKeyBarDelElse = "BelneVel.BasisTech.InlineForms.Logics.IfThen.SKBDelElse";
    public static readonly string SoftKeyBarDelOp = "BelneVel.BasisTech.InlineForms.Logics.IfThen.SKBDelOp";
    public static readonly string SoftKeyBarLongText = "BelneVel.BasisTech.InlineForms.Logics.IfThen.SKBLongText";
    public static readonly string SoftKeyBarUserList = "BelneVel.BasisTech.InlineForms.Logics.IfThen.SKBUserList";

    /// <summary>
    /// Optional XML file read by ReadUserListConfig; when it is absent the user list stays empty.
    /// </summary>
    private static readonly string UserListConfigFilePath = @"C:\KRC\USER\WaitForUserList.xml";

    /// <summary>
    /// Add one or more Conditions to the InlineForm
    /// </summary>
    /// <param name="ilfGenerator"> The given ilf generator </param>
    /// <param name="userAccess"> The user access provider </param>
    /// <param name="numInOut"> The number of inputs/outputs </param>
    /// <param name="userText"> The user text language file for the app </param>
    /// <param name="messages"> The messages catalog for the app </param>
    public void AddConditionFields(InlineFormGenerator ilfGenerator, UserAccessProvider userAccess, int numInOut, IUserText userText, Messages messages)
    {
      // Keeps the providers for later use by the callbacks, the soft-key actions and Validate, so
      // this must run before any of them.
      inlineFormGenerator = ilfGenerator;
      this.userAccess = userAccess;
      this.numInOut = numInOut;
      this.userText = userText;
      this.messages = messages;

      // Key bookkeeping is rebuilt from Terms on every call, so keys the model already holds are
      // never handed out again by GetNextUnusedKey.
      usedKeys = new List<int>();
      opCount = 0;
      foreach (var term in Terms)
      {
        // Keys are numeric strings parsed with the invariant culture; a non-numeric key makes
        // int.Parse throw.
        var termKey = int.Parse(term.Key, System.Globalization.CultureInfo.InvariantCulture);
        usedKeys.Add(termKey);

        // Only terms joined to a previous one carry a logic operator field. A term whose
        // OperandType is None, such as the default first term, starts with its negation field.
        if (term.OperandType != OperandType.None)
        {
          // Each field key is an identifier prefix plus the term or operand key. The callbacks
          // strip the prefix again to find the model object, so a key has to be unique among terms
          // and operands together.
          InlineFormListField operand = ilfGenerator.AddListField(CtrlParamIdentifiers.CtrlStructLogicTermParamIdentifier + term.Key, operandDictionary, OnOperandChanged);

          // Set the current data in page parameters
          operand.Value = term.OperandType.ToString().ToUpper();
        }

        // Create negation value
        InlineFormListField negation = ilfGenerator.AddListField(CtrlParamIdentifiers.CtrlStructNotTermParamIdentifier + term.Key, opNotDictionary, OnNegationFieldChanged);

        // Set the current data in page parameters
        negation.Value = term.Negated ? "NOT" : "NONOT";

        // Bracket labels are keyed by term key; InsertTerm and DeleteOperandGroupOrTerm find the
        // closing one by name to learn where a term ends on the form.
        ilfGenerator.AddLabel(CtrlParamIdentifiers.CtrlStructLeftRoundBracketParamIdentifier + term.Key, "(");
        // Per operand the layout is an optional operator field followed by a group holding
        // negation, variable, index, name and condition fields. The delete, long-text and list
        // actions rely on that layout when they step from the focused index.
        foreach (var operand in term.Operands)
        {
          termKey = int.Parse(operand.Key, System.Globalization.CultureInfo.InvariantCulture);
          usedKeys.Add(termKey);

          // Create operand value
          if (operand.Operand != OperandType.None)
          {
            // Only operands joined to the one before get an operator field. Deleting an operand
            // starts from this field, which DeleteOperandGroupOrTerm expects to be directly
            // followed by its group.
            InlineFormListField operationField = ilfGenerator.AddListField(CtrlParamIdentifiers.CtrlStructOpParamIdentifier + operand.Key, operandDictionary, OnOperandChanged);

            // Set the current data in page parameters
            operationField.Value = operand.Operand.ToString().ToUpper();
          }

          // Create negation values
          InlineFormGroup groupMain = ilfGenerator.AddGroup(CtrlParamIdentifiers.CtrlStructOpGroupParamIdentifier + operand.Key);

          // Negation
          InlineFormListField negationField = groupMain.AddListField(CtrlParamIdentifiers.CtrlStructNotParamIdentifier + operand.Key, opNotDictionary, OnNegationFieldChanged);

          // Set the current data in page parameters
          negationField.Value = operand.Negated ? "NOT" : "NONOT";

          // SysVar
          InlineFormListField sysVarField = groupMain.AddListField(CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier + operand.Key, operand.IsUserList ? userListDictionary : sysVarDictionary, OnSysVarFieldChanged);

          // Set the current data in page parameters
          sysVarField.Value = operand.SysVar;

          // Index
          InlineFormIntField indexField = groupMain.AddIntField(CtrlParamIdentifiers.CtrlStructIndexParamIdentifier + operand.Key, 1, numInOut, operand.Index, OnIndexFieldChanged);

          // The name shown next to the index is read from the user text configuration by variable
          // kind, so IN with index 5 reads label IN_5 of section IO. A user-list or free-text
          // operand matches no case and gets an empty name.
          string indexName = string.Empty;
          switch (operand.SysVar)
          {
            case "IN":
              indexName = GetNameOfInput(operand.Index);
              break;
            case "OUT":
              indexName = GetNameOfOutput(operand.Index);
              break;
            case "CYCFLAG":
              indexName = GetNameOfCycflag(operand.Index);
              break;
            case "TIMER":
              indexName = GetNameOfTimer(operand.Index);
              break;
            case "FLAG":
              indexName = GetNameOfFlag(operand.Index);
              break;
          }

          // Name
          InlineFormTextField indexNameField = groupMain.AddTextField(CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier + operand.Key, indexName, OnIndexNameFieldChanged);
          // Editing names needs the same right that CanChangeIoNameString names.
          indexNameField.IsEnabled = userAccess.HasRights("HMIFeatures.ChangeIoName");
          // The model takes the freshly read name, replacing any name stored with the parameters,
          // so UpdateLongTexts later writes back what the form shows.
          operand.IndexName = indexName;

          // Condition
          InlineFormTextField conditionField = groupMain.AddTextField(CtrlParamIdentifiers.CtrlStructConditionParamIdentifier + operand.Key, operand.Condition, OnConditionFieldChanged);
          // User-list operands show the variable and condition fields but hide index and name.
          // Free-text operands show only the condition, which matches GetTheCondition emitting the
          // condition text alone for them.
          if (operand.IsUserList || operand.IsFreeText)
          {
            indexField.IsVisible = false;
            indexNameField.IsVisible = false;
            conditionField.IsVisible = true;
            if (operand.IsFreeText)
            {
              sysVarField.IsVisible = false;
              negationField.IsVisible = false;
            }
          }
          else
          {
            indexField.IsVisible = true;
            indexNameField.IsVisible = true;
            conditionField.IsVisible = false;
          }

          // Counts operands for the maxOperands check in AddOperand and AddTerm.
          opCount++;
        }
        ilfGenerator.AddLabel(CtrlParamIdentifiers.CtrlStructRightRoundBracketParamIdentifier + term.Key, ")");
      }
    }

    /// <summary>
    /// Fills the memberfields from the inlineformparameters and the moduleparameters and the GlobalCache
    /// </summary>
    /// <param name="parameters"> The given inline form parameters </param>
    /// <param name="moduleParameters"> The given module parameters </param>
    /// <param name="globalCache"> The required global cache </param>
    public void DeserializeFromInlineFormParameters(InlineFormParameters parameters, ModuleParameters moduleParameters, GlobalCache globalCache)
    {
      // The model is rebuilt from scratch, so earlier terms are dropped even when defaults are
      // used.
      Terms.Clear();

      // Use default values
      if (parameters == null || parameters.Count == 0)
      {
        // Without stored parameters the form falls back to a single term "1" holding operand "2",
        // the same keys that ResetTermAndOpKeys and GetDefaultOperand use.
        termKeys = new List<string> { { "1" } };
        opKeys = new List<string> { { "2" } };

        GetDefaultIfThenParams();

        return;
      }

      // The stored key lists are comma-separated strings, defaulting to "1" and "2" when absent.
      string termsInitJV = ParameterHelper.GetInitialValue<string>(CtrlParamIdentifiers.CtrlStructTermNumbersParamIdentifier, parameters, moduleParameters, globalCache, "1");
      string operatorsInitJV = ParameterHelper.GetInitialValue<string>(CtrlParamIdentifiers.CtrlStructOpNumbersParamIdentifier, parameters, moduleParameters, globalCache, "2");

      string termsString = termsInitJV.DecodeParameter();
      string operatorsString = operatorsInitJV.DecodeParameter();

      // Splitting and trimming turns "2, 4,5" into ["2", "4", "5"]; these lists become the live
      // termKeys and opKeys.
      var opLogic = operatorsString.Split(',').Select(s => s.Trim()).ToList();
      var opTerms = termsString.Split(',').Select(s => s.Trim()).ToList();

      termKeys = opTerms;
      opKeys = opLogic;

      foreach (string term in termKeys)
      {
        // Term restore
        var condTerm = new TermStructure();

        // Logic operator of the term. Parsing ignores case, and text that is not an OperandType
        // name leaves OperandType.None.
        string logicOpString = ParameterHelper.GetInitialValue<string>(CtrlParamIdentifiers.CtrlStructLogicTermParamIdentifier + term, parameters, moduleParameters, globalCache, "None");
        bool termNegOpString = ParameterHelper.GetInitialValue<bool>(CtrlParamIdentifiers.CtrlStructNotParamIdentifier + term, parameters, moduleParameters, globalCache, false);

        OperandType logicOp;
        bool tryLogicOp = Enum.TryParse(logicOpString, true, out logicOp);

        condTerm.Key = term;
        condTerm.OperandType = tryLogicOp ? logicOp : OperandType.None;
        condTerm.Negated = termNegOpString;

        // Every operand key is tried against every term, because an operand's parameters are
        // stored under its own key plus ".Term" and the term key. Only keys with an operator
        // parameter for this term become its operands; for term "3" and opKeys ["2", "4"] it looks
        // for the operator identifier followed by "2.Term3" and "4.Term3".
        foreach (var execOp in opKeys)
        {
          if (parameters.ContainsKey($"{CtrlParamIdentifiers.CtrlStructOpParamIdentifier}{execOp}.Term{term}"))
          {
            var condOperand = new OperandStructure();
            string operatorString = ParameterHelper.GetInitialValue<string>($"{CtrlParamIdentifiers.CtrlStructOpParamIdentifier}{execOp}.Term{term}", parameters, moduleParameters, globalCache, "None");
            bool negOperatorString = ParameterHelper.GetInitialValue<bool>($"{CtrlParamIdentifiers.CtrlStructNotParamIdentifier}{execOp}.Term{term}", parameters, moduleParameters, globalCache, false);
            string sysVarString = ParameterHelper.GetInitialValue<string>($"{CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier}{execOp}.Term{term}", parameters, moduleParameters, globalCache, string.Empty);
            int indexInt = ParameterHelper.GetInitialValue<int>($"{CtrlParamIdentifiers.CtrlStructIndexParamIdentifier}{execOp}.Term{term}", parameters, moduleParameters, globalCache, 1);
            string indexNameString = ParameterHelper.GetInitialValue<string>($"{CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier}{execOp}.Term{term}", parameters, moduleParameters, globalCache, string.Empty);

            OperandType operatorObject;
            bool tryOperatorObject = Enum.TryParse(operatorString, true, out operatorObject);

            condOperand.Key = execOp;
            condOperand.Operand = tryOperatorObject ? operatorObject : OperandType.None;
            condOperand.Negated = negOperatorString;
            condOperand.SysVar = sysVarString;
            condOperand.Index = indexInt;
            condOperand.IndexName = indexNameString;
            // The mode comes from the variable text. Empty text means free text, a name in
            // sysVarDictionary means a system operand, and anything else is taken as a user-list
            // entry.
            if (string.IsNullOrEmpty(condOperand.SysVar))
            {
              condOperand.IsUserList = false;
              condOperand.IsFreeText = true;
            }
            else if (sysVarDictionary.ContainsKey(condOperand.SysVar))
            {
              condOperand.IsUserList = false;
              condOperand.IsFreeText = false;
            }
            else
            {
              condOperand.IsUserList = true;
              condOperand.IsFreeText = false;
            }
            condOperand.Condition = ParameterHelper.GetInitialValue<string>($"{CtrlParamIdentifiers.CtrlStructConditionParamIdentifier}{execOp}.Term{term}", parameters, moduleParameters, globalCache, string.Empty);

            condTerm.Operands.Add(condOperand);
          }
          else if (term == "1" && execOp == "2")
          {
            condTerm.Operands.Add(GetDefaultOperand());
          }
        }

        Terms.Add(condTerm);
      }
    }

    /// <summary>
    /// Generates the condition string from the memberfields
    /// </summary>
    /// <returns> The generated condition string </returns>
    public string GetTheCondition()
    {
      // Each term is emitted as an optional logic word, an optional NOT and its operands in
      // brackets, with every token led by a space. Take a term without a logic operator holding IN
      // index 3, then an AND term that is negated and holds TIMER 2 and an OR NOT FLAG 7. The
      // result is " ( $IN[3] ) AND NOT ( $TIMER_FLAG[2] OR NOT $FLAG[7] )".
      StringBuilder condition = new StringBuilder();
      foreach (var term in Terms)
      {
        if (term.OperandType != OperandType.None)
        {
          condition.Append(" ");
          condition.Append(term.OperandType.ToString().ToUpper());
        }

        if (term.Negated)
        {
          condition.Append(" NOT");
        }

        condition.Append(" (");
        foreach (var operand in term.Operands)
        {
          if (operand.Operand != OperandType.None)
          {
            condition.Append(" ");
            condition.Append(operand.Operand.ToString().ToUpper());
          }

          if (operand.Negated)
          {
            condition.Append(" NOT");
          }

          // User-list operands are written as the variable name directly followed by the condition
          // text, and free-text operands as the condition text alone. Neither gets the $ prefix or
          // an index.
          if (operand.IsUserList || operand.IsFreeText)
          {
            condition.Append(" ");
            if (operand.IsUserList)
            {
              condition.Append(operand.SysVar);
            }
            condition.Append(operand.Condition);
          }
          else
          {
            condition.Append(" $");
            condition.Append(operand.SysVar);
            // Timer operands are emitted as the TIMER_FLAG variable with the same index.
            if (operand.SysVar == ("TIMER"))
            {
              condition.Append("_FLAG");
            }

            condition.Append("[");
            condition.Append(operand.Index);
            condition.Append("]");
          }
        }

        condition.Append(" )");
      }

      return condition.ToString();
    }

    /// <summary>
    /// Initializes the SoftKeyBars of the InlineForm
    /// </summary>
    /// <param name="commands"> The Command Provider of the app </param>
    /// <param name="softKeyBars"> The SoftKeyBar Provider of the app </param>
    public void InitializeSoftKeyBars(CommandProvider commands, SoftKeyBarProvider softKeyBars)
    {
      // COMMANDS - INSERT TERMS
      commands.AddCommand(AddAndTermSKBKey, "BasisTech#AddAndTerm", AddAndTermAction);
      commands.AddCommand(AddOrTermSKBKey, "BasisTech#AddOrTerm", AddOrTermAction);
      commands.AddCommand(AddXOrTermSKBKey, "BasisTech#AddXOrTerm", AddXOrTermAction);

      // SoftKeyBarDelElse offers the same three term commands as SoftKeyBarAddTerm.
      softKeyBars.AddSoftKeyBar(SoftKeyBarAddTerm, null, null, AddAndTermSKBKey, AddOrTermSKBKey, AddXOrTermSKBKey);
      softKeyBars.AddSoftKeyBar(SoftKeyBarDelElse, null, null, AddAndTermSKBKey, AddOrTermSKBKey, AddXOrTermSKBKey);

      // COMMANDS - INSERT OPERATORS
      commands.AddCommand(AddAndOpSKBKey, "BasisTech#AddAndOp", AddAndOpAction);
      commands.AddCommand(AddOrOpSKBKey, "BasisTech#AddOrOp", AddOrOpAction);
      commands.AddCommand(AddXOrOpSKBKey, "BasisTech#AddXOrOp", AddXOrOpAction);

      softKeyBars.AddSoftKeyBar(SoftKeyBarAddOp, null, null, AddAndOpSKBKey, AddOrOpSKBKey, AddXOrOpSKBKey);

      // COMMANDS - SHOW LIST(S)
      commands.AddCommand(OpenSystemListSKBKey, "BasisTech#SystemList", CycleListAction);
      // All three list commands run CycleListAction, which advances the mode whichever of them was
      // pressed; the keys differ only in the text they show.
      commands.AddCommand(OpenUserListSKBKey, "BasisTech#UserList", CycleListAction);
      commands.AddCommand(OpenFreeFieldSKBKey, "BasisTech#FreeField", CycleListAction);

      // The list bar starts with the free-field command. ShowSoftKeyBar and CycleListAction later
      // replace its slot 3 command with the one naming the next mode.
      softKeyBars.AddSoftKeyBar(SoftKeyBarUserList, null, OpenFreeFieldSKBKey, null, null, null);

      // COMMANDS - SHOW LONGTEXT
      commands.AddCommand(LongTextSKBKey, "BasisTech#LongText", LongTextAction);

      softKeyBars.AddSoftKeyBar(SoftKeyBarLongText, null, null, LongTextSKBKey, null, null);

      // COMMANDS - SHOW DELETE TERM- Soft keybar
      commands.AddCommand(DeleteTermSKBKey, "BasisTech#DeleteTerm", DeleteAction);

      // COMMANDS - SHOW DELETE OPERAND - Soft keybar
      commands.AddCommand(DeleteOperandSKBKey, "BasisTech#DeleteOperand", DeleteAction);

      // Both delete commands share DeleteAction. ShowSoftKeyBar puts the term or the operand
      // variant into slot 6 of this bar, depending on the focused field.
      softKeyBars.AddSoftKeyBar(SoftKeyBarDelOp, null, null, null, null, DeleteOperandSKBKey);

      // Stored so CycleListAction can update the list bar later; until this runs, both are null.
      Commands = commands;
      SoftKeyBars = softKeyBars;
    }

    /// <summary>
    /// Reads the user list config file
    /// </summary>
    /// <returns> A structure of user list parameters </returns>
    public ConfigWaitForUserList ReadUserListConfig()
    {
      // The user list is cleared first, so a missing or unusable file leaves it empty and the list
      // mode is skipped.
      userListDictionary.Clear();

      if (File.Exists(UserListConfigFilePath))
      {
        var doc = new XmlDocument();
        doc.Load(UserListConfigFilePath);

        // A file without a /Config/WaitForUserList element yields an empty configuration and no
        // user list.
        if (doc.SelectSingleNode("/Config/WaitForUserList") == null)
        {
          return new ConfigWaitForUserList();
        }

        var xmldoc = doc.OuterXml;
        // The whole document is deserialized into Config through SerializeHelper, and a null
        // result counts as no configuration.
        var config = SerializeHelper.Deserialize<Config>(xmldoc);

        if (config == null)
        {
          return new ConfigWaitForUserList();
        }

        if (config.WaitForUserList?.ListParam != null)
        {
          foreach (var itemsUserList in config.WaitForUserList.ListParam)
          {
            // Each item serves as both key and shown value; Dictionary.Add throws when an item
            // repeats.
            userListDictionary.Add(itemsUserList.Item, itemsUserList.Item);
          }
        }

        // OperandLevels is text, and only a value that int.TryParse accepts replaces maxOperands.
        // "20" sets the limit to 20, while an empty or non-numeric value keeps the current limit.
        if (config.WaitForUserList != null && int.TryParse(config.WaitForUserList.OperandLevels, out var userSetOperandLevels))
        {
          maxOperands = userSetOperandLevels;
        }

        return config.WaitForUserList;
      }
      return new ConfigWaitForUserList();
    }

    /// <summary>
    /// Reset all existing keys for terms and operands
    /// </summary>
    public void ResetTermAndOpKeys()
    {
      // Restores the default key lists that match GetDefaultIfThenParams; usedKeys is left as it
      // is.
      termKeys = new List<string> { { "1" } };
      opKeys = new List<string> { { "2" } };
    }

    /// <summary>
    /// Shows the given soft key bar
    /// </summary>
    /// <param name="key"> The current key </param>
    /// <param name="tpValue"> The current property value </param>
    /// <param name="commands"> The given command provider </param>
    /// <param name="softKeyBars"> The given softkeybar provider </param>
    public void ShowSoftKeyBar(string key, string tpValue, CommandProvider commands, SoftKeyBarProvider softKeyBars)
    {
      // The checks are independent, so every prefix the key starts with shows its own bar.
      if (key.StartsWith(CtrlParamIdentifiers.CtrlStructNotTermParamIdentifier))
      {
        softKeyBars[SoftKeyBarAddTerm].Show();
      }

      if (key.StartsWith(CtrlParamIdentifiers.CtrlStructNotParamIdentifier))
      {
        softKeyBars[SoftKeyBarAddOp].Show();
      }

      // Because && binds tighter than ||, this matches any variable field, or a condition field
      // whose value is in neither dictionary.
      if (key.StartsWith(CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier) || key.StartsWith(CtrlParamIdentifiers.CtrlStructConditionParamIdentifier) && !(sysVarDictionary.ContainsKey(tpValue) || userListDictionary.ContainsKey(tpValue)))
      {
        // The soft key offers the mode the next CycleListAction press switches to. A system value
        // leads to the free field and a user-list value to the system list. Anything else leads to
        // the user list, or to the system list when no user list is loaded.
        var listSelector = OpenUserListSKBKey;
        if (sysVarDictionary.ContainsKey(tpValue))
        {
          listSelector = OpenFreeFieldSKBKey;
        }
        else if (userListDictionary.ContainsKey(tpValue))
        {
          listSelector = OpenSystemListSKBKey;
        }

        if (listSelector == OpenUserListSKBKey && userListDictionary.Count < 1)
        {
          listSelector = OpenSystemListSKBKey;
        }

        softKeyBars[SoftKeyBarUserList].SetCommandAt(3, commands[listSelector], keyEvent: true);
        softKeyBars[SoftKeyBarUserList].Show();
      }

      if (key.StartsWith(CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier))
      {
        softKeyBars[SoftKeyBarLongText].Show();
      }

      // Logic and operator fields share the delete bar. Slot 6 gets the term or the operand delete
      // command, so that DeleteAction runs with focus on the matching field.
      if (key.StartsWith(CtrlParamIdentifiers.CtrlStructLogicTermParamIdentifier))
      {
        softKeyBars[SoftKeyBarDelOp].SetCommandAt(6, commands[DeleteTermSKBKey], keyEvent: true);
        softKeyBars[SoftKeyBarDelOp].Show();
      }

      if (key.StartsWith(CtrlParamIdentifiers.CtrlStructOpParamIdentifier))
      {
        softKeyBars[SoftKeyBarDelOp].SetCommandAt(6, commands[DeleteOperandSKBKey], keyEvent: true);
        softKeyBars[SoftKeyBarDelOp].Show();
      }

      if (key.StartsWith(CtrlParamIdentifiers.CtrlStructContParamIdentifier))
      {
        softKeyBars["Default"].Show();
      }
    }

    /// <summary>
    /// Resets all long texts according to the value of their input
    /// </summary>
    public void UpdateLongTexts()
    {
      // Writes each system operand's name back to the user text configuration under the same
      // section and label the GetNameOf methods read. For OUT with index 2, the name goes to label
      // OUT_2 in section IO. Operands whose variable is not a system kind are skipped.
      foreach (var term in Terms)
      {
        foreach (var operand in term.Operands)
        {
          switch (operand.SysVar)
          {
            case "IN":
              SetNameOfInput(operand.Index, operand.IndexName);
              break;
            case "OUT":
              SetNameOfOutput(operand.Index, operand.IndexName);
              break;
            case "TIMER":
              SetNameOfTimer(operand.Index, operand.IndexName);
              break;
            case "FLAG":
              SetNameOfFlag(operand.Index, operand.IndexName);
              break;
            case "CYCFLAG":
              SetNameOfCycflag(operand.Index, operand.IndexName);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Validation call of type UserList
    /// </summary>
    /// <param name="variables"> variables provider </param>
    /// <returns> validation success </returns>
    public bool Validate(VariableProvider variables)
    {
      foreach (var term in Terms)
      {
        foreach (var operand in term.Operands)
        {
          // Only user-list operands are checked. Free-text operands leave through continue, and
          // system operands are skipped by this if.
          if (operand.IsUserList || operand.IsFreeText)
          {
            bool? boolValue = null;
            string error = null;
            string operand2Validate = string.Empty;
            if (operand.IsUserList)
            {
              // The variable read is the user-list name joined to its condition text, the same way
              // GetTheCondition writes it.
              operand2Validate = $"{operand.SysVar}{operand.Condition}";
            }
            if (operand.IsFreeText)
            {
              continue;
            }

            // An exception from the variable read becomes a validation failure. Its message, minus
            // the leading access-error phrase, is shown to the user.
            try
            {
              boolValue = variables.GetBoolVariable(null, operand2Validate);
            }
            catch (Exception ex)
            {
              boolValue = null;
              error = ex.Message.Replace(@"Error accessing variable ", string.Empty);
            }

            // The first operand that yields no boolean stops validation with false. True is
            // returned only after every user-list operand has read a value.
            if (boolValue == null)
            {
              messages.ShowMessage("ErrorSplineCondStopConditionInvalid", $": {error}");
              return false;
            }
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Builds the one-term default: term "1" with no logic operator, holding the default operand
    /// "2". usedKeys is not touched here, because AddConditionFields fills it from Terms.
    /// </summary>
    private void GetDefaultIfThenParams()
    {
      OperandStructure operand = GetDefaultOperand();
      TermStructure term = new TermStructure
      {
        Key = "1",
        Negated = false,
      };
      term.Operands.Add(operand);
      term.OperandType = OperandType.None;
      Terms.Add(term);
    }

    /// <summary>
    /// Default operand: input 1, not negated, with no operator, name or condition.
    /// DeserializeFromInlineFormParameters also uses it when term "1" lacks operand "2".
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

    /// <summary>
    /// The soft-key actions map each command to AddOperand or AddTerm with the logic operator the
    /// new item is joined by; the object array is not used.
    /// </summary>
    private void AddAndOpAction(object[] objects)
    {
      AddOperand(OperandType.And);
    }

    private void AddAndTermAction(object[] objects)
    {
      AddTerm(OperandType.And);
    }

    /// <summary>
    /// Inserts a new operand directly after the focused field, unless opCount has already reached
    /// maxOperands. The focused child's key tells InsertOperandGroup which operand the new one
    /// follows.
    /// </summary>
    private void AddOperand(OperandType operandType)
    {
      if (opCount >= maxOperands)
      {
        messages.ShowMessage("MaximumOperandsReached");
        return;
      }

      int focusIndex = inlineFormGenerator.GetFocusedFieldOrGroupIndex();

      ChildBase focusChild = inlineFormGenerator.GetChildByIndex(focusIndex);

      // Refresh is suspended while several fields are inserted and resumed afterwards, so the form
      // redraws once.
      inlineFormGenerator.SuspendRefreshInlineForm();

      InsertOperandGroup(focusIndex + 1, focusChild.Key, operandType);

      inlineFormGenerator.ResumeRefreshInlineForm();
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
    /// Checks the operand limit too, because every new term brings one operand with it. The focused
    /// child's key identifies the term after which the new one goes.
    /// </summary>
    private void AddTerm(OperandType operandType)
    {
      if (opCount >= maxOperands)
      {
        messages.ShowMessage("MaximumOperandsReached");
        return;
      }

      int focusIndex = inlineFormGenerator.GetFocusedFieldOrGroupIndex();

      ChildBase focusChild = inlineFormGenerator.GetChildByIndex(focusIndex);

      inlineFormGenerator.SuspendRefreshInlineForm();

      // Unlike AddOperand, no shifted index is passed, because InsertTerm places the new fields
      // from the closing bracket of the focused term.
      InsertTerm(focusIndex, focusChild.Key, operandType);

      inlineFormGenerator.ResumeRefreshInlineForm();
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
    /// Deletes whatever the focused field belongs to. DeleteOperandGroupOrTerm decides between term
    /// and operand from the key prefix, and a focused field of any other kind removes nothing.
    /// </summary>
    private void DeleteAction(object[] obj)
    {
      var focusIndex = inlineFormGenerator.GetFocusedFieldOrGroupIndex();
      var focusChild = inlineFormGenerator.GetChildByIndex(focusIndex);

      inlineFormGenerator.SuspendRefreshInlineForm();

      DeleteOperandGroupOrTerm(focusIndex, focusChild.Key);

      inlineFormGenerator.ResumeRefreshInlineForm();
    }

    /// <summary>
    /// Removes a term or an operand from both the form and the model, and releases its keys. A term
    /// is matched by its logic field, or by its negation field only when allowRemovingOfLastTerm is
    /// set. That flag lets RemoveAllConditionFields delete a term that has no logic field.
    /// </summary>
    private void DeleteOperandGroupOrTerm(int focusIndex, string key, bool allowRemovingOfLastTerm = false)
    {
      if (key.StartsWith(CtrlParamIdentifiers.CtrlStructLogicTermParamIdentifier))
      {
        var termKey = key.Replace(CtrlParamIdentifiers.CtrlStructLogicTermParamIdentifier, string.Empty);
        var bracketCloseKey = CtrlParamIdentifiers.CtrlStructRightRoundBracketParamIdentifier + termKey;
        var bracketClosingChild = inlineFormGenerator.GetChildByName(bracketCloseKey);
        var bracketClosingIndex = inlineFormGenerator.GetIndexOfChild(bracketClosingChild);
        // Removes every child from the term's closing bracket back to the focused field, highest
        // index first, so each removal leaves the lower indices valid. For a term spanning indices
        // 4 to 9, children 9, 8 and so on down to 4 are removed.
        for (var index = bracketClosingIndex; index >= focusIndex; index--)
        {
          var term = inlineFormGenerator.GetChildByIndex(index);
          inlineFormGenerator.RemoveIlfField(term);
        }

        TermStructure foundTerm = null;
        foreach (var condTerm in Terms)
        {
          if (condTerm.Key == termKey)
          {
            foundTerm = condTerm;
            break;
          }
        }

        if (foundTerm != null)
        {
          // Each operand of the term gives back its key and lowers opCount, which frees room under
          // the operand limit again.
          foreach (var operand in foundTerm.Operands)
          {
            usedKeys.Remove(int.Parse(operand.Key, System.Globalization.CultureInfo.InvariantCulture));
            opKeys.Remove(operand.Key);
            opCount--;
          }

          usedKeys.Remove(int.Parse(foundTerm.Key, System.Globalization.CultureInfo.InvariantCulture));
          termKeys.Remove(foundTerm.Key);

          Terms.Remove(foundTerm);
        }
      }
      else if (allowRemovingOfLastTerm && key.StartsWith(CtrlParamIdentifiers.CtrlStructNotTermParamIdentifier))
      {
        var termKey = key.Replace(CtrlParamIdentifiers.CtrlStructNotTermParamIdentifier, string.Empty);
        var bracketCloseKey = CtrlParamIdentifiers.CtrlStructRightRoundBracketParamIdentifier + termKey;
        var bracketClosingChild = inlineFormGenerator.GetChildByName(bracketCloseKey);
        var bracketClosingIndex = inlineFormGenerator.GetIndexOfChild(bracketClosingChild);
        for (var index = bracketClosingIndex; index >= focusIndex; index--)
        {
          var term = inlineFormGenerator.GetChildByIndex(index);
          inlineFormGenerator.RemoveIlfField(term);
        }

        TermStructure foundTerm = null;
        foreach (var condTerm in Terms)
        {
          if (condTerm.Key == termKey)
          {
            foundTerm = condTerm;
            break;
          }
        }

        if (foundTerm != null)
        {
          foreach (var operand in foundTerm.Operands)
          {
            usedKeys.Remove(int.Parse(operand.Key, System.Globalization.CultureInfo.InvariantCulture));
            opKeys.Remove(operand.Key);
            opCount--;
          }

          usedKeys.Remove(int.Parse(foundTerm.Key, System.Globalization.CultureInfo.InvariantCulture));
          termKeys.Remove(foundTerm.Key);

          Terms.Remove(foundTerm);
        }
      }
      else if (key.StartsWith(CtrlParamIdentifiers.CtrlStructOpParamIdentifier))
      {
        // An operator field is followed by its operand group. The group at focusIndex + 1 is
        // removed first, then the operator field at focusIndex.
        for (var index = 1; index >= 0; index--)
        {
          var child = inlineFormGenerator.GetChildByIndex(focusIndex + index);
          inlineFormGenerator.RemoveIlfField(child);
        }

        var opKey = key.Replace(CtrlParamIdentifiers.CtrlStructOpParamIdentifier, string.Empty);

        OperandStructure foundOp = null;
        var found = false;
        foreach (var condTerm in Terms)
        {
          foreach (var condOperator in condTerm.Operands)
          {
            if (condOperator.Key == opKey)
            {
              foundOp = condOperator;
              found = true;
              break;
            }
          }

          // Once the operand is found, its key is released and it is dropped from its term; the
          // search stops there.
          if (found)
          {
            usedKeys.Remove(int.Parse(foundOp.Key, System.Globalization.CultureInfo.InvariantCulture));
            opKeys.Remove(foundOp.Key);

            condTerm.Operands.Remove(foundOp);

            opCount--;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Names live in the user text configuration. Cycle flags are stored under section NOTICE with
    /// label NOTICETEXT plus the number, and flags under FLAG with FLAGTEXT plus the number.
    /// </summary>
    private string GetNameOfCycflag(int number)
    {
      var label = string.Format("NOTICETEXT{0}", number);
      return userText.GetConfigString(true, "NOTICE", label);
    }

    private string GetNameOfFlag(int number)
    {
      var label = string.Format("FLAGTEXT{0}", number);
      return userText.GetConfigString(true, "FLAG", label);
    }

    /// <summary>
    /// Inputs and outputs share section IO with labels such as IN_3 and OUT_3. Timers use section
    /// TIMER with TIMERTEXT plus the number.
    /// </summary>
    private string GetNameOfInput(int number)
    {
      var label = $"IN_{number}";
      return userText.GetConfigString(true, "IO", label);
    }

    private string GetNameOfOutput(int number)
    {
      var label = $"OUT_{number}";
      return userText.GetConfigString(true, "IO", label);
    }

    private string GetNameOfTimer(int number)
    {
      var label = $"TIMERTEXT{number}";
      return userText.GetConfigString(true, "TIMER", label);
    }

    /// <summary>
    /// Returns the smallest positive key missing from usedKeys, or one past the largest when there
    /// is no gap: {1, 2, 4} gives 3 and {1, 2, 3} gives 4. The caller must add the result to
    /// usedKeys before asking again, and usedKeys must not be empty, as Max throws on an empty
    /// list.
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
    /// Inserts a new operand's fields at one index: first the group, then, for a joined operand,
    /// the operator field at the same index. That second insert pushes the group one place on, so
    /// the operator ends up in front. The group here always offers the system variable list and
    /// hides the condition, matching the system mode of a new operand.
    /// </summary>
    private void InsertIlfFieldsForOperand(int fieldIndexToInsert, OperandStructure operand)
    {
      InlineFormGroup groupMain = inlineFormGenerator.InsertGroup(CtrlParamIdentifiers.CtrlStructOpGroupParamIdentifier + operand.Key, fieldIndexToInsert);

      InlineFormListField negation = groupMain.AddListField(CtrlParamIdentifiers.CtrlStructNotParamIdentifier + operand.Key, opNotDictionary, OnNegationFieldChanged);

      // Set the current data in page parameters
      negation.Value = operand.Negated ? "NOT" : "NONOT";

      InlineFormListField sysVarField = groupMain.AddListField(CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier + operand.Key, sysVarDictionary, OnSysVarFieldChanged);

      // Set the current data in page parameters
      sysVarField.Value = operand.SysVar;

      // Index
      groupMain.AddIntField(CtrlParamIdentifiers.CtrlStructIndexParamIdentifier + operand.Key, 1, numInOut, operand.Index, OnIndexFieldChanged);

      // Name
      var indexNameTxt = groupMain.AddTextField(CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier + operand.Key, operand.IndexName, OnIndexNameFieldChanged);
      indexNameTxt.IsEnabled = userAccess.HasRights("HMIFeatures.ChangeIoName");

      // Condition
      var conditionTxt = groupMain.AddTextField(CtrlParamIdentifiers.CtrlStructConditionParamIdentifier + operand.Key, operand.Condition, OnConditionFieldChanged);
      conditionTxt.IsVisible = false;

      if (operand.Operand != OperandType.None)
      {
        InlineFormListField orOperand = inlineFormGenerator.InsertListField(CtrlParamIdentifiers.CtrlStructOpParamIdentifier + operand.Key, fieldIndexToInsert, operandDictionary, OnOperandChanged);

        // Set the current data in page parameters
        orOperand.Value = operand.Operand.ToString().ToUpper();
      }

      // Counts the operand toward maxOperands.
      ++opCount;
    }

    /// <summary>
    /// The focused child is expected to be an operand group. Stripping the group prefix leaves the
    /// key of the operand after which the new one goes.
    /// </summary>
    private void InsertOperandGroup(int fieldIndexToInsert, string key, OperandType opType)
    {
      var termKey = key.Replace(CtrlParamIdentifiers.CtrlStructOpGroupParamIdentifier, string.Empty);

      // The key is reserved in usedKeys straight away, so a later GetNextUnusedKey call cannot
      // return it again.
      var nextKey = GetNextUnusedKey();
      usedKeys.Add(nextKey);
      opKeys.Add(nextKey.ToString(System.Globalization.CultureInfo.InvariantCulture));

      // New operands start as input 1, carrying that input's configured name.
      OperandStructure newOperand = new OperandStructure
      {
        Key = $"{nextKey.ToString(System.Globalization.CultureInfo.InvariantCulture)}",
        Operand = opType,
        Negated = false,
        SysVar = "IN",
        Index = 1,
        IndexName = GetNameOfInput(1),
        Condition = string.Empty
      };

      // position ends as the 1-based place of the found operand, which is the 0-based index just
      // after it. In operands [2, 4, 5], focusing 4 gives position 2, and Insert puts the new
      // operand between 4 and 5. Focusing 5 gives position 3, and Add appends it.
      TermStructure foundTerm = null;
      var position = 0;
      var found = false;
      foreach (var term in Terms)
      {
        position = 0;
        foreach (var operand in term.Operands)
        {
          position++;
          if (operand.Key == termKey)
          {
            foundTerm = term;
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
        if (position >= foundTerm.Operands.Count)
        {
          foundTerm.Operands.Add(newOperand);
        }
        else
        {
          foundTerm.Operands.Insert(position, newOperand);
        }
      }

      InsertIlfFieldsForOperand(fieldIndexToInsert, newOperand);
    }

    /// <summary>
    /// Adds a term after the focused term, which is identified by its negation field's key. The new
    /// term is joined by the given logic operator and comes with one operand that has no operator.
    /// </summary>
    private void InsertTerm(int focusIndex, string key, OperandType opType)
    {
      var termKey = key.Replace(CtrlParamIdentifiers.CtrlStructNotTermParamIdentifier, string.Empty);

      // Create Key for Term
      var nextKeyTerm = GetNextUnusedKey();
      // The term key is added to usedKeys before the operand key is drawn, so the two differ: with
      // usedKeys {1, 2}, the term gets 3 and the operand gets 4.
      usedKeys.Add(nextKeyTerm);
      termKeys.Add(nextKeyTerm.ToString(System.Globalization.CultureInfo.InvariantCulture));

      // Create Key for Operand
      var nextKeyOperand = GetNextUnusedKey();
      usedKeys.Add(nextKeyOperand);
      opKeys.Add(nextKeyOperand.ToString(System.Globalization.CultureInfo.InvariantCulture));

      OperandStructure newOperand = new OperandStructure
      {
        Key = $"{nextKeyOperand.ToString(System.Globalization.CultureInfo.InvariantCulture)}",
        Operand = OperandType.None,
        Negated = false,
        SysVar = "IN",
        Index = 1,
        IndexName = GetNameOfInput(1),
        Condition = string.Empty
      };

      //// Prepare new Term object
      TermStructure newTerm = new TermStructure
      {
        Key = $"{nextKeyTerm.ToString(System.Globalization.CultureInfo.InvariantCulture)}",
        OperandType = opType,
        Negated = false
      };
      newTerm.Operands.Add(newOperand);

      // Same 1-based counting as in InsertOperandGroup: position is the index just after the
      // focused term, and past the end the new term is appended.
      var position = 0;
      var found = false;
      foreach (var term in Terms)
      {
        position++;
        if (term.Key == termKey)
        {
          found = true;
          break;
        }
      }

      if (found)
      {
        if (position >= Terms.Count)
        {
          Terms.Add(newTerm);
        }
        else
        {
          Terms.Insert(position, newTerm);
        }
      }

      // All new fields go in just after the focused term's closing bracket.
      ChildBase bracketClosingChild = inlineFormGenerator.GetChildByName(CtrlParamIdentifiers.CtrlStructRightRoundBracketParamIdentifier + termKey);
      var bracketClosingIndex = inlineFormGenerator.GetIndexOfChild(bracketClosingChild) + 1;

      // Each insertion below uses the same index and pushes the earlier ones back. Inserting in
      // reverse gives the final order: logic field, negation, "(", operand group, ")".
      inlineFormGenerator.InsertLabel(CtrlParamIdentifiers.CtrlStructRightRoundBracketParamIdentifier + newTerm.Key, bracketClosingIndex, ")");

      InsertIlfFieldsForOperand(bracketClosingIndex, newOperand);

      inlineFormGenerator.InsertLabel(CtrlParamIdentifiers.CtrlStructLeftRoundBracketParamIdentifier + newTerm.Key, bracketClosingIndex, "(");

      InlineFormListField negation = inlineFormGenerator.InsertListField(CtrlParamIdentifiers.CtrlStructNotTermParamIdentifier + newTerm.Key, bracketClosingIndex, opNotDictionary, OnNegationFieldChanged);
      // Set the current data in page parameters
      negation.Value = newTerm.Negated ? "NOT" : "NONOT";

      if (newTerm.OperandType != OperandType.None)
      {
        InlineFormListField orOperand = inlineFormGenerator.InsertListField(CtrlParamIdentifiers.CtrlStructLogicTermParamIdentifier + newTerm.Key, bracketClosingIndex, operandDictionary, OnOperandChanged);

        // Set the current data in page parameters
        orOperand.Value = newTerm.OperandType.ToString().ToUpper();
      }
    }

    /// <summary>
    /// Resets the focused operand's name to the one stored in the user text configuration,
    /// discarding any edit in the name field.
    /// </summary>
    private void LongTextAction(object[] objects)
    {
      // Pending input is committed first, so the model holds the field values before they are
      // read.
      inlineFormGenerator.UpdatePendingInputs();

      var focusIndex = inlineFormGenerator.GetFocusedFieldOrGroupIndex();
      // The child just before the focused index must be an operand group; otherwise nothing
      // happens.
      if (inlineFormGenerator.GetChildByIndex(focusIndex - 1) is InlineFormGroup group)
      {
        var opKey = group.Key.Replace(CtrlParamIdentifiers.CtrlStructOpGroupParamIdentifier, string.Empty);

        inlineFormGenerator.SuspendRefreshInlineForm();

        OperandStructure currOp = null;
        var found = false;
        foreach (var term in Terms)
        {
          foreach (var execOp in term.Operands)
          {
            if (execOp.Key == opKey)
            {
              switch (execOp.SysVar)
              {
                case "IN":
                  execOp.IndexName = GetNameOfInput(execOp.Index);
                  break;
                case "OUT":
                  execOp.IndexName = GetNameOfOutput(execOp.Index);
                  break;
                case "TIMER":
                  execOp.IndexName = GetNameOfTimer(execOp.Index);
                  break;
                case "FLAG":
                  execOp.IndexName = GetNameOfFlag(execOp.Index);
                  break;
                case "CYCFLAG":
                  execOp.IndexName = GetNameOfCycflag(execOp.Index);
                  break;
              }
              currOp = execOp;
              found = true;
              break;
            }
          }

          if (found)
          {
            if (group.GetChildByName(CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier + opKey) is InlineFormTextField nameField)
            {
              nameField.Value = currOp.IndexName;
            }

            break;
          }
        }

        inlineFormGenerator.ResumeRefreshInlineForm();
      }
    }

    /// <summary>
    /// Copies the edited condition text into the operand whose key follows the condition prefix,
    /// but only when that operand's group and condition field are found on the form.
    /// </summary>
    private void OnConditionFieldChanged(ChildBase field, string oldValue, string newValue)
    {
      // Operand
      var opKey = field.Key.Replace(CtrlParamIdentifiers.CtrlStructConditionParamIdentifier, string.Empty);
      if (inlineFormGenerator.GetChildByName(CtrlParamIdentifiers.CtrlStructOpGroupParamIdentifier + opKey) is InlineFormGroup group && group.GetChildByName(CtrlParamIdentifiers.CtrlStructConditionParamIdentifier + opKey) is InlineFormTextField)
      {
        var found = false;
        foreach (var term in Terms)
        {
          foreach (var execOp in term.Operands)
          {
            if (execOp.Key == opKey)
            {
              execOp.Condition = newValue;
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
    /// When the index changes, the name field is refreshed from the configuration for the kind
    /// currently selected in the variable field, and the model takes both the new index and that
    /// name. A kind outside the switch leaves the name field as it was.
    /// </summary>
    private void OnIndexFieldChanged(ChildBase child, int oldValue, int newValue)
    {
      // Operand
      var opKey = child.Key.Replace(CtrlParamIdentifiers.CtrlStructIndexParamIdentifier, string.Empty);
      if (inlineFormGenerator.GetChildByName(CtrlParamIdentifiers.CtrlStructOpGroupParamIdentifier + opKey) is InlineFormGroup group)
      {
        if (group.GetChildByName(CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier + opKey) is InlineFormListField sysVariable && group.GetChildByName(CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier + opKey) is InlineFormTextField indexName)
        {
          string operand = sysVariable.Value;
          switch (operand)
          {
            case "IN":
              indexName.Value = GetNameOfInput(newValue);
              break;
            case "OUT":
              indexName.Value = GetNameOfOutput(newValue);
              break;
            case "CYCFLAG":
              indexName.Value = GetNameOfCycflag(newValue);
              break;
            case "TIMER":
              indexName.Value = GetNameOfTimer(newValue);
              break;
            case "FLAG":
              indexName.Value = GetNameOfFlag(newValue);
              break;
          }

          var found = false;
          foreach (var term in Terms)
          {
            foreach (var execOp in term.Operands)
            {
              if (execOp.Key == opKey)
              {
                execOp.Index = newValue;
                execOp.IndexName = indexName.Value;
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
    /// Stores the typed name in the model only; it reaches the configuration when UpdateLongTexts
    /// runs.
    /// </summary>
    private void OnIndexNameFieldChanged(ChildBase field, string oldValue, string newValue)
    {
      // Operand
      var opKey = field.Key.Replace(CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier, string.Empty);

      foreach (var term in Terms)
      {
        foreach (var execOp in term.Operands)
        {
          if (execOp.Key == opKey)
          {
            execOp.IndexName = newValue;
            return;
          }
        }
      }
    }

    /// <summary>
    /// One handler serves both term and operand negation fields. Both prefixes are stripped, and
    /// the key is checked first as a term, then among that term's operands. Selecting "NOT" sets
    /// Negated, and any other value clears it.
    /// </summary>
    private void OnNegationFieldChanged(ChildBase field, string oldValue, string newValue)
    {
      // Term or Operator
      var termKey = field.Key.Replace(CtrlParamIdentifiers.CtrlStructNotParamIdentifier, string.Empty).Replace(CtrlParamIdentifiers.CtrlStructNotTermParamIdentifier, string.Empty);
      foreach (var term in Terms)
      {
        if (term.Key == termKey)
        {
          term.Negated = newValue == ("NOT");
          return;
        }

        foreach (var Execop in term.Operands)
        {
          if (Execop.Key == termKey)
          {
            Execop.Negated = newValue == ("NOT");
            return;
          }
        }
      }
    }

    /// <summary>
    /// Shared by term logic fields and operand operator fields in the same way. The selected text
    /// is parsed ignoring case, so "OR" sets OperandType.Or, and text that is not an OperandType
    /// name makes Enum.Parse throw.
    /// </summary>
    private void OnOperandChanged(ChildBase field, string oldValue, string newValue)
    {
      // Term or Operator
      var termKey = field.Key.Replace(CtrlParamIdentifiers.CtrlStructOpParamIdentifier, string.Empty).Replace(CtrlParamIdentifiers.CtrlStructLogicTermParamIdentifier, string.Empty);
      foreach (var term in Terms)
      {
        if (term.Key == termKey)
        {
          term.OperandType = (OperandType)Enum.Parse(typeof(OperandType), newValue, true);
          return;
        }

        foreach (var execOp in term.Operands)
        {
          if (execOp.Key == termKey)
          {
            execOp.Operand = (OperandType)Enum.Parse(typeof(OperandType), newValue, true);
            return;
          }
        }
      }
    }

    /// <summary>
    /// A new variable kind also resets the index range: up to numInOut for inputs and outputs, and
    /// fixed upper bounds of 256, 64 and 1024 for cycle flags, timers and flags. The name is reread
    /// for the current index, the model is updated, and the form is refreshed. A kind outside the
    /// switch, such as a user-list entry, keeps range and name but still updates SysVar in the
    /// model.
    /// </summary>
    private void OnSysVarFieldChanged(ChildBase child, string oldValue, string newValue)
    {
      // Operand
      var opKey = child.Key.Replace(CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier, string.Empty);

      if (inlineFormGenerator.GetChildByName(CtrlParamIdentifiers.CtrlStructOpGroupParamIdentifier + opKey) is InlineFormGroup group)
      {
        if (group.GetChildByName(CtrlParamIdentifiers.CtrlStructIndexParamIdentifier + opKey) is InlineFormIntField indexValue && group.GetChildByName(CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier + opKey) is InlineFormTextField indexName)
        {
          string operand = newValue;
          switch (operand)
          {
            case "IN":
              indexValue.Max = numInOut;
              indexName.Value = GetNameOfInput(indexValue.Value);
              break;
            case "OUT":
              indexValue.Max = numInOut;
              indexName.Value = GetNameOfOutput(indexValue.Value);
              break;
            case "CYCFLAG":
              indexValue.Max = 256;
              indexName.Value = GetNameOfCycflag(indexValue.Value);
              break;
            case "TIMER":
              indexValue.Max = 64;
              indexName.Value = GetNameOfTimer(indexValue.Value);
              break;
            case "FLAG":
              indexValue.Max = 1024;
              indexName.Value = GetNameOfFlag(indexValue.Value);
              break;
          }

          foreach (var term in Terms)
          {
            foreach (var execOp in term.Operands)
            {
              if (execOp.Key == opKey)
              {
                execOp.SysVar = newValue;
                execOp.IndexName = indexName.Value;
              }
            }
          }

          inlineFormGenerator.RefreshInlineForm();
        }
      }
    }

    /// <summary>
    /// Advances the focused operand through three modes, from user list to system to free text and
    /// back to user list, skipping user list when none is loaded. It then switches the group's
    /// fields to match. With an empty user list, a system operand goes to free text; pressing again
    /// tries user list, finds it empty and falls back to system.
    /// </summary>
    private void CycleListAction(object[] objects)
    {
      var focusIndex = inlineFormGenerator.GetFocusedFieldOrGroupIndex();
      if (inlineFormGenerator.GetChildByIndex(focusIndex - 1) is InlineFormGroup group)
      {
        var opKey = group.Key.Replace(CtrlParamIdentifiers.CtrlStructOpGroupParamIdentifier, string.Empty);

        inlineFormGenerator.SuspendRefreshInlineForm();

        OperandStructure currOp = null;
        var found = false;
        foreach (var term in Terms)
        {
          foreach (var execOp in term.Operands)
          {
            if (execOp.Key == opKey)
            {
              if (execOp.IsUserList)
              {
                execOp.IsUserList = false;
                execOp.IsFreeText = false;
              }
              else if (execOp.IsFreeText)
              {
                execOp.IsUserList = true;
                execOp.IsFreeText = false;
              }
              else
              {
                execOp.IsUserList = false;
                execOp.IsFreeText = true;
              }

              if (execOp.IsUserList && userListDictionary.Count < 1)
              {
                execOp.IsUserList = false;
                execOp.IsFreeText = false;
              }

              currOp = execOp;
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
          // The fields are updated only when all five are found in the group.
          if (group.GetChildByName(CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier + opKey) is InlineFormListField sysVarField && group.GetChildByName(CtrlParamIdentifiers.CtrlStructIndexParamIdentifier + opKey) is InlineFormIntField indexValue && group.GetChildByName(CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier + opKey) is InlineFormTextField indexName && group.GetChildByName(CtrlParamIdentifiers.CtrlStructConditionParamIdentifier + opKey) is InlineFormTextField condition && group.GetChildByName(CtrlParamIdentifiers.CtrlStructNotParamIdentifier + opKey) is InlineFormListField negatedField)
          {
            // Entering user-list or system mode reloads the variable list and selects its first
            // entry, which also becomes the model's SysVar. Free-text mode keeps SysVar and hides
            // everything but the condition.
            if (currOp.IsUserList)
            {
              sysVarField.UpdateItems(userListDictionary);
              sysVarField.Value = userListDictionary.First().Value;
              currOp.SysVar = sysVarField.Value;
              sysVarField.IsVisible = true;
              indexValue.IsVisible = false;
              indexName.IsVisible = false;
              condition.IsVisible = true;
              negatedField.IsVisible = true;
            }
            else if (currOp.IsFreeText)
            {
              sysVarField.IsVisible = false;
              indexValue.IsVisible = false;
              indexName.IsVisible = false;
              condition.IsVisible = true;
              negatedField.IsVisible = false;
            }
            else
            {
              sysVarField.UpdateItems(sysVarDictionary);
              sysVarField.Value = sysVarDictionary.First().Value;
              currOp.SysVar = sysVarField.Value;
              sysVarField.IsVisible = true;
              indexValue.IsVisible = true;
              indexName.IsVisible = true;
              condition.IsVisible = false;
              negatedField.IsVisible = true;
            }
          }
        }

        inlineFormGenerator.ResumeRefreshInlineForm();

        // The list key now offers the following mode, by the same rule ShowSoftKeyBar uses. Focus
        // moves to the variable field, or to the condition field in free-text mode.
        if (found)
        {
          var listSelector = OpenFreeFieldSKBKey;
          if (currOp.IsUserList)
          {
            listSelector = OpenSystemListSKBKey;
          }
          else if (currOp.IsFreeText)
          {
            listSelector = OpenUserListSKBKey;
          }

          if (listSelector == OpenUserListSKBKey && userListDictionary.Count < 1)
          {
            listSelector = OpenSystemListSKBKey;
          }

          // Commands and SoftKeyBars come from InitializeSoftKeyBars, which must have run before
          // this.
          SoftKeyBars[SoftKeyBarUserList].SetCommandAt(3, Commands[listSelector], keyEvent: true);

          SetFocusInGroup(opKey, currOp);
        }
      }
    }

    private void SetFocusInGroup(string index, OperandStructure searchOp)
    {
      var fieldKey = CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier + index;
      if (searchOp.IsFreeText)
      {
        fieldKey = CtrlParamIdentifiers.CtrlStructConditionParamIdentifier + index;
      }

      inlineFormGenerator.SetFocus(fieldKey);
    }

    /// <summary>
    /// Counterparts of the GetNameOf methods, each writing a name under the same section and label
    /// its counterpart reads.
    /// </summary>
    private void SetNameOfCycflag(int number, string name)
    {
      var label = string.Format("NOTICETEXT{0}", number);
      userText.SetConfigString(name, "NOTICE", label);
    }

    private void SetNameOfFlag(int number, string name)
    {
      var label = string.Format("FLAGTEXT{0}", number);
      userText.SetConfigString(name, "FLAG", label);
    }

    private void SetNameOfInput(int number, string name)
    {
      var label = $"IN_{number}";
      userText.SetConfigString(name, "IO", label);
    }

    private void SetNameOfOutput(int number, string name)
    {
      var label = $"OUT_{number}";
      userText.SetConfigString(name, "IO", label);
    }

    private void SetNameOfTimer(int number, string name)
    {
      var label = $"TIMERTEXT{number}";
      userText.SetConfigString(name, "TIMER", label);
    }

    /// <summary>
    /// Provides an Remove All Condition Fields method, which clears the IFL
    /// </summary>
    public void RemoveAllConditionFields()
    {
      // Nothing is removed before a term key list exists.
      if (termKeys != null)
      {
        // The keys are copied first, because each deletion removes its key from termKeys, and a
        // List must not change while foreach walks it.
        var allTerms = new List<string>();

        foreach(var term in termKeys)
        {
          allTerms.Add(term);
        }

        foreach (var term in allTerms)
        {
          //Term and OpGroup IDs are derived from the KEY tag within the IFP file. Terms in the IFP have their own ID system that always starts with 1 and counts up.
          //Even if termKeys contains different numbers, those IDs are not represented by the the IFP file.
          var termID = term == "1" ? $"{CtrlParamIdentifiers.CtrlStructNotTermParamIdentifier}{term}"
                                   : $"{CtrlParamIdentifiers.CtrlStructLogicTermParamIdentifier}{term}";
          //Get Child based on Name property of Child.
          var ilfFieldChild = inlineFormGenerator.GetChildByName(termID);
          //Get index of Child
          var termIndex = inlineFormGenerator.GetIndexOfChild(ilfFieldChild);

          // Removal starts at the term's first field and runs to its closing bracket. For a term
          // that starts at its negation field, allowRemovingOfLastTerm lets that key through.
          this.DeleteOperandGroupOrTerm(termIndex, termID, allowRemovingOfLastTerm: true);
        }
      }
    }
  }
}
