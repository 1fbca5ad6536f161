/*
 * Builds an inline form as a flat list of logic fields from the global configuration entry for the
 * current logic type, converts it back into command text, and lets callers repeat or remove field
 * sets. Fields are grouped into sets: fields that came from one configured set share a set key,
 * and each built instance of that set also gets its own GUID. CreateInlineForm loads the
 * configuration into ilfToBuild, which GetSetVisibilities, GetSetConfig and so InsertSet later
 * read, so it has to run before those. CreateIlfFromParsedExpression parses a command string and
 * writes its nodes into the fields in order. InsertSet, RemoveSet and the change handlers then
 * edit FieldList and rebuild the generator's fields.
 */
using System;
using System.Collections.Generic;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Configuration.Logic;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;
using BelneVel.VWCodeGenerator.Plc;

namespace BelneVel.DraraNor.InlineForms.Logic
{
    public class LogicIlfgenerator : ILogicIlfGenerator
    {
        #region Field declarations

        /// <summary>
        /// Re-entry guard for OnChangedValue: it is true while set visibilities and group
        /// conditions are being re-evaluated, so any call to OnChangedValue made during that pass
        /// returns at once.
        /// </summary>
        private bool changeActivated;
        /// <summary>
        /// Configuration loaded by the latest CreateInlineForm call; it is null if no entry matched
        /// the logic type.
        /// </summary>
        private LogicIlfConfigurationLogicInlineForm ilfToBuild;

        #endregion

        #region Constructors

        /// <summary>
        /// No configuration is loaded here; FieldList stays empty until CreateInlineForm or
        /// CreateIlfFromParsedExpression fills it.
        /// </summary>
        public LogicIlfgenerator(InlineFormGenerator ilfGenerator, GlobalCache globalCache, LogicTypes logictype, ILogicBase parent)
        {
            ErrorInCreationFromParams = false;
            Generator = ilfGenerator;
            LogicType = logictype;
            GlobalCache = globalCache;
            LogicBase = parent;
            FieldList = new LogicFieldList();
            IlfFieldBaseAccessor = new LogicIlfFieldBaseAccessor();
        }

        #endregion

        #region Properties

