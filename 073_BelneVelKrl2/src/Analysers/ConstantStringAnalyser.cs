/*
 * Reports an error when a string constant given to a declared variable is longer than the size of
 * the variable's last dimension. Dat files and source files both walk symbol tables: the dat
 * file's declaration list, or each function's own table. Each entry is expanded into identifier
 * infos, and every reference goes through AnalyseIdentifier together with an extractor for that
 * file kind. The dat extractor looks for an enclosing array initialization or aggregate component.
 * The source extractor looks for an aggregate component or an assignment, whose expression the
 * GetConstantString overloads unwrap only while each level holds a single operand.
 */
namespace BelneVel.Krl2.Analysers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Analysers.Utils;
    using Contracts;
    using ObjectModel;

    public class ConstantStringAnalyser : BackgroundFileAnalyser
    {
        /// <summary>
        /// Result id; it keys DefaultResultTypes, the suppression checks and every AnalyserResult
        /// this class creates.
        /// </summary>
        internal const string InvalidStringConstant = "InvalidStringConstant";

        public ConstantStringAnalyser()
        {
            // The only result id maps to Error by default.
            this.DefaultResultTypes = new Dictionary<string, AnalyserResultType>
            {
                { InvalidStringConstant, AnalyserResultType.Error}
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        public override object Clone()
        {
            // Returns a new instance built by the constructor; no settings or results of this
            // instance are carried over.
            return new ConstantStringAnalyser();
        }

        protected override void AnalyseDatFile(IDatFile datFile)
        {
            if (datFile == null)
            {
                throw new ArgumentNullException(nameof(datFile));
            }

            // When the id is suppressed for the whole analyser, the symbol table is not walked at
            // all.
            if (this.IsSuppressed(InvalidStringConstant))
            {
                return;
            }

            foreach (var symbolTableEntry in datFile.DeclarationList.SymbolTable)
            {
                foreach (var identifierInfo in IdentifierInfo.FromSymbolTableEntry(symbolTableEntry))
                {
                    this.AnalyseIdentifier(identifierInfo, this.GetDatConstant);
                }
            }
        }

        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            if (sourceFile == null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            if (this.IsSuppressed(InvalidStringConstant))
            {
                return;
            }

            foreach (var function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(function);
            }
        }

        /// <summary>
        /// A member path on the enclosing identifier reference means a structure member is
        /// targeted, so that member's size is used instead of the variable's. In both cases the
        /// size of the last dimension is taken: for two dimensions that is GetSize(1).
        /// </summary>
        private static int GetSize(IdentifierInfo identifierInfo, IKrlIdentifier reference)
        {
            var parent = reference.GetParentNode<IKrlIdentifierReference>();
            var memberPath = parent?.Path?.LastOrDefault();
            if (memberPath != null)
            {
                var strucMemberInfo = identifierInfo.GetMemberInfo(memberPath);
                return strucMemberInfo.GetSize(strucMemberInfo.Dimensions - 1);
            }

            return identifierInfo.GetSize(identifierInfo.Dimensions - 1);
        }

        private void AddResult(IKrlConstantString constant, int size)
        {
            // The check runs against the comment attached to the constant, so one occurrence can
            // be silenced without suppressing the analyser.
            if (this.IsSuppressed(GetComment(constant), InvalidStringConstant))
            {
                return;
            }

            // The reported span runs from the constant's start column to its end column on its
            // line.
            var result = new AnalyserResult(this, InvalidStringConstant)
            {
                Line = constant.Line,
                Column = constant.Column,
                Message = string.Format(AnalyserResources.ConstantStringToLong, size),
                Length = constant.EndColumn - constant.Column,
                Path = constant.GetPath(),
                Node = constant,
            };

            this.AddResult(result);
        }

        /// <summary>
        /// Source files check each function's local symbol table against that function's
        /// references.
        /// </summary>
        private void AnalyseFunction(IKrlFunction function)
        {
            foreach (var symbolTableEntry in function.SymbolTable)
            {
                foreach (var identifierInfo in IdentifierInfo.FromSymbolTableEntry(symbolTableEntry))
                {
                    this.AnalyseIdentifier(identifierInfo, this.GetSrcConstant);
                }
            }
        }

        private void AnalyseIdentifier(IdentifierInfo identifierInfo, Func<IKrlIdentifier, IKrlConstantString> getConstant)
        {
            foreach (var reference in identifierInfo.References)
            {
                var constant = getConstant(reference);
                if (constant != null)
                {
                    var size = GetSize(identifierInfo, reference);
                    // Sizes of zero or less are never checked. Example: a size of 10 and a
                    // 12-character value produce a result; a 10-character value does not.
                    if (size > 0 && constant.Value.Length > size)
                    {
                        this.AddResult(constant, size);
                    }
                }
            }
        }

        /// <summary>
        /// An expression with a right operand is a comparison, not a plain value, so there is no
        /// constant to check.
        /// </summary>
        private IKrlConstantString GetConstantString(IKrlExpression expression)
        {
            if (expression.RightOperand != null)
            {
                return null;
            }

            return this.GetConstantString(expression.LeftOperand);
        }

        private IKrlConstantString GetConstantString(IKrlLogicalExpression expression)
        {
            // A logical expression with several operands combines values, so only a single operand
            // is unwrapped further; the addition and multiplication overloads follow the same
            // rule.
            if (expression.Operands.Count != 1)
            {
                return null;
            }

            return this.GetConstantString(expression.Operands[0]);
        }

        private IKrlConstantString GetConstantString(IKrlAddition addition)
        {
            if (addition.Operands.Count != 1)
            {
                return null;
            }

            return this.GetConstantString(addition.Operands[0]);
        }

        private IKrlConstantString GetConstantString(IKrlMultiplication multiplication)
        {
            if (multiplication.Operands.Count != 1)
            {
                return null;
            }

            return this.GetConstantString(multiplication.Operands[0]);
        }

        private IKrlConstantString GetConstantString(IKrlUnary unary)
        {
            // Any sign in front of the term makes it something other than a plain string constant.
            if (unary.Signs.Count != 0)
            {
                return null;
            }

            return this.GetConstantString(unary.Negation);
        }

        private IKrlConstantString GetConstantString(IKrlNegation negation)
        {
            // The innermost term must itself be a string constant; any other term yields null.
            return negation.Term as IKrlConstantString;
        }

        private IKrlConstantString GetDatConstant(IKrlIdentifier reference)
        {
            // The array initialization is looked up before the aggregate component, so it wins
            // when a reference has both as parents.
            var arrayInitialization = reference.GetParentNode<IKrlArrayInitialization>();
            if (arrayInitialization != null)
            {
                return arrayInitialization.Constant as IKrlConstantString;
            }

            var aggregateComponent = reference.GetParentNode<IKrlAggregateComponent>();
            if (aggregateComponent != null)
            {
                return aggregateComponent.Constant as IKrlConstantString;
            }

            return null;
        }

        /// <summary>
        /// Source code has no array initializations, so an aggregate component is tried first and
        /// then an assignment, whose right-hand side is unwrapped.
        /// </summary>
        private IKrlConstantString GetSrcConstant(IKrlIdentifier reference)
        {
            var aggregateComponent = reference.GetParentNode<IKrlAggregateComponent>();
            if (aggregateComponent != null)
            {
                return aggregateComponent.Constant as IKrlConstantString;
            }

            var assignment = reference.GetParentNode<IKrlAssignment>();
            if (assignment != null)
            {
                return this.GetConstantString(assignment.Expression);
            }

            return null;
        }
    }
}
