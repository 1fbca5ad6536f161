/*
 * Models a KRL call statement: the called name comes from Id, and the arguments sit in a
 * CallArguments list whose Parent both constructors set to the owning call. GetCalledFunction asks
 * the model cache for the target. Filling the cache runs FindCandidate over visible functions with
 * the same name and, failing that, searches EXT declarations in the enclosing function and the
 * modules. DoParameterMatch does the per-candidate check at a chosen precision. ToKrl prints the
 * call with indentation, comma-separated arguments and any trailing comment.
 */
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Call : Statement, IKrlCall, IMultiElementLine
    {
        /// <summary>
        /// Starts with an empty argument list already attached to this call, so the list's Line and
        /// Module resolve through the call.
        /// </summary>
        public Call()
        {
            this.Arguments = new CallArguments { Parent = this };
        }

        /// <summary>
        /// Clone uses this to adopt an already cloned argument list and point its Parent at the new
        /// call.
        /// </summary>
        private Call([NotNull] CallArguments arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException(nameof(arguments));

            this.Arguments = arguments;
            arguments.Parent = this;
        }

        /// <summary>
        /// Deep-copies the arguments and the identifier, and the cloned Id gets the new call as
        /// Parent. A call without Id gives a clone whose Id is unset.
        /// </summary>
        public override object Clone()
        {
            var call = new Call((CallArguments)this.Arguments.Clone())
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
            };
            var id = (Id)this.Id?.Clone();
            if (id != null)
            {
                call.Id = id;
                id.Parent = call;
            }

            call.CommentElement = CloneProperty<Call, IKrlComment>(call, x => x.CommentElement);
            return call;
        }

        /// <summary>
        /// Yields the identifier first, even when it is null, then each argument in order; Foo(a,
        /// 1) gives Id, a, 1.
        /// </summary>
        public virtual IEnumerable<IKrlNode> GetElements()
        {
            yield return this.Id;
            foreach (IKrlExpression argument in this.Arguments)
            {
                yield return argument;
            }
        }

        #region Properties

        public IKrlCallArguments Arguments { get; }

        /// <summary>
        /// Reads through Id, so it throws while Id is unset. ToKrl, ToString and the function
        /// lookups all depend on it.
        /// </summary>
        public virtual string FunctionName
        {
            get { return this.Id.Name; }
        }

        public IKrlIdentifier Id { get; internal set; }

        /// <summary>
        /// True when the name equals one of the nine listed names, ignoring case with the invariant
        /// culture, so PULSE and pulse both match.
        /// </summary>
        public bool IsInterPreterTokenCall
        {
            get
            {
                return string.Compare(this.FunctionName, "Pulse", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0 ||
                       string.Compare(this.FunctionName, "Copen", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0 ||
                       string.Compare(this.FunctionName, "Cwrite", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0 ||
                       string.Compare(this.FunctionName, "Cread", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0 ||
                       string.Compare(this.FunctionName, "Cclose", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0 ||
                       string.Compare(this.FunctionName, "Swrite", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0 ||
                       string.Compare(this.FunctionName, "Sread", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0 ||
                       string.Compare(this.FunctionName, "Cast_From", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0 ||
                       string.Compare(this.FunctionName, "Cast_To", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0;
            }
        }

        #endregion Properties
        #region Methods

        /// <summary>
        /// Checks in growing strictness. Name accepts any candidate, and more arguments than
        /// parameters rejects it. ParameterCount then accepts, while stricter levels also compare
        /// argument types one by one. Fewer arguments than parameters still pass, because the loop
        /// walks only the given arguments: with parameters (INT, REAL), a one-argument call passes
        /// ParameterCount and a three-argument call fails.
        /// </summary>
        public bool DoParameterMatch(
            [NotNull] IKrlFunction function,
            MatchPrecision precision)
        {
            int expectedArgumentCount = function.ParameterDefinitions.Count;
            int actualArgumentCount = this.Arguments.Count;

            if (precision == MatchPrecision.Name)
            {
                return true;
            }

            if (expectedArgumentCount < actualArgumentCount)
            {
                return false;
            }

            if (precision == MatchPrecision.ParameterCount)
            {
                return true;
            }

            for (int i = 0; i < this.Arguments.Count; i++)
            {
                IKrlExpression argument = this.Arguments[i];
                IKrlDataType parameterDataType = function.ParameterDefinitions[i].Type;

                // The argument type is computed with the parameter type as input. A null result is
                // treated as None, and None arguments are not held against the candidate.
                IKrlDataType argumentType = argument.GetResultingType(parameterDataType) ?? DataType.None;
                if (argumentType.IsNone())
                    continue;

                // Only ExactMatchAllowUnknown lets an argument of unknown type through. Under
                // ExactMatch such an argument must still pass the assignability test.
                if (precision == MatchPrecision.ExactMatchAllowUnknown && argumentType.IsUnknown())
                    continue;
                if (parameterDataType.IsAssignableFrom(argumentType))
                    continue;

                // Allow signal as Int
                if (!parameterDataType.Equals(BaseDataType.Int))
                    return false;

                // A mismatch against an INT parameter is forgiven only when the argument is an
                // identifier reference declared as a signal.
                if (!this.IsSignal(argument))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first visible function whose name matches ignoring case and whose parameters
        /// pass DoParameterMatch at the given precision. The order from GetVisibleFunctions
        /// therefore decides between same-named functions, and the result is null when none match.
        /// </summary>
        public IKrlFunction FindCandidate(MatchPrecision precision = MatchPrecision.ExactMatch)
        {
            var visibleFunctions = this.GetVisibleFunctions();
            var basicCandidates = visibleFunctions.Where(f => f.Name.Equals(this.FunctionName, StringComparison.OrdinalIgnoreCase));

            foreach (IKrlFunction candidate in basicCandidates)
            {
                var isMatch = this.DoParameterMatch(candidate, precision: precision);
                if (isMatch)
                {
                    return candidate;
                }
            }
            return null;
        }
        /// <summary>
        /// Gives the zero-based position of the first argument that is an identifier reference with
        /// this name, ignoring case, or -1 if there is none. Arguments that are not references
        /// still advance the index, so for Foo(a, 5, B) and "b" it returns 2.
        /// </summary>
        public int GetArgumentIndex(string idName)
        {
            int index = 0;
            foreach (IKrlExpression expression in this.Arguments)
            {
                IKrlIdentifierReference reference;
                if (expression.TryGetIdentifierReference(out reference) &&
                    idName.Equals(reference.Name, StringComparison.InvariantCultureIgnoreCase))
                    return index;
                index++;
            }
            return -1;
        }

        IKrlFunction IKrlCall.GetCalledFunction()
        {
            return this.GetCalledFunction();
        }

        /// <summary>
        /// The result comes from or goes into the model's cache under the key CalledFunction. The
        /// factory tries an exact match first and falls back to EXT declarations only when it finds
        /// none.
        /// </summary>
        public IKrlFunction GetCalledFunction()
        {
            Func<IKrlFunction> factory = () => this.FindCandidate(MatchPrecision.ExactMatch) ?? this.FindExtStatementDeclaration();
            return this.GetOrAddCachedValueFromModel("CalledFunction", factory);
        }

        private IKrlFunction FindExtStatementDeclaration()
        {
            // EXT-Statement itself
            Function parentFunction = this.GetParent<Function>();
            // A declaration with this name in the enclosing function counts only if it is an
            // ExtBase, and other kinds of declaration are passed over.
            var extStatement = parentFunction?.GetDeclaration(this.FunctionName) as ExtBase;
            if (extStatement != null)
                return extStatement.Function;

            // DEF context, DEFDAT
            var module = this.Module;
            // Otherwise every ExtBase of the current module and then of the other modules is
            // scanned, and the first whose function name matches, ignoring case, wins.
            var extList = this.GetDeclarations<ExtBase>(module);
            foreach (ExtBase ext in extList)
            {
                if (ext.Function != null && ext.Function.Name.Equals(this.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                    return ext.Function;
            }

            return null;
        }

        /// <summary>
        /// Lazily yields declarations of type T from the start module first, then from each module
        /// that GetOtherModules returns, in that order.
        /// </summary>
        internal IEnumerable<T> GetDeclarations<T>(IKrlModule startModule) where T : IKrlDeclaration
        {
            // just to be safe
            if (startModule == null)
            {
                yield break;
            }

            foreach (T declaration in startModule.DeclarationList.OfType<T>())
            {
                yield return declaration;
            }

            foreach (var c in startModule.GetOtherModules())
            {
                foreach (T declaration in c.DeclarationList.OfType<T>())
                {
                    yield return declaration;
                }
            }
        }

        public override string ToKrl(IFormatterContext context)
        {
            var result = new StringBuilder();
            result.Append(context.GetIndentation());
            result.Append(this.FunctionName);
            result.Append("(");

            // wasArgument puts the separator before every argument but the first, so Foo(1, X)
            // prints without a trailing comma and a call without arguments prints Foo().
            bool wasArgument = false;
            foreach (IKrlExpression argument in this.Arguments)
            {
                if (wasArgument)
                {
                    result.Append(", ");
                }
                else
                {
                    wasArgument = true;
                }
                // Each argument is printed with the caller's context, unlike
                // CallArguments.ToKrl(context), which ignores it.
                result.Append(argument.ToKrl(context));
            }

            result.Append(")");
            this.AppendCommentIfExisting(result);
            return result.ToString();
        }

        public override string ToString()
        {
            return $"{this.FunctionName} : line {this.Line}, column {this.Column}";
        }

        /// <summary>
        /// Holds only for an identifier reference whose resolved declaration is a signal
        /// declaration; literals and other expressions fail.
        /// </summary>
        private bool IsSignal(IKrlExpression expression)
        {
            IKrlIdentifierReference reference;
            return expression.TryGetIdentifierReference(out reference) &&
                   reference.GetDeclaration() is IKrlSignalDeclaration;
        }

        #endregion Methods

        public override void AcceptVisitor([ NotNull]  IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            visitor.VisitCall(this);
        }
    }
}
