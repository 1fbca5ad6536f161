/*
 * Offers and applies quick fixes for calls to functions that are not declared, or whose return
 * value is not used. ProvideResolutions reads the call and any candidate function from the
 * analyser result's Userdata and builds the list of offered fixes. Solve sends the chosen fix id
 * to a helper, and each helper edits the source through the refactoring manager. GetRequiredType
 * infers the type the call site expects. That type decides whether the fixes produce a procedure
 * (DEF/EXT) or a function (DEFFCT/EXTFCT), and which return type they write. The two fields are
 * filled by CreateVariable and read later by the DeclareId snippet callback.
 */
using ICSharpCode.AvalonEdit.Snippets;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Common.Snippets;
using BelneVel.Editors.Common.Snippets.Macros;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Krl.Analysers
{
    using Snippet = ICSharpCode.AvalonEdit.Snippets.Snippet;
    /// <summary>
    /// Registered for both analyser ids, so one resolver handles a call to a missing function and a
    /// call whose result is thrown away.
    /// </summary>
    [AnalyserId("UndeclaredFunction", "ReturnValueNotEvaluated")]
    class UndeclaredFunctionQuickFixResolver : QuickFixResolverBase
    {
        /// <summary>
        /// Lower-cased names that already have a declaration in the calling function or its
        /// module's declaration list, filled by CreateVariable so that DeclareId can skip names
        /// that are already declared.
        /// </summary>
        private List<string> declaredIds;
        /// <summary>
        /// Return type name of the candidate function, set by CreateVariable and used both in the
        /// macro text and in the DECL line built by DeclareId.
        /// </summary>
        private string typeName;

        /// <summary>
        /// The refactoring manager passed to the base class is the only way this resolver changes
        /// documents.
        /// </summary>
        public UndeclaredFunctionQuickFixResolver(IRefactoringManager refactoringManager) : base(refactoringManager)
        {
        }

        /// <summary>
        /// Inserts an external declaration into the function that contains the call, so the call
        /// resolves against a routine defined in another module.
        /// </summary>
        private bool AddExtFctStatement(IKrlCall call)
        {
            IKrlFunction callFctDeclaration = call.GetParentNode<IKrlFunction>();
            // A call outside any function has no place for the declaration, so the fix reports
            // failure and nothing is changed.
            if (callFctDeclaration == null)
            {
                return false;
            }

            int insertionLine = GetInsertionLine(callFctDeclaration);
            string parameterString = GetParameterString(call);
            IKrlDataType requiredType = GetRequiredType(call);
            // The type name keeps a trailing space so the format below needs no extra separator;
            // with no type the placeholder is empty.
            string returnTypeString = Equals(requiredType, DataType.None) ? string.Empty : requiredType.GetName() + " ";
            // Placeholder 3 comes first, so for an INT result and one INT argument the text is
            // "EXTFCT INT f(INT:IN)", and for a procedure with no arguments it is "EXT f()".
            string externalFctStatement = string.Format(
                "{3} {0}{1}({2})",
                returnTypeString,
                call.FunctionName, parameterString,
                Equals(requiredType, DataType.None) ? "EXT" : "EXTFCT");

            // InvolvedLines marks the line of the call as the line this change relates to.
            InsertLineChange changeInsert = new InsertLineChange(
                call.Module.SourcePath,
                insertionLine,
                externalFctStatement,
                true)
            {
                InvolvedLines = new LineSpan(call.Line, call.Line)
            };

            RefactoringManager.MakeChange(changeInsert);

            return true;
        }

        /// <summary>
        /// Builds the offered fixes from the Userdata entries "Call", "FunctionCandidate" and
        /// "ReturnValueNotEvaluated". A result without a usable call gets an empty list.
        /// </summary>
        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            var resolutions = new List<Resolution>();
            var userdata = result.Userdata;
            var call = userdata.ContainsKey("Call") ? userdata["Call"] as IKrlCall : null;

            if (call == null)
            {
                return resolutions;
            }

            var requiredType = GetRequiredType(call);
            var candidate = userdata.ContainsKey("FunctionCandidate") ? userdata["FunctionCandidate"] as IKrlFunction : null;


            // A result from the ReturnValueNotEvaluated analyser only offers to capture the return
            // value, and only when the called function is known.
            if (userdata.ContainsKey("ReturnValueNotEvaluated"))
            {
                if (candidate != null)
                {
                    resolutions.Add(new Resolution(this, "CreateVariable", result, BelneVel.Editors.Properties.Resources.EvaluateReturnValue));
                }
            }
            else
            {


                // A candidate means a function with this name exists in another module but is not
                // visible here, so making it GLOBAL is offered first.
                if ((userdata.ContainsKey("FunctionCandidate")) && (candidate != null))
                {
                    string candidateDescription = string.Format(Properties.Resources.MakeCandidateGlobal, candidate.Module.Name);
                    resolutions.Add(new Resolution(this, "MakeCandidateGlobal", result, candidateDescription));
                }

                // Only a call used as a statement (required type None) can be satisfied by a plain
                // program, so DeclareProgram is offered only then.
                if (Equals(requiredType, DataType.None))
                {
                    resolutions.Add(new Resolution(this, "DeclareProgram", result, string.Format(BelneVel.Editors.Properties.Resources.CreateProgramm, call.FunctionName)));
                }

                // A local function stub is offered in every case. It is the fallback when the
                // expected type is Unknown.
                resolutions.Add(new Resolution(this, "DeclareLocalFunction", result, string.Format(Properties.Resources.CreateFunction, call.FunctionName)));

                // An EXT/EXTFCT declaration is offered only when no candidate exists, and the
                // description matches the keyword that AddExtFctStatement will write.
                if (ResolutionWithExtStatementPossible(result))
                {
                    if (Equals(requiredType, DataType.None))
                    {
                        resolutions.Add(new Resolution(this, "AddExtFctStatement", result, Properties.Resources.AddExtStatement));
                    }
                    else
                    {
                        resolutions.Add(new Resolution(this, "AddExtFctStatement", result, Properties.Resources.AddExtFctStatement));
                    }
                }

            }


            return resolutions;
        }

        /// <summary>
        /// Any id not handled below ("DeclareProgram" or "DeclareLocalFunction") falls through to
        /// inserting a new routine after the function that contains the call.
        /// </summary>
        public override bool Solve(Resolution resolution)
        {
            if (resolution.Id.Equals("CreateVariable"))
            {
                // Userdata entries are cast with "as", so a missing or wrongly typed entry reaches
                // the helper as null.
                return CreateVariable(resolution.Result.Userdata["FunctionCandidate"] as IKrlFunction, resolution.Result.Userdata["Call"] as IKrlCall);
            }
            if (resolution.Id.Equals("MakeCandidateGlobal"))
            {
                return MakeCandidateGlobal(resolution.Result.Userdata["FunctionCandidate"] as IKrlFunction);
            }
            if (resolution.Id.Equals("AddExtFctStatement"))
            {
                return AddExtFctStatement(resolution.Result.Userdata["Call"] as IKrlCall);
            }

            var call = resolution.Result.Userdata["Call"] as IKrlCall;
            // The null-conditional stops a missing call from throwing, and it is then rejected as
            // a call with no enclosing function.
            var function = call?.GetParentNode<IKrlFunction>();
            if (function == null)
            {
                return false;
            }

            InsertRequiredSnippet(resolution, call, function);
            return true;
        }

        /// <summary>
        /// Appends each name as an editable placeholder followed by ":IN", and returns the
        /// placeholders in argument order so the declarations can be bound to them.
        /// </summary>
        private List<SnippetReplaceableTextElement> AddArguments(Snippet snippet, IList<string> names)
        {
            string last = names.LastOrDefault();
            var listOfArguments = new List<SnippetReplaceableTextElement>();
            // An empty name list yields an empty list and adds nothing between the parentheses.
            if (last != null)
            {
                foreach (string name in names)
                {
                    var argument = new SnippetReplaceableTextElement { Text = name };
                    listOfArguments.Add(argument);
                    snippet.Elements.Add(argument);
                    snippet.Elements.Add(new SnippetTextElement { Text = ":IN" });
                    // The separator is decided by comparing with the final name's text, so ", "
                    // follows each name that differs from it.
                    if (!last.Equals(name))
                    {
                        snippet.Elements.Add(new SnippetTextElement { Text = ", " });
                    }
                }
            }
            return listOfArguments;
        }

        /// <summary>
        /// Adds one indented declaration line per parameter, matched by index, so arguments must
        /// line up one to one with call.Arguments.
        /// </summary>
        private void AddParameterDeclarations(Snippet snippet, List<SnippetReplaceableTextElement> arguments, IKrlCall call)
        {
            for (int i = 0; i < arguments.Count; ++i)
            {
                SnippetReplaceableTextElement ra = arguments[i];
                IKrlDataType type = call.Arguments[i].GetResultingType();
                snippet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine });
                // Custom types get an explicit DECL keyword; other types are written as "   INT
                // x".
                if (type is CustomDataType)
                {
                    snippet.Elements.Add(new SnippetTextElement { Text = "   DECL " });
                }
                else
                {
                    snippet.Elements.Add(new SnippetTextElement { Text = "   " });
                }
                // An argument whose type cannot be resolved is declared with the literal type name
                // UNKNOWN.
                snippet.Elements.Add(new SnippetTextElement { Text = type == null ? "UNKNOWN" : type.GetName() });
                snippet.Elements.Add(new SnippetTextElement { Text = " " });
                // The bound element mirrors the header placeholder, so renaming a parameter in the
                // signature also renames it in its declaration.
                snippet.Elements.Add(new SnippetBoundElement { TargetElement = ra });
            }

        }

        /// <summary>
        /// Reuses the name of an argument that is a plain identifier and gives a generated name to
        /// anything else. The counter only advances for generated names, so f(x, 3, a+1) gives x,
        /// arg1, arg2.
        /// </summary>
        private IList<string> ComputeArgumentNames(IEnumerable<IKrlExpression> arguments)
        {
            var argumentNames = new List<string>();
            var index = 1;
            foreach (IKrlExpression argument in arguments)
            {
                IKrlIdentifierReference idr;
                if (argument.TryGetIdentifierReference(out idr))
                {
                    string name = idr.Name;
                    argumentNames.Add(name);
                }
                else
                {
                    argumentNames.Add("arg" + index);
                    ++index;
                }
            }
            return argumentNames;
        }

        /// <summary>
        /// Builds an interactive snippet for a new routine. With call f(a) and required INT it
        /// gives "DEFFCT INT f(a:IN)", "   INT a", the caret line, "   RETURN " plus INT's default
        /// value, and "ENDFCT".
        /// </summary>
        private Snippet CreateFunctionSnippet(IKrlCall call, IKrlDataType returnType, bool forceFunction)
        {
            IList<string> argumentNames = ComputeArgumentNames(call.Arguments);
            var snippet = new Snippet();
            snippet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine });
            // forceFunction turns a call with type None into a DEFFCT whose return type is left as
            // the editable placeholder "TYPE".
            var isFunction = !Equals(returnType, DataType.None) | forceFunction;
            snippet.Elements.Add(new SnippetTextElement { Text = isFunction ? "DEFFCT " : "DEF " });
            if (isFunction)
            {
                snippet.Elements.Add(new SnippetReplaceableTextElement { Text = Equals(returnType, DataType.None) ? "TYPE" : returnType.GetName() });
                snippet.Elements.Add(new SnippetTextElement { Text = " " });
            }
            snippet.Elements.Add(new SnippetTextElement { Text = call.FunctionName });
            snippet.Elements.Add(new SnippetTextElement { Text = "(" });
            List<SnippetReplaceableTextElement> arguments = AddArguments(snippet, argumentNames);
            snippet.Elements.Add(new SnippetTextElement { Text = ")" });
            AddParameterDeclarations(snippet, arguments, call);
            snippet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine });
            // The caret element sets where the cursor lands once the snippet is inserted, on the
            // empty body line.
            snippet.Elements.Add(new SnippetCaretElement());
            snippet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine });
            if (isFunction)
            {
                if (Equals(returnType, DataType.None))
                {
                    snippet.Elements.Add(new SnippetTextElement { Text = "   RETURN " });
                    snippet.Elements.Add(new SnippetReplaceableTextElement { Text = "TODO" });
                    snippet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine });
                }
                else
                {
                    snippet.Elements.Add(new SnippetTextElement { Text = "   RETURN " });
                    snippet.Elements.Add(new SnippetReplaceableTextElement { Text = returnType.GetDefaultValue().ToString() });
                    snippet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine });
                }
            }
            snippet.Elements.Add(new SnippetTextElement { Text = isFunction ? "ENDFCT" : "END" });

            return snippet;
        }

        /// <summary>
        /// Inserts "RESULT = " in front of the call so its value is stored, plus a line above it
        /// that declares the variable when needed. It must run before the snippet is shown, because
        /// it fills the fields that DeclareId reads.
        /// </summary>
        private bool CreateVariable(IKrlFunction function, IKrlCall call)
        {
            var callFunction = call.GetParentNode<IKrlFunction>();
            // Names are compared in lower case, matching the case-insensitive lookup in DeclareId.
            declaredIds = Enumerable
                    .Union(
                        callFunction.SymbolTable
                            .Where(e => e.Declarations.Count > 0)
                            .Select(e => e.Name.ToLowerInvariant()),
                        callFunction.Module.DeclarationList.SymbolTable
                            .Where(e => e.Declarations.Count > 0)
                            .Select(e => e.Name.ToLowerInvariant()))
                            .ToList();
            typeName = function.ReturnType.GetName();

            // The "$" markers wrap the type name as the argument of the SuggestVariable macro,
            // which runs when the placeholder starts, with "RESULT" as its first text.
            string macro = "SuggestVariable($" + typeName + "$)";
            var assignmentTarget = new SnippetReplaceableTextElement("RESULT", (ta, e) => MacroManager.ExecuteMacro(ta, e, new MacroDescription(1, macro)));

            var snippet = new Snippet();
            // The bound element shows DeclareId's output for the current variable name. It is
            // recomputed from the placeholder, so the DECL line follows the name the user types.
            snippet.Elements.Add(new SnippetBoundElement(assignmentTarget, DeclareId));
            snippet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine });
            snippet.Elements.Add(assignmentTarget);
            snippet.Elements.Add(new SnippetTextElement { Text = " = " });

            // Inserted at the call's own line and column with automatic line insertion off, so the
            // existing call text ends up right after " = ".
            InsertSnippetChange change = new InsertSnippetChange(call.Module.SourcePath, call.Line, call.Column, snippet)
            {
                AutoLineInsertion = false
            };
            RefactoringManager.MakeChange(change);
            return true;
        }

        /// <summary>
        /// Returns an empty string for an already declared name, so no second declaration is
        /// written. Otherwise it returns, for example, "DECL INT result".
        /// </summary>
        private string DeclareId(string arg)
        {
            if (declaredIds.Contains(arg.ToLowerInvariant()))
                return string.Empty;
            return "DECL " + typeName + " " + arg;
        }

        /// <summary>
        /// Picks the line of the last declaration statement in the function, since later ones
        /// overwrite earlier ones in the loop.
        /// </summary>
        private int GetInsertionLine(IKrlFunction function)
        {
            IKrlDeclaration declaration = null;
            foreach (IKrlStatement statement in function.Statements)
            {
                if (statement is IKrlDeclaration)
                {
                    declaration = statement as IKrlDeclaration;
                }
            }
            // If the function does not contain declarations, we will insert it after the first line of the fnct declaration:
            if (declaration == null)
            {
                return function.Line;
            }

            return declaration.Line;
        }

        /// <summary>
        /// Builds the parameter list for an EXT statement. Arguments of type INT and REAL give
        /// "INT:IN, REAL:IN", and the trailing ", " is trimmed away.
        /// </summary>
        private string GetParameterString(IKrlCall call)
        {
            if (call.Arguments.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder parameterString = new StringBuilder();
            foreach (IKrlExpression expression in call.Arguments)
            {
                IKrlDataType expressionType = expression.GetResultingType();
                string paramType = expressionType == null ? "UNKNOWN" : expressionType.GetName();
                parameterString.AppendFormat("{0}:{1}, ", paramType, "IN");
            }

            return parameterString.ToString().TrimEnd(' ', ',');
        }

        /// <summary>
        /// Infers the type expected at the call site by walking up the expression tree. Specific
        /// expression shapes are checked first, then enclosing statements, and Unknown is returned
        /// when nothing matches.
        /// </summary>
        private IKrlDataType GetRequiredType(IKrlCall call)
        {
            // Function calls in the krl code on root level are procedure calls
            if (call.Parent is IStatementHolder)
            {
                return DataType.None;
            }

            // The expression path covers a call nested as term, negation, unary, multiplication,
            // addition, logical expression and comparison. Any step that does not match drops
            // through to the statement checks below.
            IKrlTerm term = call.Parent as IKrlTerm;
            if (term != null)
            {
                // Only the innermost unary operator is checked, so NOT f() requires Bool.
                IKrlNegation negation = term.Parent as IKrlNegation;
                if (negation != null)
                {
                    // Determine type based on unary operators
                    if (negation.Operators.Count > 0 && negation.Operators.Last().Type == UnaryOperatorType.Not)
                    {
                        return BaseDataType.Bool;
                    }

                    // Determine type based on next higher level
                    var parent = negation.Parent;
                    // A sign such as -f() is treated as an integer operand.
                    var unary = parent as IKrlUnary;
                    if (unary != null)
                    {
                        if (unary.Signs.Count > 0)
                        {
                            // The unary is ordinarily an int.
                            return BaseDataType.Int;
                        }

                        parent = unary.Parent;
                        // With several factors, as in x * f(), the call takes the type of the
                        // first factor that is not itself.
                        var multiplication = parent as IKrlMultiplication;
                        if (multiplication != null)
                        {
                            if (multiplication.Operands.Count > 1)
                            {
                                // In this case we have a multiplication of the form: operand * operand2 * operand3.
                                // The current call is one of the operands; by the nature of this expression it is of the same type as the other operands.
                                var otherMultiplicand = multiplication.Operands.FirstOrDefault(u => u != unary);
                                if (otherMultiplicand != null)
                                {
                                    return otherMultiplicand.GetDataType();
                                }
                            }
                            else
                            {
                                // A single factor passes the search up to the addition. With
                                // several summands, as in x + f(), the first other summand gives
                                // the type.
                                var addition = multiplication.Parent as IKrlAddition;
                                if (addition != null)
                                {
                                    if (addition.Operands.Count > 1)
                                    {
                                        // In this case we have an addition of the form: operand + operand2 + operand3.
                                        // The current unary is an operand. Due to the nature of the expression, the missing operand is of the same type as the other operands.
                                        var otherAddend = addition.Operands.FirstOrDefault(m => m != multiplication);
                                        if (otherAddend != null)
                                        {
                                            return otherAddend.GetDataType();
                                        }
                                    }
                                    else
                                    {
                                        // A single summand moves on to the logical expression,
                                        // where several operands (AND/OR) mean Bool.
                                        var logicalExpression = addition.Parent as IKrlLogicalExpression;
                                        if (logicalExpression != null)
                                        {
                                            if (logicalExpression.Operands.Count > 1)
                                            {
                                                // The missing operand is the operand of a logical expression,
                                                // ergo it is of bool type
                                                return BaseDataType.Bool;
                                            }

                                            // At the comparison level the enclosing statement
                                            // chooses first: an async statement gives Int and a
                                            // time block gives Real. After that, the right side of
                                            // a comparison copies the left side's type.
                                            var compared = logicalExpression.Parent as IKrlExpression;
                                            if (compared != null)
                                            {
                                                if (compared.Parent is IKrlAsyncStatement)
                                                {
                                                    return BaseDataType.Int;
                                                }
                                                if (compared.Parent is IKrlTimeBlock)
                                                {
                                                    return BaseDataType.Real;
                                                }
                                                else if (logicalExpression == compared.RightOperand)
                                                {
                                                    // We have to deal with a comparision of the form: expr1 operator(=,<,>,...) expr2. As we are
                                                    // dealing with the missing right operand of the comparision, the argument must match expr1's (compared.LeftOperand) type.
                                                    return compared.LeftOperand.GetDataType();
                                                }
                                                else if (compared.RightOperand == null)
                                                {
                                                    // If the current negation is in the place of the left operand it must be of bool type.
                                                    // That is because functions can eventually be called as statement lvl, but then the expression
                                                    // has no right part, ie. the left can not be in a comparision.
                                                    return BaseDataType.Bool;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The order of the checks below matters: an assignment inside an IF gives the assigned
            // variable's type, not Bool.
            IKrlAssignment assignment = call.GetParentNode<IKrlAssignment>();
            if (assignment != null)
            {
                return assignment.IdReference.GetDataType();
            }

            if (call.GetParentNode<IKrlIf>() != null)
            {
                return BaseDataType.Bool;
            }

            if (call.GetParentNode<IKrlRepeat>() != null)
            {
                return BaseDataType.Bool;
            }

            if (call.GetParentNode<IKrlWhile>() != null)
            {
                return BaseDataType.Bool;
            }

            // A call inside RETURN takes the declared return type of the function containing that
            // RETURN.
            var fct = call.GetParentNode<IKrlReturn>()?.GetParentNode<IKrlFunction>();
            if (fct != null)
            {
                return fct.ReturnType;
            }

            // A call inside an interrupt declaration is treated like a procedure call.
            var interruptDeclaration = call.GetParentNode<IKrlInterruptDeclaration>();
            if (interruptDeclaration != null)
            {
                return DataType.None;
            }

            // A call used in a geometric operation is assumed to yield an E6Pos.
            var geometricOperand = call.GetParentNode<IKrlGeometricOperand>();
            if (geometricOperand != null)
            {
                return BaseDataType.E6Pos;
            }

            return DataType.Unknown;
        }

        /// <summary>
        /// Only DeclareProgram may produce a plain DEF. Every other id forces DEFFCT. The snippet
        /// goes at column 0 of the line after the enclosing function's end.
        /// </summary>
        private void InsertRequiredSnippet(Resolution resolution, IKrlCall call, IKrlFunction function)
        {
            Snippet snippet = CreateFunctionSnippet(call, GetRequiredType(call), resolution.Id != "DeclareProgram");
            InsertSnippetChange change = new InsertSnippetChange(resolution.Result.Path, function.End.Line + 1, 0, snippet);
            RefactoringManager.MakeChange(change);
        }

        /// <summary>
        /// Rewrites the candidate's declaration line in its own module as "GLOBAL " followed by its
        /// signature, which makes it visible to the calling module.
        /// </summary>
        private bool MakeCandidateGlobal(IKrlFunction candidateToMakeGlobal)
        {
            if (candidateToMakeGlobal == null)
            {
                return false;
            }

            string declaration = "GLOBAL " + candidateToMakeGlobal.GetSignatureString();

            // The current context is taken before the edit, because the replaced line may be in
            // another module's file. That context is activated again afterwards.
            var current = RefactoringManager.CurrentContext<IKrlContext>();

            ReplaceLineChange change = new ReplaceLineChange(candidateToMakeGlobal.Module.SourcePath, candidateToMakeGlobal.Line, declaration, true);
            RefactoringManager.MakeChange(change);

            if (current != null)
            {
                ActivateChange aChange = new ActivateChange(current.Path, true);
                RefactoringManager.MakeChange(aChange);
            }

            return true;
        }

        /// <summary>
        /// Only whether the key is present counts, not its value, so a candidate entry holding null
        /// still blocks the EXT option.
        /// </summary>
        private bool ResolutionWithExtStatementPossible(AnalyserResult result)
        {
            return !result.Userdata.ContainsKey("FunctionCandidate");
        }
    }
}