        public InlineFormGenerator Generator { get; private set; }
        public GlobalCache GlobalCache { get; set; }
        public ILogicBase LogicBase { get; set; }
        public LogicTypes LogicType { get; set; }
        public ILogicIlfFieldBaseAccessor IlfFieldBaseAccessor { get; set; }
        public LogicFieldList FieldList { get; set; }
        public IInlineFormLogicField CurrentLogicField { get; set; }
        public bool ErrorInCreationFromParams { get; set; }
        public int Index { get; set; }
        public string OutType { get; set; }
        public PlcCommands PlcCommandExpression { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// creates a Inlineform from the ilfgenerator informations
        /// </summary>
        /// <returns>a List of IInlineFormLogicField</returns>
        public LogicFieldList CreateInlineForm()
        {
            // The configuration is looked up by the enum member's name.
            ilfToBuild = GlobalConfigAccess.GlobalConfig.GetLogicIlfConfig(LogicType.ToString());
            // A new list replaces the previous one before the null check, so earlier fields are
            // dropped even when no configuration is found.
            FieldList = new LogicFieldList();
            if (ilfToBuild == null)
            {
              return FieldList;
            }
            // CreateSet gives each configured set a new GUID, so this builds exactly one instance
            // of every set in configuration order.
            foreach (var set in ilfToBuild.Set)
            {
                FieldList.AddRange(CreateSet(set));
            }
            return FieldList;
        }


        public LogicFieldList CreateIlfFromParsedExpression(string plcParseString, LogicTypes logicType)
        {
            ErrorInCreationFromParams = false;
            // The default form is built first; the parsed nodes are then written into its fields
            // instead of building fields from the nodes.
            var tmpList = CreateInlineForm();
            PlcCommandExpression = new LogicCommands(logicType);
            // The parser fills the command object's Nodes, which GenerateIlfFromParameters
            // consumes and shortens by its first entry.
            new PlcCommandParser().ParseCommand(this.PlcCommandExpression, plcParseString);
            FieldList = GenerateIlfFromParameters(this.PlcCommandExpression.Nodes, tmpList);
            return FieldList;
        }

        public string GetExpressionCode(LogicFieldList fieldList)
        {
            // Concatenates the fold strings of the fields in list order, inserting spaces and
            // collapsing any double space after each field.
            var result = string.Empty;
            var count = 0;
            var bFocus = false;
            foreach (var logicField in fieldList)
            {
                // A field adds its text if its UI field base is visible or if it has the
                // NoIlfCodeCondition visibility condition; any other field can only add a space.
                if (IlfFieldBaseAccessor.GetFieldBaseVisibility(logicField) || logicField.VisibilityCondition == LogicConditions.NoIlfCodeCondition)
                {
                    var foldString = logicField.GetFoldString.Trim();
                    // If the previous field added an empty text but asked for a space, that space
                    // is already in result, so no second space is added. Example: "A" (no space),
                    // "" (space), "B" (space) gives "A " and then "A B".
                    var formatBreak = (count > 0 && string.IsNullOrEmpty(fieldList[count - 1].GetFoldString.Trim()) && fieldList[count - 1].FormatWithSpaceBefore);

                    if (logicField.FormatWithSpaceBefore && !formatBreak)
                    {
                        result = result + " " + foldString;
                    }
                    else
                    {
                        result += foldString;
                    }
                    // The first field that is included and marked FocusedOnStart becomes
                    // CurrentLogicField; later such fields are ignored.
                    if (logicField.FocusedOnStart && !bFocus)
                    {
                        CurrentLogicField = logicField;
                        bFocus = true;
                    }
                }
                else
                {
                    // Same rule as above, so a hidden field that wants a leading space still keeps
                    // words apart unless the previous empty field already added one.
                    var formatBreak = (count > 0 && string.IsNullOrEmpty(fieldList[count - 1].GetFoldString.Trim()) && fieldList[count - 1].FormatWithSpaceBefore);
                    if (logicField.FormatWithSpaceBefore && !formatBreak)
                    {
                        result += " ";
                    }
                }
                count++;
                // Collapsing after every field keeps runs of spaces from hidden or empty fields
                // down to one.
                result = result.Replace("  ", " ");
            }

            result = result.Trim();

            return result;
        }

        public virtual string GetFoldString(string variant, string attribKey = "SE", string commandName = "VW_SPS")
        {
            // Reads the current FieldList, and GetExpressionCode may set CurrentLogicField as a
            // side effect.
            var plcCodeString = GetExpressionCode(FieldList).Trim();
            // Placeholders 0 and 2 receive the code and 1 and 4 the variant, and 3 is the
            // attribute key in braces. Example: code "X", variant "V1" and the default arguments
            // give ";FOLD X ;%{SE}%MKUKATPVW %CVW_SPS %VV1 %P 2:X,3:V1".
            return string.Format(";FOLD {0} ;%{3}%MKUKATPVW %C" + commandName + " %V{1} %P 2:{2},3:{4}", plcCodeString, variant, plcCodeString, "{" + attribKey + "}", variant);


        }

        public void ActivateFieldsAfterCreate(bool activebuild, LogicFieldList list)
        {
            if (activebuild)
            {
                // The field builds run over the FieldList held before this call; the passed list
                // is stored afterwards and only its set visibilities are checked here.
                TriggerAllFieldBuild();
                FieldList = list;
                var setVisibilities = GetSetVisibilities(list);
                foreach (var logicField in list)
                {
                    // Only set fields that are visible and carry visibility values are checked
                    // against the computed set visibilities.
                    if (logicField.RepeatSetKey != null && logicField.IsVisible
                        && !string.IsNullOrEmpty(logicField.VisibilityValues))
                    {
                        logicField.CheckVisibilityOfSet(setVisibilities);
                    }
                }
            }
        }

        public int GetFieldListIndex(IInlineFormLogicField field)
        {
            return FieldList.IndexOf(field);
        }

        /// <summary>
        /// Applies the same set visibility check as ActivateFieldsAfterCreate without building any
        /// fields.
        /// </summary>
        public void SetVisibilityOfTheInlineformSets(LogicFieldList list)
        {
            var setVisibilities = GetSetVisibilities(list);
            foreach (var logicField in list)
            {
                if (logicField.RepeatSetKey != null && logicField.IsVisible
                    && !string.IsNullOrEmpty(logicField.VisibilityValues))
                {
                    logicField.CheckVisibilityOfSet(setVisibilities);
                }
            }
        }

        public bool InsertSet(IInlineFormLogicField source, bool fieldBuild = true)
        {
            // Looks up the configured set for the source field's set key, so the new instance has
            // the same layout.
            var setConfig = GetSetConfig(source);
            // MaxRepeat is configuration text parsed on every call. Example: with MaxRepeat "3"
            // and three instances already present, the insert is refused, a message is shown and
            // the error flag is set.
            if (int.Parse(setConfig.MaxRepeat) <= FieldList.GetSetCount(source.RepeatSetKey))
            {
                if (LogicBase != null) LogicBase.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NotAllowedMoreThen", setConfig.MaxRepeat);
                ErrorInCreationFromParams = true;
                return false;
            }
            // The new instance goes directly after the last field of the source's instance, so
            // instances of one set stay next to each other.
            FieldList.InsertRange(FieldList.GetLastInSetIndex(source) + 1, CreateSet(setConfig));
            if (fieldBuild)
            {
                // Refresh is suspended while every UI field is cleared and rebuilt, then resumed.
                // Parsing passes false so that fields are not built during parsing.
                Generator.SuspendRefreshInlineForm();
                ClearAllIlfFields();
                TriggerAllFieldBuild();
                Generator.ResumeRefreshInlineForm();
            }
            return true;
        }

        public void OnChangedValue(IInlineFormLogicField source)
        {
            // Nested change notifications raised while the handler runs are ignored.
            if (changeActivated) return;

            // A change to the field keyed "ServoGunSelection" (case-insensitive) recalculates the
            // gun compensation type across the whole field list, using the tech access of the
            // source's parent.
            if (source.Key != null && 
                source.Key.Equals("ServoGunSelection", StringComparison.CurrentCultureIgnoreCase))
            {
               IlfFunctions.SetGunCompensationType(FieldList, source.Parent.LogicBase.TechAccess);
            }

            changeActivated = true;
            // Set visibilities are computed once from the current values before any field is
            // rechecked.
            var setVisibilities = GetSetVisibilities(FieldList);
            foreach (var logicField in FieldList)
            {
                if (logicField.RepeatSetKey != null && logicField.IsVisible
                    && !string.IsNullOrEmpty(logicField.VisibilityValues))
                {
                    logicField.CheckVisibilityOfSet(setVisibilities);
                }
            }
            // Only fields in the changed field's group re-evaluate their conditions;
            // OnChangedValueList re-evaluates every field.
            foreach (var logicField in FieldList.GetGroupLogicFields(source.Group))
            {
                logicField.ConditionEvaluate();
            }
            changeActivated = false;
        }

        public void OnChangedValueList()
        {
            foreach (var logicField in FieldList)
            {
                logicField.ConditionEvaluate();
            }
        }

        /// <summary>
        /// check if the bracket are right aligned.
        /// </summary>
        /// <param name="logicFieldList">to check field list</param>
        /// <returns></returns>
        public bool CheckBracketAlignment(LogicFieldList logicFieldList)
        {
            // Tracks the number of open parentheses over list fields of the bracket types; either
            // bracket type may hold either character.
            var depths = 0;
            foreach (var inlineFormLogicField in logicFieldList)
            {
                if(inlineFormLogicField.FieldType != LogicFieldType.ListField) continue;

                if((inlineFormLogicField.Config.FieldList.Type == "BracketOpen" ||
                    inlineFormLogicField.Config.FieldList.Type == "BracketClose") && inlineFormLogicField.Value == "(")
                    depths++;

                if((inlineFormLogicField.Config.FieldList.Type == "BracketClose" || inlineFormLogicField.Config.FieldList.Type == "BracketOpen") && inlineFormLogicField.Value == ")")
                    depths--;

                // A closing bracket before its opening one fails at once. Example: ")", "("
                // reaches -1 on the first field and returns false.
                if (depths < 0) return false;
            }
            // Unclosed brackets fail. Example: "(", "(", ")" ends at depth 1 and returns false.
            return depths == 0;
        }

        public bool RemoveSet(IInlineFormLogicField source, bool fieldBuild = true)
        {
            // The last remaining instance of a set cannot be removed.
            if (FieldList.GetSetCount(source.RepeatSetKey) <= 1) return false;
            // The source position is taken before removal so a neighbouring field can be chosen
            // for focus afterwards.
            var index = FieldList.IndexOf(source);
            var newlist = new LogicFieldList();
           
            if (fieldBuild)
            {
                Generator.SuspendRefreshInlineForm();
            }

            foreach (var inlineFormLogicField in FieldList)
            {
                // Filtering by instance GUID drops every field of the source's instance and keeps
                // the other instances of the same set.
                if (inlineFormLogicField.RepeatSetId != source.RepeatSetId) newlist.Add(inlineFormLogicField);
            }
            FieldList = newlist;
            CurrentLogicField = FieldList[FieldList.GetNextOrLastFieldInSet(source, index)];
            if (fieldBuild)
            {
                ClearAllIlfFields();
                TriggerAllFieldBuild();
                Generator.ResumeRefreshInlineForm();
            }
            return true;
        }

        /// <summary>
        /// Computes, for each configured set key, whether the set is visible under the current
        /// field values.
        /// </summary>
        public Dictionary<string, bool> GetSetVisibilities(LogicFieldList logicFieldList)
        {
            var setvisibilities = new Dictionary<string, bool>();
            foreach (var set in ilfToBuild.Set)
            {
                // A set with a visibility rule is visible only if its own rule and every group
                // rule it has are all met; a set without one is always visible.
                if ( set.Visibility != null && set.VisibilityValues != null)
                {
                    IList<InlineformFieldVisibility> controlVisibilityList = new List<InlineformFieldVisibility>();
                    controlVisibilityList.Add(GetInlineformFieldVisibility(set.Visibility ,set.VisibilityValues));
                    foreach (var group in set.Group)
                    {
                        if (@group.Visibility != null && group.VisibilityValues!= null)
                        {
                            controlVisibilityList.Add(GetInlineformFieldVisibility(group.Visibility, group.VisibilityValues));
                        }
                    }
                    
                    var visible = false;

                    foreach (var controlVisibility in controlVisibilityList)
                    {
                        // A rule reads "SetKey;FieldKey" and is met when a list, int or label
                        // field with that key in the named set has one of the allowed values; keys
                        // and values are compared trimmed and case-insensitively.
                        var values = logicFieldList.GetSetLogicFields(controlVisibility.SetKey);
                         // The flag is reset for each rule so that one matching rule cannot carry
                         // over to the next.
                         visible = false;
                        foreach (var logicField in values)
                        {
                            if (logicField.FieldType != LogicFieldType.ListField &&
                                logicField.FieldType != LogicFieldType.IntField &&
                                logicField.FieldType != LogicFieldType.LabelField) continue;

                                if(logicField.Key != null && logicField.Key.ToUpper().Trim().Equals(controlVisibility.KeyOfField.ToUpper().Trim()) && controlVisibility.ValuesOfField != null)
                                {
                                    foreach (var valuesOfField in controlVisibility.ValuesOfField)
                                    {
                                        if (valuesOfField.ToUpper().Trim().Equals(logicField.Value.ToUpper().Trim()))
                                        {
                                            visible = true;
                                            break;
                                        }
                                    }
                                }
                        }
                        // The first rule that fails stops the check, and the set stays invisible.
                        if (visible == false)
                        {
                            break;
                        }
                    }

                    // Only the first entry for a set key counts; with duplicate keys later sets
                    // cannot change it. If the true branch added the key, the false entry below is
                    // skipped.
                    if (visible && !setvisibilities.ContainsKey(set.Key))
                        setvisibilities.Add(set.Key, true);

                    if (!setvisibilities.ContainsKey(set.Key))
                        setvisibilities.Add(set.Key, false);

                }
                else if (!setvisibilities.ContainsKey(set.Key))
                {
                    setvisibilities.Add(set.Key, true);
                }
            }
            return setvisibilities;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// clear all ilffield
        /// </summary>
        private void ClearAllIlfFields()
        {
            // Empties the generator and the UI group of every grouped field before a full rebuild;
            // fields that share a group clear that group once each.
            Generator.ClearAll();
            foreach (var inlineFormLogicField in FieldList)
            {
                if (inlineFormLogicField.Group != null) inlineFormLogicField.Group.ClearIlfGroup();
            }
        }

        /// <summary>
        /// creates a set of logicfields.
        /// </summary>
        /// <param name="set">the cfg reference Ilfe</param>
        /// <returns>the created set</returns>
        private IEnumerable<IInlineFormLogicField> CreateSet(LogicIlfConfigurationLogicInlineFormSet set)
        {
            // The GUID identifies this instance; RemoveSet filters by it and InsertSet always
            // creates a new one.
            var id = Guid.NewGuid();
            return SetBuilder(set, id, set.Key);

        }

        /// <summary>
        /// Create a logicfield from a logic configuration field.
        /// </summary>
        /// <param name="field">Configuration field to build</param>
        /// <param name="group">set group</param>
        /// <param name="id">id to set to</param>
        /// <param name="setkey">key connected to the set + id</param>
        /// <param name="softKeyBar">Name of the softkeyrow to be created.</param>
        /// <returns>a logicfield</returns>
        private IInlineFormLogicField FieldBuilder(LogicIlfConfigurationLogicInlineFormSetGroupField field, LogicGroup group, Guid id, string setkey, string softKeyBar, string visibilityValues, string setVisibility)
        {
            // The field key comes from the first non-null entry among the int, label and list
            // configurations, in that order.
            return new LogicFieldBase(this, Generator, group, GlobalCache, field)
            {
                RepeatSetKey = setkey,
                Key = GetFieldKey(field),
                VisibilityValues = visibilityValues,
                SetVisibility = setVisibility,
                RepeatSetId = id,
                SoftKeyBar = softKeyBar
            };
        }

        private LogicFieldList GenerateIlfFromParameters(List<string> commandNodes, LogicFieldList temporaryList)
        {
            // Fields are filled in place, so sets inserted by InsertSet land in the same list that
            // is returned.
            FieldList = temporaryList;
            // Drops the first parsed node, which is not written into any field; this also changes
            // the caller's Nodes list.
            commandNodes.RemoveAt(0);
            // Set visibilities are applied first so that field visibility reflects the defaults
            // before values are assigned.
            SetVisibilityOfTheInlineformSets(FieldList);

            // A command with no nodes after the first is marked as an error.
            if (commandNodes.Count == 0) ErrorInCreationFromParams = true;
            int FieldCounter = 0;
            int nodeCounter = 0;

            foreach (var node in commandNodes)
            {
                LogicFieldSetValue result;
                do
                {
                    // Running out of fields rejects the node and leaves the retry loop.
                    if (FieldCounter >= FieldList.Count)
                    {
                        result = LogicFieldSetValue.NotAccepted;
                        break;
                    }
                    // A field whose set rule value is not contained in its VisibilityValues counts
                    // as NullAccepted and is skipped, so the same node moves on to the next field.
                    if (FieldList[FieldCounter].VisibilityValues != null && !FieldList[FieldCounter].VisibilityValues.ToLower().Contains(GetFieldValueOfSetVisibility(FieldList[FieldCounter].SetVisibility).ToLower()))
                    {
                        result = LogicFieldSetValue.NullAccepted;
                    }
                    else
                    {
                        result = FieldList[FieldCounter].CheckAndSetInitValue(node);
                    }
                    // Rejected nodes and prefix or suffix matches keep the field position; every
                    // other result advances to the next field.
                    switch (result)
                    {
                        case LogicFieldSetValue.NotAccepted:
                            break;
                        case LogicFieldSetValue.PrefixSuffixAccepted:
                            break;
                        default:
                            FieldCounter++;
                            break;
                    }
                } while (result == LogicFieldSetValue.NullAccepted);


                // A combiner node adds a new instance of the just filled field's set without
                // building fields; if MaxRepeat forbids it, the error flag is set.
                if (result == LogicFieldSetValue.CombinerAccepted &&
                    !InsertSet(FieldList[FieldCounter - 1], false))
                {
                    ErrorInCreationFromParams = true;
                }

                // After an accepted node, the field at FieldCounter is the next field. If it is
                // hidden and has no text, the field after it is a label already showing this node,
                // and the following node is neither that label value nor a combiner, the node is
                // moved to that label.
                if (result == LogicFieldSetValue.Accepted 
                            && FieldList.Count > FieldCounter+1 
                            && commandNodes.Count > nodeCounter+1 
                            && FieldList[FieldCounter].Config.FieldText == null
                            && FieldList[FieldCounter + 1].Config.FieldLabel != null 
                            && !FieldList[FieldCounter].IsVisible 
                            && FieldList[FieldCounter + 1].Value == node
                            && commandNodes[nodeCounter + 1].Trim() != FieldList[FieldCounter + 1].Value
                            && !Functions.IsCombiner(commandNodes[nodeCounter + 1]))
                {
                    // The label takes the node, the field just accepted is set to a blank, and the
                    // position moves past both the hidden field and the label.
                    FieldList[FieldCounter + 1].CheckAndSetInitValue(node);
                    result = FieldList[FieldCounter - 1].CheckAndSetInitValue(" ");
                    FieldCounter += 2;
                }

                if (result == LogicFieldSetValue.NotAccepted)
                {
                    ErrorInCreationFromParams = true;
                }
                nodeCounter++;
            }

            // Fields that received no node are hidden, together with their UI field base when one
            // exists.
            while (FieldCounter < FieldList.Count)
            {
                FieldList[FieldCounter].IsVisible = false;
                if (FieldList[FieldCounter].InlineFormFieldBase != null) FieldList[FieldCounter].InlineFormFieldBase.IsVisible = false;
                FieldCounter++;
            }

            // On any error the partly filled list is discarded and a fresh default form is built.
            if (ErrorInCreationFromParams)
            {
                var newList = CreateInlineForm();
                var nodeCount = 0;
               
                foreach (var logicField in newList)
                {
                    // Fallback mapping is by position: node i goes to field i only if that field
                    // is a variable label. Example: with nodes "A","B", a variable label at index
                    // 1 receives "B".
                    if (logicField.Config.FieldLabel != null && logicField.Config.FieldLabel.VariableLabel && commandNodes.Count > nodeCount)
                    {
                        logicField.CheckAndSetInitValue(commandNodes[nodeCount]);
                    }
                    nodeCount++;
                }

                return newList;
            }

            return temporaryList;
        }

        private string GetFieldValueOfSetVisibility(string setVisibility)
        {
            // The rule is "SetKey;FieldKey"; the value of the first field in that set with a
            // case-insensitively equal key is returned, and an empty string if none matches.
            var fieldControl = setVisibility.Split(';');
            var controlFieldList = FieldList.GetSetLogicFields(fieldControl[0]);
            foreach (var inlineFormLogicField in controlFieldList)
            {
                if (inlineFormLogicField.Key != null && inlineFormLogicField.Key.Equals(fieldControl[1], StringComparison.InvariantCultureIgnoreCase))
                    return (inlineFormLogicField.Value);
            }
            return String.Empty;
        } 

        /// <summary>
        /// gets the key of a Iilconfigfield.
        /// </summary>
        /// <param name="field">a ilfconfigfield to test</param>
        /// <returns>the key or null</returns>
        private string GetFieldKey(LogicIlfConfigurationLogicInlineFormSetGroupField field)
        {
            if (field.FieldInt != null) return field.FieldInt.Key;
            if (field.FieldLabel != null) return field.FieldLabel.Key;     
            if (field.FieldList != null) return field.FieldList.Key;
            return null;
        }

        private InlineformFieldVisibility GetInlineformFieldVisibility(string visibility, string visibilityValues)
        {
            // Splits at the first ';' only, so any later ';' stays part of the field key.
            var visibilitySetKey = visibility.Substring(0, visibility.IndexOf(";", System.StringComparison.Ordinal));
            var delimiterStartNeeded = visibility.IndexOf(";", System.StringComparison.Ordinal)+1;
            var visibilityKeyOfField = visibility.Substring(delimiterStartNeeded, visibility.Length-delimiterStartNeeded);
            var delimiter = new[] { ',', ';', ' '};
            // Allowed values may be separated by commas, semicolons or spaces and empty entries
            // are dropped. Example: "Main;Mode" with "A, B" gives set "Main", key "Mode", values
            // "A" and "B".
            var visivilityValues = visibilityValues.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
            return new InlineformFieldVisibility(visibilitySetKey, visibilityKeyOfField, visivilityValues);
        }

        private LogicIlfConfigurationLogicInlineFormSet GetSetConfig(IInlineFormLogicField source)
        {
            // Returns the first configured set with the source's set key, or null if none matches.
            foreach (var set in ilfToBuild.Set)
            {
                if (set.Key == source.RepeatSetKey) return set;
            }
            return null;
        }

        /// <summary>
        /// Build and configure a logicfield group
        /// </summary>
        /// <param name="groupToBuild">Group to build</param>
        /// <param name="id">id to set to</param>
        /// <param name="setkey">key belonging to the id</param>
        /// <returns>a collection of fields to add.</returns>
        private IEnumerable<IInlineFormLogicField> GroupBuilder(LogicIlfConfigurationLogicInlineFormSetGroup groupToBuild, Guid id, string setkey, string visibilityOfValues, string setVisibility)
        {
            var list = new LogicFieldList();
            // Only groups with more than one field share a LogicGroup; a single field gets no
            // group, so ClearAllIlfFields and group-based evaluation treat it on its own.
            if (groupToBuild.Field.Length > 1)
            {
                var group = new LogicGroup(Generator);
                foreach (var field in groupToBuild.Field)
                {
                    list.Add(FieldBuilder(field, group, id, setkey, groupToBuild.SoftKeyBar, visibilityOfValues, setVisibility));
                }
            }
            else
            {
                list.Add(FieldBuilder(groupToBuild.Field[0], null, id, setkey, groupToBuild.SoftKeyBar, visibilityOfValues, setVisibility));
            }
            return list;
        }

        /// <summary>
        /// Builds the set of inlineform fields from all its groups.
        /// </summary>
        /// <param name="setToBuild">Config of the set to build</param>
        /// <param name="id">id to set to.</param>
        /// <param name="setkey">key to bind to the id</param>
        /// <returns>a collection of fields to add.</returns>
        private IEnumerable<IInlineFormLogicField> SetBuilder(LogicIlfConfigurationLogicInlineFormSet setToBuild, Guid id, string setkey)
        {
            var set = new LogicFieldList();
            foreach (var group in setToBuild.Group)
            {
                // Every field of the set carries the set's visibility rule and values, as well as
                // the instance GUID and the set key.
                set.AddRange(GroupBuilder(group, id, setkey, setToBuild.VisibilityValues, setToBuild.Visibility));
            }
            return set;
        }

        /// <summary>
        /// Loops through all the logicfields in Field list and triggers the fieldbuild
        /// </summary>
        private void TriggerAllFieldBuild()
        {
            // Fields are built in list order, which is also the order they are concatenated in
            // GetExpressionCode.
            foreach (var field in FieldList)
            {
                field.TriggerFieldBuild();
            }
        }
        #endregion
       
    }
}
