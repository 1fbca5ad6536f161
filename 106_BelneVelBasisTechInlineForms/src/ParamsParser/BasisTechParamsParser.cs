/*
 * Turns one line of robot program text into a flat dictionary of string keys and values that
 * describes the inline form for that line. Parse(string) clears the dictionary and then tries a
 * fixed list of line patterns in turn: IF, UNTIL, DECL, WHILE, LOOP, FOR, SWITCH/CASE,
 * TimerAction, INTERRUPT DECL and INTERRUPT ON/OFF. The first pattern that matches writes an
 * "IlfProvider" entry naming the handling class, plus that form's own keys. Conditions in IF,
 * UNTIL, WHILE and INTERRUPT DECL lines go through ParseCondition, which numbers terms and
 * operands from one shared counter. ParseCondition also consults a user list, read from an XML
 * file on every call or taken from UserListDictionary when the file gives no entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using BelneVel.BasisTech.InlineForms.ControlStructure;
using BelneVel.BasisTech.InlineForms.Declarations;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.BasisTech.InlineForms.Interrupt;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;

namespace BelneVel.BasisTech.InlineForms.ParamsParser
{
    /// <summary>
    /// this class provides parsing a file-row to a dictionary of keys /values.
    /// the conversion is done in the constructor
    /// </summary>
    public class BasisTechParamsParser : InlineFormParameters, IParamsParser
    {
        #region fields

        /// <summary>
        /// Set from the OperandLevels value of the user list file when that value parses as an
        /// integer.
        /// </summary>
        private int maxOperands; 

        #endregion

        #region .ctor

        /// <summary>
        /// default constructor
        /// </summary>
        public BasisTechParamsParser()
        {
        }

        /// <summary>
        /// constructor. it performs the conversion
        /// </summary>
        /// <param name="parameters"></param>
        public BasisTechParamsParser(InlineFormParameters parameters)
        {
            //Copy Dictionary-Elements
            foreach (var kv in parameters)
            {
                // Copies each entry with Add, so the new parser starts with the same keys and
                // values as the given parameters.
                this.Add(kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// constructor. it performs the conversion
        /// </summary>
        /// <param name="file"></param>
        /// <param name="currentLineNumber"></param>
        public BasisTechParamsParser(ICodeRead file, int currentLineNumber)
        {
            // Reads the line at currentLineNumber and parses it at once, so the new object already
            // holds the keys for that line.
            this.Parse(file, currentLineNumber);
        }

        /// <summary>
        /// constructor. it performs the conversion
        /// </summary>
        /// <param name="file"></param>
        /// <param name="currentLineNumber"></param>
        public BasisTechParamsParser(Module file, int currentLineNumber)
        {
            this.Parse(file, currentLineNumber);
        }

        /// <summary>
        /// constructor. it performs the conversion
        /// </summary>
        /// <param name="fold"></param>
        public BasisTechParamsParser(string fold)
        {
            // The string is the text of a single line, parsed immediately by Parse(string).
            this.Parse(fold);
        } 
        #endregion

        #region public

        /// <summary>
        /// initiates the conversion
        /// </summary>
        /// <param name="file"></param>
        /// <param name="currentLineNumber"></param>
        public void Parse(ICodeRead file, int currentLineNumber)
        {
            // The line is fetched by number and passed unchanged to Parse(string), which does all
            // of the matching.
            var foldText = file.GetLine(currentLineNumber);
            this.Parse(foldText);
        }

        /// <summary>
        /// initiates the conversion
        /// </summary>
        /// <param name="file"></param>
        /// <param name="currentLineNumber"></param>
        public void Parse(Module file, int currentLineNumber)
        {
            var foldText = file.GetLine(currentLineNumber);
            this.Parse(foldText);
        }

        /// <summary>
        /// initiates the conversion
        /// </summary>
        /// <param name="foldText"></param>
        public void Parse(string foldText)
        {
            // Clearing first means that a reused parser never keeps keys from an earlier line; if
            // no pattern below matches, the dictionary stays empty.
            this.Clear();

            // Order matters: the first matcher that succeeds returns true and ends the chain, so
            // an earlier pattern wins whenever two could match the same text.
            if (this.ParseIfThen(foldText))
            {
                return;
            }

            if (this.ParseRepeatUntil(foldText))
            {
                return;
            }

            if (this.ParseDeclRuntimeVar(foldText))
            {
                return;
            }

            if (this.ParseWhile(foldText))
            {
                return;
            }

            if (this.ParseLoop(foldText))
            {
                return;
            }

            if (this.ParseFor(foldText))
            {
                return;
            }

            if (this.ParseSwitchCase(foldText))
            {
                return;
            }

            if (this.ParseTimer(foldText))
            {
                return;
            }

            if (this.ParseInterruptDecl(foldText))
            {
                return;
            }

            // This is the last matcher, so its result is not checked; a line it does not match
            // simply leaves the dictionary empty.
            this.ParseInterruptOnOff(foldText);
        }

        /// <summary>
        /// Used as the user list when ReadUserListConfig returns no entries; the file always takes
        /// precedence when it has any.
        /// </summary>
        public Dictionary<string, string> UserListDictionary { get; set; } 
        #endregion

        #region private

        /// <summary>
        /// Matches a line starting with IF and captures everything up to the first THEN, without
        /// regard to case. For example, "IF $IN[3] THEN" gives the condition "$IN[3] ".
        /// </summary>
        private bool ParseIfThen(string foldText)
        {
            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            var match = Regex.Match(foldText, @"^\s*IF\s*(?<condition>.+?)THEN", options);
            if (match.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.ControlStructure.IfThen");
                this.ParseCondition(match, options);
                return true;
            }
            return false;
        }

        private bool ParseRepeatUntil(string foldText)
        {
            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            // Captures everything after UNTIL to the end of the line as the condition.
            var match = Regex.Match(foldText, @"^\s*UNTIL\s*(?<condition>.+)", options);
            if (match.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.ControlStructure.RepeatUntil");
                this.ParseCondition(match, options);
                return true;
            }
            return false;
        }

        private bool ParseDeclRuntimeVar(string foldText)
        {
            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            // Accepts only the types INT, REAL, BOOL and CHAR, each followed by one name. For
            // example, "DECL INT counter" stores the name counter and the type INT, with the type
            // kept in the case in which it was written.
            var match = Regex.Match(foldText, @"^\s*DECL\s+(?<vartype>(INT|REAL|BOOL|CHAR))\s+(?<varname>[\w_]+)", options);
            if (match.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.Declarations.DeclVariable");
                this.AddOrChangeWithEncode(DeclVariable.VarNameKey, match.Groups["varname"].Value);
                this.AddOrChangeWithEncode(DeclVariable.VarTypeKey, match.Groups["vartype"].Value);
                return true;
            }
            return false;
        }

        private bool ParseWhile(string foldText)
        {
            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            // WHILE must be followed by at least one whitespace character; the rest of the line
            // becomes the condition.
            var match = Regex.Match(foldText, @"^\s*WHILE\s+(?<condition>.+)", options);
            if (match.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.ControlStructure.While");
                this.ParseCondition(match, options);
                return true;
            }
            return false;
        }

        private bool ParseFor(string foldText)
        {
            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            // This pattern has no start anchor, and the bounds and step must be integer literals,
            // so "FOR I = 1 TO N" does not match. For example, "FOR I = 1 TO 10 STEP 2" gives the
            // name I, from 1, to 10 and step 2.
            var match = Regex.Match(foldText, @"FOR\s+(?<varname>[\w_$]+)\s*=\s*(?<from>-?\d+)\s+TO\s+(?<to>-?\d+)(\s+STEP\s+(?<step>-?\d+))?", options);
            if (match.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.ControlStructure.ForEndfor");
                this.AddOrChangeWithEncode(ForEndfor.VarNameParamIdentifier, match.Groups["varname"].Value);
                this.AddOrChangeWithEncode(ForEndfor.FromValueParamIdentifier, match.Groups["from"].Value);
                this.AddOrChangeWithEncode(ForEndfor.ToValueParamIdentifier, match.Groups["to"].Value);
                // The step key is written only when a STEP clause is present; otherwise it is left
                // out entirely.
                if (!string.IsNullOrEmpty(match.Groups["step"].Value))
                {
                    this.AddOrChangeWithEncode(ForEndfor.StepValueParamIdentifier, match.Groups["step"].Value);
                }
                return true;
            }
            return false;
        }

        private bool ParseLoop(string foldText)
        {
            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            // With no word boundary after LOOP, any line that starts with those four letters
            // matches.
            var matchLoop = Regex.Match(foldText, @"^\s*LOOP\s*", options);
            if (matchLoop.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.ControlStructure.Loop");
                return true;
            }
            return false;
        }

        private bool ParseSwitchCase(string foldText)
        {
            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            // SWITCH takes a single identifier, which may include $, and stores it as the switch
            // condition.
            var matchSwitch = Regex.Match(foldText, @"^\s*SWITCH\s+(?<condition>[$\w]+)\s*", options);
            if (matchSwitch.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.ControlStructure.SwitchCase");
                this.AddOrChangeWithEncode(SwitchCase.ConditionParamIdentifier, matchSwitch.Groups["condition"].Value);
                return true;
            }
            // A CASE line uses the same provider as SWITCH but adds IlfCommand "CASE" so the two
            // can be told apart. Its value list may hold #, letters, digits, dots, commas, spaces
            // and quotes, so "CASE 1,2" stores "1,2".
            matchSwitch = Regex.Match(foldText, @"^\s*CASE\s+(?<case>[#\w\., ""]+)\s*", options);
            if (matchSwitch.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.ControlStructure.SwitchCase");
                this.AddOrChangeWithEncode("IlfCommand", "CASE");
                this.AddOrChangeWithEncode(SwitchCase.CaseParamIdentifier, matchSwitch.Groups["case"].Value);
                return true;
            }
            return false;
        }

        private bool ParseTimer(string foldText)
        {
            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            // Accepts only the three actions listed, a non-negative index and a signed integer
            // value. For example, "TimerAction(#TIMERSTART, 3, 0)" stores the action #TIMERSTART,
            // the index 3 and the value 0.
            var matchTimerAction = Regex.Match(foldText, @"^\s*TimerAction\s*\(\s*(?<action>(#TIMERSTART|#TIMERSTOP|#TIMEOUT))\s*,\s*(?<index>\d+)\s*,\s*(?<value>-?\d+)\s*\)", options);

            if (matchTimerAction.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.Logics.Timer");
                this.AddOrChangeWithEncode("BelneVel.BasisTech.InlineForms.Logics.Timer.Action", matchTimerAction.Groups["action"].Value);
                this.AddOrChangeWithEncode("BelneVel.BasisTech.InlineForms.Logics.Timer.Index", matchTimerAction.Groups["index"].Value);
                this.AddOrChangeWithEncode("BelneVel.BasisTech.InlineForms.Logics.Timer.Value", matchTimerAction.Groups["value"].Value);
                return true;
            }
            return false;
        }

        private bool ParseInterruptDecl(string foldText)
        {
            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            // Needs exactly one space between INTERRUPT and DECL. The lazy condition group stops
            // at the first DO, and the word after DO is taken as the subroutine name. For example,
            // "INTERRUPT DECL 5 WHEN $IN[1] DO H1" gives priority 5, the condition " $IN[1] " and
            // the subroutine H1.
            var matchInterruptDecl = Regex.Match(foldText, @"^\s*INTERRUPT DECL\s+(?<index>\d+)\s+WHEN(?<condition>.+?)DO\s+(?<subprog>\w+)", options);
            if (matchInterruptDecl.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.Interrupt.Decl");
                this.AddOrChangeWithEncode("Landalia.Interrupt.Priority", matchInterruptDecl.Groups["index"].Value);
                // The condition is parsed between the priority and the subroutine, so the term and
                // operand keys come from the group named "condition", just as they do for IF.
                this.ParseCondition(matchInterruptDecl, options);
                this.AddOrChangeWithEncode("Landalia.Interrupt.Subroutine", matchInterruptDecl.Groups["subprog"].Value);
                return true;
            }
            return false;
        }

        private bool ParseInterruptOnOff(string foldText)
        {
            var options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
            // For example, "INTERRUPT ON 2" stores the action ON and the interrupt number 2.
            var matchInterruptOnOff = Regex.Match(foldText, @"^\s*INTERRUPT\s+(?<action>(ON|OFF))\s+(?<index>\d+)", options);
            if (matchInterruptOnOff.Success)
            {
                this.AddOrChangeWithEncode("IlfProvider", "BelneVel.BasisTech.InlineForms.Interrupt.InterruptOnOff");
                this.AddOrChangeWithEncode(InterruptOnOff.ActionKey, matchInterruptOnOff.Groups["action"].Value);
                this.AddOrChangeWithEncode(InterruptOnOff.IntNumberKey, matchInterruptOnOff.Groups["index"].Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes numbered term and operand keys for the condition group in match. One counter
        /// numbers both kinds, so each number is unique across terms and operands. Operand keys
        /// carry the number of their term as ".Term{n}". At the end, the term numbers and the
        /// operand numbers are each stored as one comma-separated list.
        /// </summary>
        private void ParseCondition(Match match, RegexOptions regexOptions)
        {
            // The user list file is read again each time a condition is parsed; UserListDictionary
            // is used only when the file yields nothing.
            var userListConfig = ReadUserListConfig();
            if (userListConfig.Count < 1 && this.UserListDictionary != null)
            {
                userListConfig = this.UserListDictionary;
            }
            //***1st: split rest from condition
            var conditionMatch = match.Groups["condition"].Value;

            // Counter shared by terms and operands; it is incremented before each use, so
            // numbering starts at 1.
            var index = 0;

            // split the complete condition in sub conditions
            var termMatches =
                Regex.Matches(
                    conditionMatch,
                    @"(?<termOperand>AND|OR|EXOR)?\s*(?<termNot>NOT)?\s*\((?<opCondition>[^()]+|(?<Level>\()|(?<-Level>\)))+(?(Level)(?!))\)\s*",
                    regexOptions);

            // Holds the term numbers, joined at the end into the term-numbers entry.
            var termNumbers = new List<string>();
            var operandNumbers = new List<string>();
            // When the condition has no parenthesised term, the whole condition becomes term 1
            // with a single operand 2, stored as raw text under the condition key. It is not split
            // at AND/OR, and ParseIfThenBoolCondition is not called for it. For example, "$IN[3] "
            // gives the term list "1" and the operand list "2".
            if (termMatches.Count == 0)
            {
                // simple condition without sub tems
                index++;
                termNumbers.Add(index.ToString());
                this.AddOrChangeWithEncode(string.Format("{0}{1}", CtrlParamIdentifiers.CtrlStructLogicTermParamIdentifier, index), "None");
                this.AddOrChangeWithEncode(string.Format("{0}{1}", CtrlParamIdentifiers.CtrlStructNotParamIdentifier, index), "False");
                
                // loopindex keeps the term number so that operand 2 is keyed as ".Term1".
                var loopindex = index;
                index++;
                operandNumbers.Add(index.ToString());
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructOpParamIdentifier, index, loopindex), "None");
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructNotParamIdentifier, index, loopindex), "False");
                // The system variable is left empty and the index set to "1", the same defaults
                // that ParseIfThenBoolCondition writes for text it does not recognise.
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier, index, loopindex), string.Empty);
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexParamIdentifier, index, loopindex), "1");
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier, index, loopindex), string.Empty);
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructConditionParamIdentifier, index, loopindex), conditionMatch);
            }
            
            // Each match is one parenthesised term, found with balancing groups so that nested
            // brackets stay inside it, together with an optional leading AND/OR/EXOR and NOT. For
            // example, "(A AND B) OR NOT (C)" gives term 1 with operands 2 and 3, then term 4 with
            // operand 5, so the term list is "1, 4" and the operand list is "2, 3, 5".
            foreach (Match cMatch in termMatches)
            {
                // next term with sub conditions
                if (cMatch.Success)
                {
                    index++;
                    termNumbers.Add(index.ToString());

                    var termNot = cMatch.Groups["termNot"].Value;
                    var termOperand = cMatch.Groups["termOperand"].Value;

                    // Captures[0] is the whole match; cutting at the first '(' drops the leading
                    // operator and NOT. The trims then strip spaces and every leading and trailing
                    // bracket, so "OR NOT (C) " becomes "C" and "((A))" becomes "A".
                    var firstBracket = cMatch.Captures[0].Value.IndexOf('(');
                    var restWithoutBrackets =
                        (firstBracket < 0 ? cMatch.Captures[0].Value : cMatch.Captures[0].Value.Substring(firstBracket)).Trim()
                        .Trim(new[] {'(', ')'});

                    // A term with no leading operator is stored as "None", and a term without NOT
                    // as "False".
                    this.AddOrChangeWithEncode(string.Format("{0}{1}", CtrlParamIdentifiers.CtrlStructLogicTermParamIdentifier, index), string.IsNullOrEmpty(termOperand) ? "None" : termOperand);
                    this.AddOrChangeWithEncode(string.Format("{0}{1}", CtrlParamIdentifiers.CtrlStructNotParamIdentifier, index), string.IsNullOrEmpty(termNot) ? "False" : "True");
                    
                    // split the subterm at operands, operands are EXOR, AND, OR
                    // (because there are no more brackets, the condition is a pure OR, AND or EXOR condition)
                    var operatorMatches = Regex.Matches(restWithoutBrackets, @"(?<= )(?<opOperand>EXOR|AND|OR)", regexOptions & ~RegexOptions.IgnoreCase);

                    // The split and operatorMatches both need a space before the operator and are
                    // case-sensitive. A lowercase "and" is therefore neither counted by operatorMatches
                    // nor split.
                    var restList = restWithoutBrackets.Split(new[] { " EXOR", " AND", " OR" }, StringSplitOptions.RemoveEmptyEntries).ToList();

                    // explicit number conversions to ensure the preservance of the sequence during the dictionary access
                    var termNumber = index;
                    // The i-th piece of the split belongs to the (i-1)-th operator match, so the
                    // first operand gets "None" and each later operand gets the operator that came
                    // before it. For example, "A AND B" gives "None" for operand 2 and "AND" for
                    // operand 3.
                    for (int i = 0; i < restList.Count; i++)
                    {
                        index++;
                        operandNumbers.Add(index.ToString());

                        if (i > 0)
                        {
                            this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructOpParamIdentifier, index, termNumber), operatorMatches[i - 1].Value);
                        }
                        else
                        {
                            this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructOpParamIdentifier, index, termNumber), "None");
                        }

                        // not in condition term is "not stuff" -> it belongs to the operator
                        var matcho = Regex.Match(restList[i], @"\s*(?<opNot>NOT)?\s*(?<rest>.+)", regexOptions);
                        if (matcho.Success)
                        {
                            var opNot = matcho.Groups["opNot"].Value;
                            var opCondition = matcho.Groups["rest"].Value;

                            this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructNotParamIdentifier, index, termNumber),
                                                       string.IsNullOrEmpty(opNot) ? "False" : "True");

                            // The operand text without NOT is classified and written under the
                            // same operand and term numbers.
                            this.ParseIfThenBoolCondition(opCondition, regexOptions, index, termNumber, userListConfig);
                        }
                    }
                }
            }
            
            // Both lists are written with Add rather than AddOrChangeWithEncode; this is the last
            // step, after every term and operand has been numbered.
            if (termNumbers.Count > 0)
            {
                this.Add(CtrlParamIdentifiers.CtrlStructTermNumbersParamIdentifier, termNumbers.Aggregate((a, b) => a + ", " + b));
            }

            if (operandNumbers.Count > 0)
            {
                this.Add(CtrlParamIdentifiers.CtrlStructOpNumbersParamIdentifier, operandNumbers.Aggregate((a, b) => a + ", " + b));
            }
        }

        /// <summary>
        /// Classifies one operand and writes its system variable, index and index-name keys. The
        /// patterns are tried in order and are not anchored, so the first one found anywhere in the
        /// text wins. For example, "$IN[3]==TRUE" stores IN with index 3, and for these system
        /// variables the text around the match is not stored.
        /// </summary>
        private void ParseIfThenBoolCondition(string boolCondition, RegexOptions regexOptions, int index, int termIndex, Dictionary<string, string> userListConfig)
        {
            var subTermMatch = Regex.Match(boolCondition, @"\$IN\[(?<index>\d+)\]", regexOptions);
            if (subTermMatch.Success)
            {
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier, index, termIndex), "IN");
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexParamIdentifier, index, termIndex), subTermMatch.Groups["index"].Value);
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier, index, termIndex), string.Empty);
                return;
            }
            subTermMatch = Regex.Match(boolCondition, @"\$OUT\[(?<index>\d+)\]", regexOptions);
            if (subTermMatch.Success)
            {
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier, index, termIndex), "OUT");
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexParamIdentifier, index, termIndex), subTermMatch.Groups["index"].Value);
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier, index, termIndex), string.Empty);
                return;
            }
            subTermMatch = Regex.Match(boolCondition, @"\$CYCFLAG\[(?<index>\d+)\]", regexOptions);
            if (subTermMatch.Success)
            {
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier, index, termIndex), "CYCFLAG");
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexParamIdentifier, index, termIndex), subTermMatch.Groups["index"].Value);
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier, index, termIndex), string.Empty);
                return;
            }
            subTermMatch = Regex.Match(boolCondition, @"\$TIMER_FLAG\[(?<index>\d+)\]", regexOptions);
            if (subTermMatch.Success)
            {
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier, index, termIndex), "TIMER");
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexParamIdentifier, index, termIndex), subTermMatch.Groups["index"].Value);
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier, index, termIndex), string.Empty);
                return;
            }
            subTermMatch = Regex.Match(boolCondition, @"\$FLAG\[(?<index>\d+)\]", regexOptions);
            if (subTermMatch.Success)
            {
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier, index, termIndex), "FLAG");
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexParamIdentifier, index, termIndex), subTermMatch.Groups["index"].Value);
                this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier, index, termIndex), string.Empty);
                return;
            }
            // Reached only when none of the system variables matched; the user list is tried only
            // when it has at least one key.
            if ((userListConfig?.Keys?.Count ?? 0) > 0)
            {
                // The list keys are joined as regex alternatives, so the keys A and B give "A|B".
                var aggregate = userListConfig.Keys.Aggregate((a, b) => a + "|" + b);
                subTermMatch = Regex.Match(boolCondition, @"\(?(?<varName>(" + aggregate + "))(?<cond>.*)\\)?", regexOptions);
                if (subTermMatch.Success)
                {
                    // On a match, the list name is stored as the system variable with index "1",
                    // and the text captured after it is stored as the condition.
                    this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier, index, termIndex), subTermMatch.Groups["varName"].Value);
                    this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexParamIdentifier, index, termIndex), "1");
                    this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier, index, termIndex), string.Empty);
                    this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructConditionParamIdentifier, index, termIndex), subTermMatch.Groups["cond"].Value);
                    return;
                }
            }
            // This fallback keeps the whole operand text as the condition, with no system variable
            // and index "1".
            this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructSysVarParamIdentifier, index, termIndex), string.Empty);
            this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexParamIdentifier, index, termIndex), "1");
            this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier, index, termIndex), string.Empty);
            this.AddOrChangeWithEncode(string.Format("{0}{1}.Term{2}", CtrlParamIdentifiers.CtrlStructConditionParamIdentifier, index, termIndex), boolCondition);
        }

        /// <summary>
        /// Returns the Item values of the user list from a fixed XML file as both keys and values.
        /// It returns an empty dictionary when the file is missing or has no
        /// /Config/WaitForUserList node.
        /// </summary>
        private Dictionary<string, string> ReadUserListConfig()
        {
            Dictionary<string, string> outDictionary = new Dictionary<string, string>();
            // The path is fixed in the code and cannot be changed by an argument.
            var configFile = @"C:\KRC\USER\WaitForUserList.xml";
            if (System.IO.File.Exists(configFile))
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(configFile);
                if (xmlDoc.SelectSingleNode("/Config/WaitForUserList") == null)
                {
                    return outDictionary;
                }
                var deserialized = SerializeHelper.Deserialize<Config>(xmlDoc.OuterXml);
                if (deserialized != null && deserialized.WaitForUserList!=null && deserialized.WaitForUserList.ListParam != null)
                {
                    foreach (var param in deserialized.WaitForUserList.ListParam)
                    {
                        // Add throws an exception when the same Item appears twice, because Item
                        // is used as both key and value.
                        outDictionary.Add(param.Item, param.Item);
                    }
                }

                int nOperandLevels;
                // maxOperands is only changed when OperandLevels parses as an integer; otherwise
                // it keeps its previous value.
                if (int.TryParse(deserialized.WaitForUserList.OperandLevels, out nOperandLevels))
                {
                    this.maxOperands = nOperandLevels;
                }

                return outDictionary;
            }

            return outDictionary;
        }
        #endregion

        #region interface-implementation

        /// <summary>
        /// These explicit interface members forward to the inherited dictionary members of the same
        /// names, so callers that hold the object as IParamsParser see the same entries.
        /// </summary>
        IEqualityComparer<string> IParamsParser.Comparer
        {
            get { return this.Comparer; }
        }

        Dictionary<string, string>.KeyCollection IParamsParser.Keys
        {
            get { return this.Keys; }
        }

        Dictionary<string, string>.ValueCollection IParamsParser.Values
        {
            get { return this.Values; }
        }

        bool IParamsParser.ContainsValue(string value)
        {
            return this.ContainsValue(value);
        }

        Dictionary<string, string>.Enumerator IParamsParser.GetEnumerator()
        {
            return this.GetEnumerator();
        } 
        #endregion
    }
}
