/*
 * Reports local variables in source and sub files that are declared and referenced but whose value
 * is never read. Analyse walks each function's symbol table. HasOnlySetters checks every reference
 * of a declared entry and rejects the entry as soon as one reference reads the value. A reference
 * counts as a read when it sits in an expression, an addition, a loop evaluator, a statement that
 * is not an assignment, or an assignment whose right side is a call. A reference passed as a call
 * argument counts as a read only if the called function actually reads the matching parameter.
 * AddSymbolToResult then emits one Information/Unused result per dead variable, anchored at its
 * last reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;



namespace BelneVel.Krl2.Analysers
{
#region namespace usings
using BelneVel.Krl2.ObjectModel;
#endregion namespace usings

    /// <summary>
    /// </summary>
    public class DeadVariableAnalyser : BackgroundAnalyser
    {
        #region Constants and Fields

        /// <summary>
        /// </summary>
        internal const string DeadVariable = "DeadVariable";

        /// <summary>
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> messageIds;
        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "DeadVariableAnalyser" /> class.
        /// </summary>
        public DeadVariableAnalyser()
        {
            // The single message id is flagged both Information and Unused, so it is an
            // informational hint rather than an error; the getter hands out this same dictionary
            // instance.
            this.messageIds = new Dictionary<string, AnalyserResultType>
                {
                    {
                        DeadVariable,
                        AnalyserResultType.Information | AnalyserResultType.Unused
                    }
                };
        }
        #endregion

        #region Properties

        /// <summary>
        ///   Gets the default message ids.
        /// </summary>
        /// <value>The default message ids.</value>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.messageIds;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// </summary>
        /// <param name="module"></param>
        /// <param name="filePath"></param>
        public override void Analyse(IKrlModule module, string filePath)
        {
            // Only source and sub files are examined; suppression is checked next so a globally
            // suppressed id ends the run before any function is walked.
            if (!filePath.IsSrcOrSubFile())
                return;

            if (this.IsSuppressed(DeadVariable))
                return;

            // Functions are analysed independently, each against its own symbol table.
            foreach (var function in module.SourceFile.GetFunctions())
                this.AnalyseFunction(function);
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override FileType GetAnalyserType()
        {
            return FileType.Src;
        }

        #endregion

        #region Methods

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clone builds a fresh analyser instead of copying this one, so nothing held by this
            // instance carries over.
            return new DeadVariableAnalyser();
        }

        /// <summary>
        /// </summary>
        /// <param name="entry"></param>
        private void AddSymbolToResult(SymbolTableEntry entry)
        {
            // The marker goes on the last reference of the variable; an entry with no references
            // produces no result.
            var id = entry.References.LastOrDefault();
            if (id == null)
                return;

            // Length is the identifier's name length, so the highlight covers exactly the last
            // written name.
            var result = new AnalyserResult(this, DeadVariable)
            {
                Line = id.Line,
                Column = id.Column,
                Length = id.Name.Length,
                Message = string.Format(AnalyserResources.DeadVariable, id.Name),
                Path = id.Module.SourcePath,
                Node = id
            };
            // Root, messageId and SuppressCommentLine are stored for later consumers of the
            // result; SuppressCommentLine repeats the line of the marked reference.
            result.Userdata.Add("Root", id);
            result.Userdata.Add("messageId", DeadVariable);
            result.Userdata.Add("SuppressCommentLine", id.Line);

            this.AddResult(result);
        }

        /// <summary>
        /// </summary>
        /// <param name="function"></param>
        private void AnalyseFunction(IKrlFunction function)
        {
            // Only entries with at least one declaration are checked, so references without a
            // declaration in this function are never reported.
            foreach (var entry in function.SymbolTable.Where(e => e.Declarations.Count > 0))
            {
                if (this.HasOnlySetters(entry))
                    this.AddSymbolToResult(entry);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        private IKrlCall GetCallForReference(IKrlIdentifier reference)
        {
            // Returns the nearest enclosing call node, or null when the reference is not inside
            // any call.
            return reference.GetParentNode<IKrlCall>();
        }

        /// <summary>
        /// Determines whether [has variable used as function parameter] [the specified symbol].
        /// </summary>
        /// <param name="call">The symbol.</param>
        /// <param name="callerParameterName">Name of the external parameter.</param>
        /// <returns><c>true</c> if [has variable used as function parameter] [the specified symbol]; otherwise, <c>false</c>.</returns>
        private bool HasCallParameterUsed(IKrlCall call, string callerParameterName)
        {
            // With no call there is nothing to inspect, so the reference is not treated as a
            // parameter use.
            if (call == null)
                return false;

            // The position of the first argument whose identifier matches the name, compared
            // case-insensitively, picks the parameter to inspect in the callee; later duplicate
            // arguments are ignored.
            var paramIdx = -1;
            for (var i = 0; i < call.Arguments.Count; i++)
            {
                IKrlIdentifierReference idRef;
                var x = call.Arguments[i];
                if (x.TryGetIdentifierReference(out idRef) && string.Equals(idRef.Identifier.Name, callerParameterName, StringComparison.CurrentCultureIgnoreCase))
                {
                    paramIdx = i;
                    break;
                }
            }

            // If no argument matches by name (for example the reference is nested inside a larger
            // argument expression), the reference is conservatively counted as used.
            if (paramIdx == -1)
                return true;

            // Only an exact-match callee is inspected; when none is found IsParameterUsed receives
            // null and also reports the parameter as used.
            if (this.IsParameterUsed(call.FindCandidate(MatchPrecision.ExactMatch), paramIdx))
                return true;

            return false;
        }

        /// <summary>
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        private bool HasOnlySetters(SymbolTableEntry entry)
        {
            // A variable with no references at all is not reported by this analyser.
            if (entry.References.Count == 0)
                return false;

            foreach (var reference in entry.References)
            {
                // A suppression comment on any single reference excludes the whole variable.
                if (this.IsSuppressed(this.GetComment(reference), DeadVariable))
                    return false;

                // References inside a call are settled by the call check alone; the expression,
                // loop and assignment checks below are skipped for them via continue.
                var call = this.GetCallForReference(reference);
                if (call != null)
                {
                    if (this.IsReferenceUsedAsFunctionParameter(call, reference))
                        return false;

                    // Example: with `Foo(x)` and Foo's parameter only assigned inside Foo,
                    // IsParameterUsed is false, so this reference does not stop x from being
                    // reported.
                    continue;
                }

                // Any enclosing expression or addition node counts as reading the value.
                if (this.IsReferenceUsedAsExpression(reference))
                    return false;

                if (this.IsReferenceUsedAsLoopEvaluator(reference))
                    return false;

                // True when the reference is outside any assignment or the assignment's right side
                // is a direct call; either way the variable is kept.
                if (this.IsReferenceUsedInNoAssignmentStatementOrExpressionHasCall(reference))
                    return false;
            }
            // Reaching this point means every reference only writes the value; a lone assignment
            // directly after an on-error-proceed statement is still exempt.
            return !this.IsUsedForErrorChecking(entry.References);
        }

        /// <summary>
        /// </summary>
        /// <param name="references"></param>
        /// <returns></returns>
        private bool IsUsedForErrorChecking(IList<IKrlIdentifier> references)
        {
            // The exemption applies only to a variable referenced exactly once; callers guarantee
            // at least one reference, so index 0 is valid.
            if (references.Count > 1)
                return false;

            // The assignment must immediately follow the on-error-proceed node, as its Previous
            // sibling.
            var assignment = references[0].GetParentNode<IKrlAssignment>();
            return (assignment != null && assignment.Previous is IKrlOnErrorProceed);
        }

        /// <summary>
        /// </summary>
        /// <param name="function"></param>
        /// <returns></returns>
        private bool IsParameterUsed(IKrlFunction function, int paramIdx)
        {
            // An unresolved callee is treated as reading every parameter.
            if (function == null)
                return true;

            var paramDef = function.ParameterDefinitions[paramIdx];
            // The parameter is found by name, compared case-insensitively, among the callee's
            // declared symbols, and each of its references is tested.
            var entries = function.SymbolTable.Where(e => e.Declarations.Count > 0);
            foreach (var entry in entries)
            {
                if (!string.Equals(entry.Name, paramDef.Id.Name, StringComparison.InvariantCultureIgnoreCase))
                    continue;

                foreach (var reference in entry.References)
                {
                    // The reference inside the parameter definition itself is not a use.
                    if (reference.GetParentNode<IKrlParameterDefinition>() != null)
                        continue;

                    // Inside the callee, appearing in any call counts as a use without looking
                    // further into that call.
                    if (this.IsReferenceInCall(reference))
                        return true;

                    if (this.IsReferenceUsedAsExpression(reference))
                        return true;

                    if (this.IsReferenceUsedAsLoopEvaluator(reference))
                        return true;

                    if (this.IsReferenceUsedInNoAssignmentStatementOrExpressionHasCall(reference))
                        return true;
                }
            }

            return false;
        }

        private bool IsReferenceInCall(IKrlIdentifier reference)
        {
            var call = this.GetCallForReference(reference);
            return call != null;
        }


        /// <summary>
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        private bool IsReferenceUsedAsExpression(IKrlIdentifier reference)
        {
            // Either an expression or an addition anywhere above the reference qualifies, not only
            // the immediate parent.
            var exp = reference.GetParentNode<IKrlExpression>();
            if (exp != null)
                return true;

            var add = reference.GetParentNode<IKrlAddition>();
            if (add != null)
                return true;

            return false;
        }

        /// <summary>
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        private bool IsReferenceUsedAsLoopEvaluator(IKrlIdentifier reference)
        {
            // Only the nearest enclosing instruction-flow node is tested, so a reference in the
            // body of a loop but not in its evaluator does not match.
            var stmt = reference.GetParentNode<InstructionFlow>();
            return stmt is IKrlLoopEvaluator;
        }

        /// <summary>
        /// </summary>
        /// <param name="call"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        private bool IsReferenceUsedAsFunctionParameter(IKrlCall call, IKrlIdentifier reference)
        {
            if (call == null || reference == null)
                return false;

            if (this.HasCallParameterUsed(call, reference.Name))
                return true;

            return false;
        }

        /// <summary>
        /// Is called by HasOnlySetters and IsParameterUsed.
        /// Which means that <param name="reference"/> is not used in Call/Expression/LoopEvaluator
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        private bool IsReferenceUsedInNoAssignmentStatementOrExpressionHasCall(IKrlIdentifier reference)
        {
            // Not being part of an assignment at all is counted as a use.
            var assignment = reference.GetParentNode<IKrlAssignment>();
            if (assignment == null)
                return true;

            // If the right side is not an Expression instance the cast yields null and the call
            // test is skipped.
            var rgtValue = assignment.Expression as Expression;
            // assignment from direct call to function
            if (rgtValue != null && rgtValue.IsCall())
                return true;
            return false;
        }

        #endregion Methods
    }
}
