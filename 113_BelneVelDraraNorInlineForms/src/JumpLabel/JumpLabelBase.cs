/*
 * Drives an inline form that creates and edits jump and label instructions at two levels: a child
 * level (Spsjump, Spslabel) inside movement or spline folds, and a parent level (Parentjump,
 * Parentlabel) everywhere else. OnDisplayInlineForm picks the level from the fold under the
 * cursor, creates the LogicIlfgenerator, builds the field list through BuildFieldList and sets
 * field visibility. The soft keys switch between jump and label while the form is open. On accept,
 * OnCloseInlineForm runs GenerateFoldCode, then WriteKrl, then SaveValuesToGlobalCache, in that
 * order. The cached fold text and label number are read back by BuildFieldList the next time the
 * form opens. The _insertAsParent flag is shared by WriteKrl, OnDelete, OnDisplayInlineForm and
 * NotfiyParentOnChange.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using BelneVel.Common.KfdXml.Model;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Configuration.Logic;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;
using BelneVel.DraraNor.InlineForms.Logic;
using BelneVel.DraraNor.InlineForms.Parser.Params;
using BelneVel.DraraNor.InlineForms.Provider;
using InlineForm = BelneVel.Common.KfdXml.Model.InlineForm;

namespace BelneVel.DraraNor.InlineForms.JumpLabel
{
    /// <summary>  The base class for all SPS-Operators>Labels (SPSlabel, SPSjump, Label, Goto) 
    /// </summary>
    public class JumpLabelBase : VvIlfProviderBase, ILogicBase
    {
        #region feld

        /// <summary>
        /// Set by CanDelete and read later by OnDelete. EditAnswers.Default means OnDelete only
        /// logs the deletion; any other answer makes OnDelete remove the inline form and log each
        /// deleted line.
        /// </summary>
        private EditAnswers _canDeleteEditAnswers;
        /// <summary>
        /// Created in OnDelete with its third argument true. Its LineDeleteDict supplies the
        /// key/value pairs that OnDelete logs, one entry per deleted command.
        /// </summary>
        private FoldHelper _delHelper;
        /// <summary>
        /// Tells whether the fold was placed or found at parent level. OnDisplayInlineForm resets
        /// it to false, the final branch of WriteKrl sets it from the out value of
        /// InsertSPSInlineform, and OnDelete sets it from the "P" attribute. NotfiyParentOnChange
        /// and the logging in WriteKrl read it.
        /// </summary>
        private bool _insertAsParent;

        #endregion feld

        #region Property

        /// <summary>
        /// a instance of the inlineform generator (ILogicIlfGenerator)
        /// </summary>
        public ILogicIlfGenerator IlfGenerator { get; set; }

        /// <summary>
        /// the actual expression of all form fields 
        /// </summary>
        public string Expression { get; set; }

        /// <summary>
        /// the copied expression for paste
        /// </summary>
        public string CopiedExpression { get; set; }

        /// <summary>
        /// a instance of the form fields
        /// </summary>
        public LogicFieldList FieldList { get; set; }

        /// <summary>
        /// the actual fold code
        /// </summary>
        public string FoldCode { get; set; }

        /// <summary>
        /// the fold infos
        /// </summary>
        public LogicFoldInfo LogicFoldInfos { get; set; }

        /// <summary>
        /// Returns true only when _insertAsParent is false and the form was not opened for Insert.
        /// A parent-level placement, or any Insert opening, yields false.
        /// </summary>
        public override bool NotfiyParentOnChange
        {
            get
            {
                // Insert openings with a child-level placement are excluded here; the return below
                // covers the case where the placement is at parent level.
                if (!_insertAsParent && OpenReason.OpenAction == OpenActions.Insert)
                {
                    return false;
                }
                return !_insertAsParent;
            }
        }

        /// <summary>
        /// the variant of logic type  
        /// </summary>
        public LogicTypes Variant { get; set; }

        /// <summary>
        /// represent the tree level of the ilf
        /// if false its a child ilf
        /// </summary>
        protected internal bool IsParent { get; set; }

        /// <summary>
        /// the variant of logic type as internal variant   
        /// </summary>
        protected internal InternalLogicTypes InternalVariant { get; set; }

        /// <summary>
        /// Backed by field 3 of the field list. The getter parses that text with int.Parse, so
        /// non-numeric text throws, and it returns 0 while FieldList is null. The setter writes
        /// invariant-culture text (12 gives "12") and mirrors the value into the control when one
        /// exists.
        /// </summary>
        private int JumplabelNumber
        {
            get
            {
                if (FieldList != null)
                {
                    return int.Parse(FieldList[3].Value);
                }
                return 0;
            }
            set
            {
                if (FieldList != null)
                {
                    FieldList[3].Value = value.ToString(CultureInfo.InvariantCulture);

                    // The cast assumes that the control behind field 3 is an InlineFormIntField.
                    if (FieldList[3].InlineFormFieldBase != null)
                    {
                        ((InlineFormIntField)FieldList[3].InlineFormFieldBase).Value = value;
                    }
                }
            }
        }

        #endregion Property

        #region Public Functions

        /// <summary>
        /// Generates the inlineform foldcode.
        /// </summary>
        /// <param name="krl">The krl.</param>
        public string GenerateFoldCode(string krl = null)
        {
            // "SE" is the end marker passed to GetFoldString for child folds. The parent branch
            // replaces it with "{PSE}", which fills the %{2}% slot of the fold header.
            var end = "SE";
            switch (InternalVariant)
            {
                case InternalLogicTypes.Spsjump:
                case InternalLogicTypes.Spslabel:
                {
                    // Child level: the fold header comes from the generator, or is the given krl,
                    // and ";ENDFOLD" follows on the next line. With no krl and no generator, the
                    // result is just ";ENDFOLD".
                    var stb = new StringBuilder();
                    if (string.IsNullOrEmpty(krl))
                    {
                        if (IlfGenerator != null)
                        {
                            // The header is built from Variant, not InternalVariant, so a
                            // jump/label switch made through the soft keys is reflected here.
                            stb.AppendLine(IlfGenerator.GetFoldString(Variant.ToString(), end, "control".ToUpper()));
                        }
                    }
                    else
                    {
                        stb.AppendLine(krl);
                    }

                    stb.Append(";ENDFOLD");
                    return stb.ToString();
                }
                case InternalLogicTypes.Parentjump:
                case InternalLogicTypes.Parentlabel:
                {
                    // Parent level: the fold text is assembled line by line and handed to
                    // KrlCodeGenerator, which returns the final single-fold text.
                    end = "{PSE}";
                    string result;
                    var lines = new List<string>();
                    if (string.IsNullOrEmpty(krl))
                    {
                        if (Variant == LogicTypes.JUMP)
                        {
                            var fieldContent = string.Empty;

                            // Reads the jump condition from the current expression. The regex
                            // takes everything after "=" up to the first ";". For example, "GOTO
                            // Label 5 = $IN[3]" yields "$IN[3]". When the pattern does not match,
                            // the condition stays empty.
                            var content = IlfGenerator.GetExpressionCode(IlfGenerator.FieldList).Trim();

                            if (Regex.IsMatch(content, @"(?<JumpGroup>GOTO\s+(?<P1Group>(Label|SPSLabel))\s*(?<P2Group>\d+)\s*=\s*(?<P3Group>[^;]+))", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                            {
                                fieldContent = Regex.Match(content, @"(?<JumpGroup>GOTO\s+(?<P1Group>(Label|SPSLabel))\s*(?<P2Group>\d+)\s*=\s*(?<P3Group>[^;]+))", RegexOptions.IgnoreCase | RegexOptions.Compiled).Groups["P3Group"].Value;                                                                        
                            }
                            // {0} is the label number, {1} the extracted condition and {2} the
                            // "{PSE}" marker. With number 5 and condition X, the header begins
                            // ";FOLD GOTO Label 5 = X;%{PSE}%".
                            lines.Add(string.Format(";FOLD GOTO Label {0} = {1};%{2}%MKUKATPVW,%CCONTROL,%VJUMP,%P 1:GOTO Label, 2:{0}, 3: = , 4:{1}", JumplabelNumber, fieldContent, end));
                        }
                        if (Variant == LogicTypes.LABEL)
                        {
                            // A label header needs only the label number; the end marker is placed
                            // in the same %…% slot as for jumps.
                            lines.Add(string.Format(";FOLD Label {0};%{1}%MKUKATPVW,%CCONTROL,%VLABEL,%P 1:Label, 2:{0}", JumplabelNumber, end));
                        }
                    }
                    else
                    {
                        // On paste, the supplied krl is used unchanged as the fold header line.
                        lines.Add(krl);
                    }
                    lines.Add(";ENDFOLD");
                    // Builds the fold text for the module's file. On success the trimmed text is
                    // returned; on failure the result is an empty string.
                    if (KrlCodeGenerator.GenerateSingleFoldKrl(Module.FileName, lines.ToArray(), out result))
                    {
                        return result.Trim();
                    }
                    return string.Empty;
                }
                // Every other InternalVariant value produces no fold code.
                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Writes the krl into the KRL buffer
        /// </summary>
        /// <param name="krl">The krl.</param>
        public void WriteKrl(string krl)
        {
            // The krl is parsed into FoldParams so the log messages can use its "fold" entry as
            // the command text. Its "attrib" entry decides whether the "Between" log variants
            // apply (when it contains "P").
            var foldHelper = new FoldHelper(Module, Variables, false);
            var foldParams = new FoldParams();
            foldParams.Parse(krl);
            var spsCmd = foldParams["fold"];
            int endLine, startLine, column;
            // Start and end line of the current position are read before any change, so the log
            // calls below report line numbers from before the write.
            IlfFunctions.TryGetVwLineNumber(Module, out startLine, out endLine, out column);
            // Change: the existing fold is replaced in place. A "P" attribute logs the change
            // between endLine and endLine+1; otherwise it is logged between endLine and startLine.
            if (OpenReason.OpenAction == OpenActions.Change)
            {
                foldHelper.ChangeFold(krl);
                if (foldParams["attrib"].ToUpper().Contains("P"))
                {
                    MessageHelper.LogChangeSpsCommandBetween(Module.FileName, endLine, endLine + 1, Expression, spsCmd);
                }
                else
                {
                    MessageHelper.LogChangeSpsCommand(Module.FileName, endLine, startLine, Expression, spsCmd);
                }
            }
            else if (OpenReason.OpenAction == OpenActions.Insert)
            {
                // Insert at parent level: the krl is queued as a one-element list in
                // MovementInlineformList instead of being added directly with AddFold.
                if (IlfFunctions.IsIlfInsertedAsParent(Module, Variables, Module.LineCursorIsOn))
                {
                    var list = new List<string>();
                    list.Add(krl);
                    IlfService.MovementInlineformList.Add(list);
                }
                else
                {
                    IlfService.AddFold(krl);
                }
                // In the Insert path, _insertAsParent is not recomputed. Its value comes from
                // OnDisplayInlineForm (false) or OnDelete, and it chooses -1 or endLine as the
                // first line number in the log.
                if (_insertAsParent)
                {
                    if (foldParams["attrib"].ToUpper().Contains("P"))
                    {
                        MessageHelper.LogPasteSpsCommandBetween(Module.FileName, endLine, endLine + 1, spsCmd);
                    }
                    else
                    {
                        MessageHelper.LogPasteSpsCommand(Module.FileName, -1, startLine + 1, spsCmd);
                    }
                }
                else
                {
                    MessageHelper.LogPasteSpsCommand(Module.FileName, endLine, startLine + 1, spsCmd);
                }
            }
            else
            {
                // Any other open action: InsertSPSInlineform writes the fold and reports through
                // _insertAsParent whether it went in at parent level. That result then drives the
                // logging below and later NotfiyParentOnChange.
                IlfFunctions.InsertSPSInlineform(krl, Module, Variables, out _insertAsParent);
                if (_insertAsParent)
                {
                    if (foldParams["attrib"].ToUpper().Contains("P"))
                    {
                        MessageHelper.LogInsertSpsCommandBetween(Module.FileName, endLine, endLine + 1, spsCmd);
                    }
                    else
                    {
                        MessageHelper.LogInsertSpsCommand(Module.FileName, -1, startLine + 1, spsCmd);
                    }
                }
                else
                {
                    MessageHelper.LogInsertSpsCommand(Module.FileName, endLine, startLine + 1, spsCmd);
                }
            }
        }

        #endregion Public Functions

        #region Command

        /// <summary>
        /// Called when [add op command].
        /// </summary>
        /// <param name="args">The arguments.</param>
        internal void OnAddOpCommand(object[] args)
        {
            // Works on the field that OnCurrentFieldIndexChanged last stored as CurrentLogicField.
            IlfGenerator.InsertSet(IlfGenerator.CurrentLogicField, true);
        }

        /// <summary>
        /// Called when [delete op command].
        /// </summary>
        /// <param name="args">The arguments.</param>
        internal void OnDeleteOpCommand(object[] args)
        {
            // Removes the set at CurrentLogicField, which is kept up to date by
            // OnCurrentFieldIndexChanged.
            IlfGenerator.RemoveSet(IlfGenerator.CurrentLogicField, true);
        }

        /// <summary>
        ///redefine the operator to the SPS Jump operator.
        /// </summary>
        /// <param name="args"></param>
        internal void OnJumpCommand(object[] args)
        {
            // Only a label can switch to jump; a jump stays unchanged. The visibility follows
            // IsParent, while InternalVariant keeps its value and Variant alone records the new
            // kind.
            if (Variant == LogicTypes.LABEL)
            {
                if (!IsParent)
                {
                    SetIlfFieldVisibility(InternalLogicTypes.Spsjump);
                }
                else
                {
                    SetIlfFieldVisibility(InternalLogicTypes.Parentjump);
                }
                Variant = LogicTypes.JUMP;
            }
        }

        /// <summary>
        /// redefine the operator to the SPS Label operator.
        /// </summary>
        /// <param name="args"></param>
        internal void OnLabelCommand(object[] args)
        {
            // Mirror of OnJumpCommand: only a jump can switch to label. Visibility is set for the
            // current level and InternalVariant is left as it was.
            if (Variant == LogicTypes.JUMP)
            {
                if (!IsParent)
                {
                    SetIlfFieldVisibility(InternalLogicTypes.Spslabel);
                }
                else
                {
                    SetIlfFieldVisibility(InternalLogicTypes.Parentlabel);
                }
                Variant = LogicTypes.LABEL;
            }
        }

        /// <summary>
        /// Saves the ilf variant and foldcode into the global Cache.
        /// </summary>
        internal override void SaveValuesToGlobalCache()
        {
            // The fold code is stored under the Variant name and the number under
            // "JumpLabelNumber". BuildFieldList reads both keys back to prefill the next form, so
            // FoldCode must already be generated when this runs.
            IlfGenerator.GlobalCache.AddOrChange(Variant.ToString(), FoldCode);
            IlfGenerator.GlobalCache.AddOrChange("JumpLabelNumber", JumplabelNumber);
        }

        #endregion Command

        #region InternFunction

        /// <summary>
        /// Build the default inlineformfield list.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected internal void BuildFieldList(InlineFormParameters parameters, bool isTest = false)
        {
            // Starts from the default form. The branches below may replace it, so any value
            // written into the first list can be lost.
            FieldList = IlfGenerator.CreateInlineForm();
            if (IsParent)
            {
                // Parent level: csparams receives the cached fold text of this variant, if
                // present, so missing parameters can be filled from the previous entry.
                var csparams = new FoldParams();
                if (IlfGenerator.GlobalCache != null)
                {
                    if (IlfGenerator.GlobalCache.ContainsKey(Variant.ToString().ToUpper()))
                    {
                        csparams.ParseCurrentLine(IlfGenerator.GlobalCache.GetValue<string>(Variant.ToString().ToUpper()));
                    }
                }

                // Parameter "2" sets the number; int.Parse throws on non-numeric text. The cached
                // number is used only when "2" is absent.
                if (parameters.ContainsKey("2"))
                {
                    JumplabelNumber = int.Parse(parameters["2"]);
                }

                if (IlfGenerator.GlobalCache != null && IlfGenerator.GlobalCache.ContainsKey("JumpLabelNumber") && !parameters.ContainsKey("2"))
                {
                    JumplabelNumber = IlfGenerator.GlobalCache.GetValue<int>("JumpLabelNumber");
                }

                // Fields 7 and 8 are filled when the form is a parent label, or when parameter "5"
                // is present either in the parameters or in the cache. Parameters take precedence
                // over cached values.
                if (InternalVariant.Equals(InternalLogicTypes.Parentlabel) || parameters.ContainsKey("5") || csparams.ContainsKey("5"))
                {
                    if (parameters.ContainsKey("4"))
                    {
                        // Parameter "4" is a 1-based index into the list box of field 7. For
                        // example, "2" selects its second entry, and an index out of range gives
                        // an empty string.
                        FieldList[7].Value =
                            GetListBoxContentAtPosition(int.Parse(parameters["4"]));
                    }
                    if (csparams.ContainsKey("4") && !parameters.ContainsKey("4"))
                    {
                        FieldList[7].Value =
                            GetListBoxContentAtPosition(int.Parse(csparams["4"]));
                    }
                    if (parameters.ContainsKey("5"))
                    {
                        FieldList[8].Value = parameters["5"];
                    }
                    if (csparams.ContainsKey("5") && !parameters.ContainsKey("5"))
                    {
                        FieldList[8].Value = csparams["5"];
                    }
                }
                else
                {
                    // Without a "5" entry, a jump with both "1" and "line" is rebuilt from the
                    // line text. Otherwise it is rebuilt from the cached text when that text has a
                    // "1" entry, or falls back to the default form.
                    if (parameters.ContainsKey("1") && parameters.ContainsKey("line"))
                    {
                        FieldList = IlfGenerator.CreateIlfFromParsedExpression(parameters["line"], Variant);
                    }
                    else
                    {
                        if (IlfGenerator.GlobalCache != null)
                        {
                            if (IlfGenerator.GlobalCache.ContainsKey(Variant.ToString()))
                            {
                                csparams.Parse(IlfGenerator.GlobalCache.GetValue<string>(Variant.ToString().ToUpper()));
                                if (csparams.ContainsKey("1"))
                                {
                                    FieldList = IlfGenerator.CreateIlfFromParsedExpression(
                                        IlfGenerator.GlobalCache.GetValue<string>(Variant.ToString().ToUpper()),
                                        Variant);
                                }
                                else
                                {
                                    FieldList = IlfGenerator.CreateInlineForm();
                                }
                            }
                            else
                            {
                                FieldList = IlfGenerator.CreateInlineForm();
                            }
                        }
                        else
                        {
                            FieldList = IlfGenerator.CreateInlineForm();
                        }
                    }
                }
            }
            else
            {
                // Child level uses the opposite test: the line is parsed when "1" is absent. The
                // cached text is parsed only when it lacks a "1" entry.
                if (!parameters.ContainsKey("1") && parameters.ContainsKey("line"))
                {
                    FieldList = IlfGenerator.CreateIlfFromParsedExpression(parameters["line"], Variant);
                }
                else
                {
                    if (IlfGenerator.GlobalCache != null)
                    {
                        if (IlfGenerator.GlobalCache.ContainsKey(Variant.ToString()))
                        {
                            var temparams = new FoldParams();
                            temparams.Parse(
                                IlfGenerator.GlobalCache.GetValue<string>(Variant.ToString().ToUpper()));
                            if (!temparams.ContainsKey("1"))
                            {
                                FieldList = IlfGenerator.CreateIlfFromParsedExpression(
                                    IlfGenerator.GlobalCache.GetValue<string>(Variant.ToString().ToUpper()),
                                    Variant);
                            }
                            else
                            {
                                FieldList = IlfGenerator.CreateInlineForm();
                            }
                        }
                        else
                        {
                            FieldList = IlfGenerator.CreateInlineForm();
                        }
                    }
                    else
                    {
                        FieldList = IlfGenerator.CreateInlineForm();
                    }
                }
            }

            // Runs after every replacement of FieldList above, so the cached number lands in the
            // final list. Without a "line" parameter it also overrides a number taken from
            // parameter "2".
            if (IlfGenerator.GlobalCache != null && IlfGenerator.GlobalCache.ContainsKey("JumpLabelNumber") && !parameters.ContainsKey("line"))
            {
                JumplabelNumber = IlfGenerator.GlobalCache.GetValue<int>("JumpLabelNumber");
            }

            // With isTest set, the controls, the soft key bar and its display are skipped, but the
            // field visibility below is still applied.
            if (!isTest)
            {
                IlfGenerator.ActivateFieldsAfterCreate(true, FieldList);
                Createsoftkeybar();
                if (SoftKeyBars != null)
                {
                    SoftKeyBars["JumpLabelOpBar"].Show();
                }
            }
            SetIlfFieldVisibility(InternalVariant);
        }

        /// <summary>
        /// Set the field visibility based on the ilf state.
        /// </summary>
        /// <param name="toVariant">To variant.</param>
        protected internal void SetIlfFieldVisibility(InternalLogicTypes toVariant)
        {
            // Indices refer to positions in FieldList, and the label cases need at least 11
            // entries. Jump cases show fields 0, 4 and 7 and differ only in field 1; fields they
            // do not set keep their earlier state.
            switch (toVariant)
            {
                case InternalLogicTypes.Spsjump:
                    FieldList[0].IsVisible = true;
                    FieldList[1].IsVisible = true;
                    FieldList[4].IsVisible = true;
                    FieldList[7].IsVisible = true;
                    break;

                case InternalLogicTypes.Spslabel:
                    FieldList[0].IsVisible = false;
                    FieldList[1].IsVisible = true;
                    FieldList[4].IsVisible = false;
                    FieldList[5].IsVisible = false;
                    FieldList[6].IsVisible = false;
                    FieldList[7].IsVisible = false;
                    FieldList[8].IsVisible = false;
                    FieldList[9].IsVisible = false;
                    FieldList[10].IsVisible = false;
                    break;

                case InternalLogicTypes.Parentjump:
                    FieldList[0].IsVisible = true;
                    FieldList[1].IsVisible = false;
                    FieldList[4].IsVisible = true;
                    FieldList[7].IsVisible = true;
                    break;

                case InternalLogicTypes.Parentlabel:
                    FieldList[0].IsVisible = false;
                    FieldList[1].IsVisible = false;
                    FieldList[4].IsVisible = false;
                    FieldList[5].IsVisible = false;
                    FieldList[6].IsVisible = false;
                    FieldList[7].IsVisible = false;
                    FieldList[8].IsVisible = false;
                    FieldList[9].IsVisible = false;
                    FieldList[10].IsVisible = false;
                    break;
            }

            // count is 1-based, so count >= 5 means FieldList[4] onward. For labels these fields
            // are hidden again after ConditionEvaluate, because the condition evaluation can
            // change visibility.
            var count = 1;
            foreach (var temp in FieldList)
            {
                //evaluate the conditions of visibility to update
                temp.ConditionEvaluate();

                if (toVariant.Equals(InternalLogicTypes.Spslabel) || toVariant.Equals(InternalLogicTypes.Parentlabel))
                {
                    if (count >= 5)
                    {
                        temp.IsVisible = false;
                    }
                }

                // Copies the logic field's visibility onto its control, when one exists, so the
                // control matches the final state.
                if (temp.InlineFormFieldBase != null)
                {
                    temp.InlineFormFieldBase.IsVisible = temp.IsVisible;
                }
                count++;
            }
        }

        /// <summary>
        /// Refuses any change while a program is selected in the module and shows two messages.
        /// </summary>
        protected override bool CanChangeInlineForm()
        {
            if (Module.IsProgramSelected)
            {
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#ChangeNotAllowedFileSelected");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pending inputs are committed before the error check so it sees the latest edits. Errors
        /// block closing only if CheckInlineformForErrorsAndWriteMessage returns false; then the
        /// base checks and the bracket check follow.
        /// </summary>
        protected override bool CanCloseInlineForm()
        {
            InlineFormGenerator.UpdatePendingInputs();
            if (InlineFormGenerator.GetErrorsOfInlineform().Count > 0)
            {
                if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
                {
                    return false;
                }
            }

            if (!base.CanCloseInlineForm())
            {
                return false;
            }

            if (!IlfGenerator.CheckBracketAlignment(FieldList))
            {
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#BracketErrorPSPS");
                return false;
            }

            return true;
        }

        /// <summary>
        /// InternalVariant is set from the copied line first, so it is known even when the copy is
        /// then aborted because the block is incomplete or a program is selected.
        /// </summary>
        protected override EditAnswers CanCopy(InlineFormParameters foldParams)
        {
            SetInternalVariant(foldParams);
            if (!IlfFunctions.IsCompleteBlockCopied(Module, Messages))
            {
                return EditAnswers.Abort;
            }

            if (Module.IsProgramSelected)
            {
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionNotAllowedFileSelected");
                return EditAnswers.Abort;
            }
            return EditAnswers.OK;
        }

        /// <summary>
        /// A plain delete is treated as deleting the complete inline form.
        /// </summary>
        protected override EditAnswers CanDelete(InlineFormParameters parameters)
        {
            return (CanDelete(parameters, EditOperations.DeleteComplete));
        }

        /// <summary>
        /// Starts from the answer stored in IlfService. With a selection, the answer is recomputed
        /// and stored back only when the fold at the selection's start line contains this form's
        /// line. Otherwise the stored answer is returned unchanged. Without a selection, it is
        /// computed each time and not stored.
        /// </summary>
        protected override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
        {
            _canDeleteEditAnswers = IlfService.CanDeleteAnswer;
            if (Module.SelectionSpan.HasContent)
            {
                if (Module.FoldModel.GetFoldByLineNumber(Module.SelectionSpan.StartLine).StartLine.Text.Contains(parameters["line"]))
                {
                    _canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, Module, Messages);
                    IlfService.CanDeleteAnswer = _canDeleteEditAnswers;
                }
            }
            else
            {
                _canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, Module, Messages);
            }
            return _canDeleteEditAnswers;
        }

        /// <summary>
        /// Block changes are never refused here; OnBlockChange does the work.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            return true;
        }

        /// <summary>
        /// Determines whether this instance [can open inline form].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can open inline form]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool CanOpenInlineForm()
        {
            // Inside a spline block, and not on its block or end line, jump and label provider
            // variants must pass CheckJumpAndLabel first. The checks that follow are tried in
            // order, and the first failure shows its messages and returns false.
            var foldHelper = new FoldHelper(Module, Variables, false);

            var checkResult = true;
            if (DecisionHelper.IsInsideSplineBlock(Module, Module.LineCursorIsOn) && (!DecisionHelper.IsCursorOnSplineBlockOrEnd(Module, Module.LineCursorIsOn)))
            {
                string providerVariant = ProviderVariant.ToLower();
                if (providerVariant == "jump" || providerVariant == "label")
                {
                    checkResult = CheckJumpAndLabel(foldHelper);
                }
            }
            if (!checkResult)
            {
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                return false;
            }

            LogicFoldInfos = new LogicFoldInfo(this);
            if (Module.IsProgramSelected)
            {
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionNotAllowedFileSelected");
                return false;
            }
            if (LogicFoldInfos.IsCursorOnHiddenFold)
            {
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                return false;
            }
            if (LogicFoldInfos.IsFoldInFolge && LogicFoldInfos.IsCursorBeforeFolgeStart)
            {
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#DoNotInsertBeforeFirstLine");
                return false;
            }
            // Insert rules: child variants may not go onto a closed parent fold, the cursor must
            // be at a child position or on an opened parent fold, and parent variants may not go
            // onto an opened parent fold or into a child fold.
            if (OpenReason.OpenAction == OpenActions.Insert)
            {
                if (foldHelper.IsCursorOnParentFold(Module.LineCursorIsOn) && (Module.IsCursorOnClosedFold))
                {
                    if (InternalVariant == InternalLogicTypes.Spslabel)
                    {
                        Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                        Messages.ShowMessageFromModule("TPVW", "VwInlineForms#SPSLabelIsNotAllowedAsParent");
                        return false;
                    }
                    if (InternalVariant == InternalLogicTypes.Spsjump)
                    {
                        Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                        Messages.ShowMessageFromModule("TPVW", "VwInlineForms#SPSJumpIsNotAllowedAsParent");
                        return false;
                    }
                }
                if (!foldHelper.IsCursorOnChildPosition(Module.LineCursorIsOn) && !foldHelper.IsCursorOnOpenedParentFold(Module.LineCursorIsOn))
                {
                    Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                    return false;
                }
                if (foldHelper.IsCursorOnParentFold(Module.LineCursorIsOn) && !Module.IsCursorOnClosedFold
                    || foldHelper.IsCursorOnChildFold(Module.LineCursorIsOn))
                {
                    if (InternalVariant == InternalLogicTypes.Parentjump)
                    {
                        Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                        Messages.ShowMessageFromModule("TPVW", "VwInlineForms#ParentJumpIsNotAllowedAsChild");
                        return false;
                    }
                    if (InternalVariant == InternalLogicTypes.Parentlabel)
                    {
                        Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                        Messages.ShowMessageFromModule("TPVW", "VwInlineForms#ParentLabelIsNotAllowedAsChild");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A paste refused earlier in the block aborts at once. CanOpenInlineForm is called before
        /// the check, so its messages appear even when the paste is then refused. Refusing sets
        /// CanPasteBlock false, so later CanPaste calls abort at the first test.
        /// </summary>
        protected override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
        {
            if (!IlfService.CanPasteBlock)
            {
                return EditAnswers.Abort;
            }
            var checkOpenResult = CanOpenInlineForm();

            var spsExpression = parameters["line"];
            CopiedExpression = spsExpression;
            if (IlfFunctions.CanSPSBePastedToModule(Module, Functions.ConvertToLogicType(ProviderVariant), Messages, IlfService) && checkOpenResult)
            {
                return EditAnswers.OK;
            }
            IlfService.CanPasteBlock = false;
            return EditAnswers.Abort;
        }

        /// <summary>
        /// Each command pair and its bar are registered only when neither command of the pair
        /// exists yet, so repeated calls do not add them twice. AddDelOpBar also includes the jump
        /// and label commands.
        /// </summary>
        protected void Createsoftkeybar()
        {
            if (Commands == null || SoftKeyBars == null) { return; }

            if ((!Commands.IsCommandExisting("JumpOperator"))
                && (!Commands.IsCommandExisting("LabelOperator")))
            {
                Commands.AddCommand("LabelOperator", "VwInlineForms#CmdVWSpsLabel", OnLabelCommand);
                Commands.AddCommand("JumpOperator", "VwInlineForms#CmdVWSpsJump", OnJumpCommand);
                SoftKeyBars.AddSoftKeyBar("JumpLabelOpBar", null, "JumpOperator", "LabelOperator");
            }

            if ((!Commands.IsCommandExisting("AddOperator"))
                && (!Commands.IsCommandExisting("DeleteOperator")))
            {
                Commands.AddCommand("AddOperator", "VwInlineForms#NewOP", OnAddOpCommand);
                Commands.AddCommand("DeleteOperator", "VwInlineForms#DelOP", OnDeleteOpCommand);
                SoftKeyBars.AddSoftKeyBar("AddDelOpBar", null, "JumpOperator", "LabelOperator", "DeleteOperator", "AddOperator");
            }
        }

        /// <summary>
        /// A block start clears the collected changes. Replacement runs only when BlockStringList
        /// already holds entries.
        /// </summary>
        protected override void OnBlockChange(InlineFormParameters parametersOfChangedPoint, InlineFormParameters parameters, InlineFormParameters changedParameters, bool isStart = false, bool isEnde = false)
        {
            if (isStart)
            {
                IlfService.BlockStringList = new List<BlockStringItem>();
            }
            if (IlfService.BlockStringList.Count > 0)
            {
                IlfFunctions.ReplaceBlockChanges(true, parameters["line"], Module, IlfService, XEditor);
            }
        }

        /// <summary>
        /// On accept, the fold code is generated before it is written and saved, because both later
        /// steps use FoldCode. On cancel, nothing is written.
        /// </summary>
        protected override void OnCloseInlineForm(bool accept)
        {
            if (accept)
            {
                FoldCode = GenerateFoldCode();
                WriteKrl(FoldCode);
                SaveValuesToGlobalCache();
            }
        }

        /// <summary>
        /// Called when [current field index changed].
        /// </summary>
        /// <param name="o">The o.</param>
        /// <param name="currentFieldIndexChangedEventArgs">The <see cref="CurrentFieldIndexChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnCurrentFieldIndexChanged(object o, CurrentFieldIndexChangedEventArgs currentFieldIndexChangedEventArgs)
        {
            // Maps the control's current field id to the logic field with the same
            // InLineFormIndex. That field becomes CurrentLogicField for the add/delete operator
            // commands. Its own soft key bar is shown, or "Default" when the name is empty or a
            // single space.
            var ilf = (InlineForm)o;
            var currentElement = ilf.Fields[ilf.CurrentFieldIndex].FieldId;

            var existingField = IlfGenerator.FieldList;
            foreach (var field in existingField)
            {
                if (field.InLineFormIndex == currentElement)
                {
                    IlfGenerator.CurrentLogicField = field;
                    if (field.SoftKeyBar == string.Empty || field.SoftKeyBar == " ")
                    {
                        SoftKeyBars["Default"].Show();
                    }
                    else
                    {
                        SoftKeyBars[field.SoftKeyBar].Show();
                    }
                    return;
                }
                // Shown for each non-matching field before the match, so "Default" stays visible
                // when no field matches.
                SoftKeyBars["Default"].Show();
            }
        }

        /// <summary>
        /// Called when [delete].
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected override void OnDelete(InlineFormParameters parameters)
        {
            // A "P" in the fold attributes marks the deleted fold as parent level, which
            // NotfiyParentOnChange and WriteKrl read later.
            _delHelper = new FoldHelper(Module, Variables, true);

            if (parameters["attrib"].ToUpper().Contains("P"))
            {
                _insertAsParent = true;
            }
            else
            {
                _insertAsParent = false;
            }

            // With the Default answer, the deletion is only logged. Otherwise the inline form is
            // removed, each line pair in LineDeleteDict is logged, and child variants clear
            // _insertAsParent again.
            if (_canDeleteEditAnswers == EditAnswers.Default)
            {
                if (_delHelper != null)
                {
                    MessageHelper.LogDelete(Module, _delHelper, Variables);
                }
            }
            else
            {
                IlfFunctions.OnDeleteInlineform(Variables, Module, XEditor, KrlCodeGenerator);
                if (_delHelper != null)
                {
                    foreach (var lineToDel in _delHelper.LineDeleteDict)
                    {
                        MessageHelper.LogDeleteSpsCommand(Module.FileName, lineToDel.Key, lineToDel.Value);
                    }
                }
                if (InternalVariant == InternalLogicTypes.Spsjump || InternalVariant == InternalLogicTypes.Spslabel)
                {
                    _insertAsParent = false;
                }
            }
        }

        /// <summary>
        /// Called when [display inline form].
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="transferParameters">The transfer parameters.</param>
        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            // Child level is chosen only when the cursor is not on a closed fold and the current
            // fold is a movement or spline fold. In every other case, including a child fold whose
            // Variant is neither JUMP nor LABEL, control falls through to the parent path.
            _insertAsParent = false;
            //set the different fold infos
            LogicFoldInfos = new LogicFoldInfo(this);
            //activate the changed fields
            ActivateFieldChanged();
            string variantCompare;
            if (!Module.IsCursorOnClosedFold)
            {
                if (LogicFoldInfos.IsCurrentFoldMovementFold || LogicFoldInfos.IsCurrentFoldSplineFold)
                {
                    IsParent = false;
                    // Without parameters, Variant comes from ProviderVariant; a "variant"
                    // parameter overrides it.
                    if (parameters.Count == 0)
                    {
                        if (ProviderVariant != null)
                        {
                            Variant = Functions.ConvertToLogicType(ProviderVariant);
                        }
                    }
                    if (parameters.Count != 0)
                    {
                        if (parameters.TryGetValue("variant", out variantCompare))
                        {
                            Variant = Functions.ConvertToLogicType(variantCompare);
                        }
                    }
                    if (Variant == LogicTypes.JUMP)
                    {
                        InternalVariant = InternalLogicTypes.Spsjump;
                        // The generator must exist before BuildFieldList, which uses it.
                        // Expression is taken after building so it reflects the prefilled fields.
                        IlfGenerator = new LogicIlfgenerator(InlineFormGenerator, GlobalCache, Variant, this);
                        BuildFieldList(parameters, false);
                        Expression = IlfGenerator.GetExpressionCode(FieldList).Trim();
                        return InlineFormGenerator.GenerateControl("");
                    }
                    if (Variant == LogicTypes.LABEL)
                    {
                        InternalVariant = InternalLogicTypes.Spslabel;
                        // Labels also get a generator built with LogicTypes.JUMP, so both kinds
                        // share one field layout and SetIlfFieldVisibility hides the fields a
                        // label does not use.
                        IlfGenerator = new LogicIlfgenerator(InlineFormGenerator, GlobalCache, LogicTypes.JUMP, this);
                        BuildFieldList(parameters, false);
                        Expression = IlfGenerator.GetExpressionCode(FieldList).Trim();
                        return InlineFormGenerator.GenerateControl("");
                    }
                }
            }
            // Parent level is the fallback. It uses the same Variant selection, with Parentjump or
            // Parentlabel as the internal variant.
            IsParent = true;
            if (parameters.Count == 0)
            {
                if (ProviderVariant != null)
                {
                    Variant = Functions.ConvertToLogicType(ProviderVariant);
                }
            }
            if (parameters.Count != 0)
            {
                if (parameters.TryGetValue("variant", out variantCompare))
                {
                    Variant = Functions.ConvertToLogicType(variantCompare);
                }
            }
            if (Variant == LogicTypes.JUMP)
            {
                InternalVariant = InternalLogicTypes.Parentjump;
                IlfGenerator = new LogicIlfgenerator(InlineFormGenerator, GlobalCache, LogicTypes.JUMP, this);
                BuildFieldList(parameters, false);
                Expression = IlfGenerator.GetExpressionCode(FieldList).Trim();
                return InlineFormGenerator.GenerateControl("");
            }
            if (Variant == LogicTypes.LABEL)
            {
                InternalVariant = InternalLogicTypes.Parentlabel;
                IlfGenerator = new LogicIlfgenerator(InlineFormGenerator, GlobalCache, LogicTypes.JUMP, this);
                BuildFieldList(parameters, false);
                Expression = IlfGenerator.GetExpressionCode(FieldList).Trim();
                return InlineFormGenerator.GenerateControl("");
            }
            // A Variant other than JUMP or LABEL yields no control.
            return null;
        }

        protected override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
        {
            // The pasted "line" is used directly as the fold header, bypassing expression
            // generation. The cursor line is returned as the paste position.
            FoldCode = GenerateFoldCode(parameters["line"]);
            WriteKrl(FoldCode);

            return Module.LineCursorIsOn;
        }

        #endregion InternFunction

        #region Local function

        /// <summary>
        /// Inside a spline block, an opened parent fold and a child fold are allowed. A closed
        /// parent fold, or any other position, is allowed only when the cursor is inside the end
        /// movement.
        /// </summary>
        private bool CheckJumpAndLabel(FoldHelper foldHelper)
        {
            var splineHelper = new SplineBlockInfo(Module, OpenReason.OpenAction, Messages);
            if (!foldHelper.IsCursorOnParentFold(Module.LineCursorIsOn) || Module.IsCursorOnClosedFold)
            {
                if (!foldHelper.IsCursorOnChildFold(Module.LineCursorIsOn) && !splineHelper.IsCursorInsideEndMovement)
                {
                    Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                    return false;
                }
            }
            if (foldHelper.IsCursorOnParentFold(Module.LineCursorIsOn) && Module.IsCursorOnClosedFold && !splineHelper.IsCursorInsideEndMovement)
            {
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the Element of the 1-based entry of field 7's list box. For example, 3 gives the
        /// third entry; 0 or an index past the end gives an empty string.
        /// </summary>
        private string GetListBoxContentAtPosition(int indexOfElement)
        {
            var count = 1;
            foreach (var temp in GlobalConfigAccess.GlobalConfig.GetListBox((FieldList[7].Config.FieldList.Type)).Values)
            {
                if (count == indexOfElement)
                {
                    return temp.Element;
                }
                count++;
            }
            return string.Empty;
        }

        /// <summary>
        /// Classifies the copied line by case-insensitive substrings: "SPS" means child level and
        /// "goto" means jump. For example, "GOTO SPSLabel 4" gives Spsjump and "Label 2" gives
        /// Parentlabel. Without parameters or a "line" entry, InternalVariant is left unchanged.
        /// </summary>
        private void SetInternalVariant(InlineFormParameters foldParams)
        {
            if (foldParams != null)
            {
                if (foldParams.ContainsKey("line"))
                {
                    if (foldParams["line"].IndexOf("SPS", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (foldParams["line"].IndexOf("goto", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            InternalVariant = InternalLogicTypes.Spsjump;
                        }
                        else
                        {
                            InternalVariant = InternalLogicTypes.Spslabel;
                        }
                    }
                    else if (foldParams["line"].IndexOf("goto", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        InternalVariant = InternalLogicTypes.Parentjump;
                    }
                    else
                    {
                        InternalVariant = InternalLogicTypes.Parentlabel;
                    }
                }
            }
        }

        #endregion Local function

        #region InterfaceMethods

        /// <summary>
        /// These explicit implementations expose the inherited Messages, Module, OpenReason and
        /// Variables through ILogicBase.
        /// </summary>
        Messages ILogicBase.Messages
        {
            get { return Messages; }
        }

        BelneVel.Common.Technology.TechHandler2.FileWork.Module ILogicBase.Module
        {
            get { return Module; }
        }

        InlineFormOpenReasons ILogicBase.OpenReason
        {
            get { return OpenReason; }
        }

        VariableProvider ILogicBase.Variables
        {
            get { return Variables; }
        }

        #endregion InterfaceMethods

        #region InternalEnums

        /// <summary>
        /// Internal logic types representing the logic types with the level inside that variant.
        /// </summary>
        protected internal enum InternalLogicTypes
        {
            /// <summary>The spsjump</summary>
            Spsjump,
            /// <summary>The spslabel</summary>
            Spslabel,
            /// <summary>The parentjump</summary>
            /// <remarks>In Case of Parent</remarks>
            Parentjump,
            /// <summary>The parentlabel</summary>
            /// <remarks>In Case of Parent</remarks>
            Parentlabel
        }

        #endregion InternalEnums
    }
}
