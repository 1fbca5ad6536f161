/*
 * Models a term preceded by zero or more unary operators and answers constant and reference
 * queries about it. Each query method first rejects or ignores the operator list by its own rule,
 * then tests the term's concrete type. For a parenthesised EmbracedExpression it delegates to that
 * expression's matching method, so nested parentheses are peeled recursively. Position, line and
 * module are not stored but read from the first operator and the term, so their setters discard
 * what they are given. The operator list is allocated only when first needed, and the read-only
 * interface view substitutes a shared empty array while it is absent.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Negation : KrlNode, IKrlNegation, IMultiElementLine
    {
        #region Members

        /// <summary>
        /// Stays null until the internal Operators property is first read; HasOperators and the
        /// null-conditional checks elsewhere rely on that.
        /// </summary>
        private List<IKrlUnaryOperator> operators;
        /// <summary>
        /// Shared zero-length list handed out by the interface view, so callers never see null and
        /// no list is allocated per node.
        /// </summary>
        private static readonly IReadOnlyList<IKrlUnaryOperator> EmptyOperators = Array.Empty<IKrlUnaryOperator>();

        #endregion

        #region Properties

        public IKrlTerm Term { get; internal set; }

        IReadOnlyList<IKrlUnaryOperator> IKrlNegation.Operators => this.operators ?? EmptyOperators;

        #endregion

        #region Methods and Operators

        /// <summary>
        /// Deep-copies the node: the term is cloned through CloneProperty, and each operator is
        /// cloned and reparented to the copy. The position values set in the initializer go to
        /// setters that discard them, so the copy's positions come from its cloned children.
        /// </summary>
        public override object Clone()
        {
            var result = new Negation{
                Line = this.Line,
                Column = this.Column,
                EndColumn = this.EndColumn,
                ParsedToLine = this.ParsedToLine };
            result.Term = this.CloneProperty(result, (x)=>x.Term);

            // Without operators the copy keeps a null list, matching the source and avoiding an
            // empty allocation.
            if(!HasOperators())
            {
                return result;
            }

            foreach(var op in this.operators)
            {
                var clonedOp = (UnaryOperator)op.Clone();
                // Reparenting keeps the cloned operator from pointing back into the original tree;
                // Operators creates the copy's list on the first add.
                clonedOp.Parent = result;
                result.Operators.Add(clonedOp);
            }

            return result;
        }

        /// <summary>
        /// Returns the term's integer, looking through parentheses by recursion; any other term
        /// type, including a null term, throws InvalidOperationException.
        /// </summary>
        public int GetConstantInteger()
        {
            if (Term is IKrlConstantInteger i)
            {
                return i.Value;
            }
            if (Term is EmbracedExpression expression)
            {
                return expression.GetConstantInteger();
            }

            throw new InvalidOperationException("Negation does not contain an integer value.");
        }

        /// <summary>
        /// Tries real, then integer, then parentheses in that order, so an integer term 3 comes
        /// back widened to 3.0; anything else throws.
        /// </summary>
        public double GetConstantDouble()
        {
            if (Term is ConstantReal d)
            {
                return d.Value;
            }

            if (Term is IKrlConstantInteger i)
            {
                return i.Value;
            }

            if (Term is EmbracedExpression expression)
            {
                return expression.GetConstantDouble();
            }

            throw new InvalidOperationException("Negation does not represent an real value");
        }

        /// <summary>
        /// Any operator makes the node unusable as a string constant, so a leading operator throws
        /// before the term is examined.
        /// </summary>
        public string GetConstantString()
        {
            if (HasOperators())
            {
                throw new InvalidOperationException("Negation does not represent an real value");
            }

            if (Term is ConstantString s)
            {
                return s.Value;
            }

            if (Term is EmbracedExpression expression)
            {
                return expression.GetConstantString();
            }

            throw new InvalidOperationException("Negation does not represent an real value");
        }

        /// <summary>
        /// Same shape as the string getter: operators throw, a direct IdReference is returned,
        /// parentheses delegate, and anything else throws.
        /// </summary>
        public IKrlIdentifierReference GetIdentifierReference()
        {
            if (HasOperators())
            {
                throw new InvalidOperationException("Negation does not represent an identifier reference.");
            }

            if (Term is IdReference idRef)
            {
                return idRef;
            }

            if (Term is EmbracedExpression expression)
            {
                return expression.GetIdentifierReference();
            }

            throw new InvalidOperationException("Negation does not represent an identifier reference.");
        }

        public bool IsConstantDouble()
        {
            return IsSingle<ConstantReal>((x)=>x.IsConstantDouble());
        }

        public bool IsCall()
        {
            return IsSingle<IKrlCall>((x)=>x.IsCall());
        }

        public bool IsConstantBoolean()
        {
            return IsSingle<IKrlConstantBoolean>((x) => x.IsConstantBoolean());
        }

        /// <summary>
        /// Shared test behind the Is* queries: false when any operator is present, true when the
        /// term is already a T, and otherwise the predicate decides for a parenthesised term. A
        /// null term is neither T nor EmbracedExpression, so it yields false. Example: (( 5 )) with
        /// no operators reaches the inner expression's IsConstantInteger.
        /// </summary>
        private bool IsSingle<T>(Predicate<EmbracedExpression> embraced)
        {
            if(HasOperators())
            {
                return false;
            }

            if (Term is T)
            {
                return true;
            }

            if(!(Term is EmbracedExpression expression))
            {
                return false;
            }

            return embraced(expression);
        }

        public bool IsConstantInteger()
        {
            return IsSingle<IKrlConstantInteger>((x) => x.IsConstantInteger());
        }

        public bool IsConstantString()
        {
            return IsSingle<ConstantString>((x) => x.IsConstantString());
        }

        public bool IsConstantAggregate()
        {
            return IsSingle<ConstantAggregate>((x) => x.IsConstantAggregate());
        }

        public bool IsIdentifierReference()
        {
            return IsSingle<IdReference>((x) => x.IsIdentifierReference());
        }

        /// <summary>
        /// Only a direct integer term counts here; value is reset to 0 first, so every false result
        /// leaves it at the default.
        /// </summary>
        public bool TryGetConstantInteger(out int value)
        {
            value = default;
            if (HasOperators())
            {
                return false;
            }

            if (Term is IKrlConstantInteger i)
            {
                value = i.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts a real, an integer widened to double, or a parenthesised expression that can
        /// produce one; the &amp;&amp; short-circuit leaves value at 0 when the term is not
        /// parenthesised.
        /// </summary>
        public bool TryGetConstantDouble(out double value)
        {
            value = default;
            if (HasOperators())
            {
                return false;
            }

            if (Term is ConstantReal d)
            {
                value = d.Value;
                return true;
            }

            if (Term is IKrlConstantInteger i)
            {
                value = i.Value;
                return true;
            }

            return Term is EmbracedExpression expression && expression.TryGetConstantDouble(out value);
        }

        /// <summary>
        /// This method and the TryGet methods after it share one pattern: with no operators, match
        /// the term type directly or delegate to a parenthesised term; otherwise, or when neither
        /// matches, report false with a default out value.
        /// </summary>
        public bool TryGetConstantString(out string value)
        {
            if (!HasOperators())
            {
                if(Term is ConstantString s)
                {
                    value = s.Value;
                    return true;
                }

                if(Term is EmbracedExpression exp)
                {
                    return exp.TryGetConstantString(out value);
                }
            }

            value = null;
            return false;
        }

        public bool TryGetConstantBoolean(out bool value)
        {
            if (!HasOperators())
            {
                if(Term is IKrlConstantBoolean boolean)
                {
                    value = boolean.Value;
                    return true;
                }

                if(Term is EmbracedExpression exp)
                {
                    return exp.TryGetConstantBoolean(out value);
                }
            }

            value = false;
            return false;
        }

        public bool TryGetConstantEnumeration(out string value)
        {
            if (!HasOperators())
            {
                if(Term is ConstantEnum @enum)
                {
                    value = @enum.Value;
                    return true;
                }

                if(Term is EmbracedExpression exp)
                {
                    return exp.TryGetConstantEnumeration(out value);
                }
            }

            value = null;
            return false;
        }

        public bool TryGetCall(out IKrlCall value)
        {
            if (!HasOperators())
            {
                if(Term is IKrlCall call)
                {
                    value = call;
                    return true;
                }

                if(Term is EmbracedExpression exp)
                {
                    return exp.TryGetCall(out value);
                }
            }

            value = null;
            return false;    
        }

        public bool TryGetIdentifierReference(out IKrlIdentifierReference value)
        {
            if (!HasOperators())
            {
                if(Term is IdReference idRef)
                {
                    value = idRef;
                    return true;
                }

                if(Term is EmbracedExpression exp)
                {
                    return exp.TryGetIdentifierReference(out value);
                }
            }

            value = null;
            return false;
        }

        /// <summary>
        /// The out value is the aggregate held inside the ConstantAggregate term, not the term node
        /// itself.
        /// </summary>
        public bool TryGetAggregate(out IKrlAggregate value)
        {
            if (!HasOperators())
            {
                if(Term is ConstantAggregate aggregate)
                {
                    value = aggregate.Value;
                    return true;
                }

                if(Term is EmbracedExpression exp)
                {
                    return exp.TryGetAggregate(out value);
                }
            }

            value = null;
            return false;
        }

        public bool IsConstantEnumeration()
        {
            return IsSingle<ConstantEnum>((x)=>x.IsConstantEnumeration());
        }

        /// <summary>
        /// This overload matches only a direct ConstantEnum term; the operator list and parentheses
        /// are not examined.
        /// </summary>
        public bool IsConstantEnumeration(out string value)
        {
            if(Term is ConstantEnum e)
            {
                value = e.Value;
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Type of the term alone, or Unknown when there is no term; the operators play no part in
        /// this overload.
        /// </summary>
        public IKrlDataType GetDataType()
        {
            return Term?.GetDataType() ?? DataType.Unknown;
        }

        /// <summary>
        /// A leading Not makes the whole node Bool whatever the term is, so NOT x with an integer x
        /// still reports Bool. Otherwise the term decides using the expected type, and a missing
        /// term gives Unknown.
        /// </summary>
        public IKrlDataType GetDataType(IKrlDataType expectedType)
        {
            if(operators?.FirstOrDefault()?.Type == UnaryOperatorType.Not)
            {
                return BaseDataType.Bool;
            }

            if(Term==null)
            {
                return DataType.Unknown;
            }

            return Term.GetDataType(expectedType);
        }

        /// <summary>
        /// Starts at the first operator when there is one, otherwise at the term; -1 signals a node
        /// with neither.
        /// </summary>
        public override int Column
        {
            get
            {
                if(operators?.Count>0)
                {
                    return operators[0].Column;
                }

                return Term?.Column ?? -1;
            }

            // Assignments are ignored because the column is derived from the children.
            internal set
            {
            }
        }

        /// <summary>
        /// The node ends where its term ends, or at -1 without a term.
        /// </summary>
        public override int EndColumn
        {
            get
            {
                return Term?.EndColumn ?? -1;
            }

            internal set
            {
            }
        }

        /// <summary>
        /// Line is taken from the term, not the operators, and is -1 without a term.
        /// </summary>
        public override int Line
        {
            get
            {
                return Term?.Line ?? -1;
            }

            internal set
            {
            }
        }

        public override IKrlModule Module
        {
            get
            {
                return Term?.Module;
            }

            internal set
            {
            }
        }

        /// <summary>
        /// Mirrors Line, so a negation is treated as ending on the line its term is on.
        /// </summary>
        public override int ParsedToLine
        {
            get
            {
                return this.Line;
            }

            internal set
            {
            }
        }

        /// <summary>
        /// Writes each operator's text followed by a space, then the term, giving op1 op2 term; a
        /// node with neither yields an empty string.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();
            if (operators?.Count > 0)
            {
                foreach (var op in operators)
                {
                    builder.AppendFormat("{0} ", op.ToKrl(context));
                }
            }

            if (Term != null)
            {
                builder.Append(Term.ToKrl());
            }

            return builder.ToString();
        }

        /// <summary>
        /// Yields children in source order: every operator first, then the term if present.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            if (operators != null)
            {
                foreach (var op in operators)
                {
                    yield return op;
                }
            }

            if (Term != null)
            {
                yield return Term;
            }
        }

        /// <summary>
        /// Creates the list, sized for one operator, on first access; internal code adds operators
        /// through this property.
        /// </summary>
        internal List<IKrlUnaryOperator> Operators => this.operators ?? (operators = new List<IKrlUnaryOperator>(1));

        /// <summary>
        /// Matches only a direct IdReference term and returns the concrete type rather than the
        /// interface.
        /// </summary>
        public bool TryGetIdReference(out IdReference idReference)
        {
            if (Term is IdReference r)
            {
                idReference = r;
                return true;
            }

            idReference = null;
            return false;
        }



        /// <summary>
        /// True only for a non-null, non-empty list, so an allocated but empty list counts as
        /// having no operators.
        /// </summary>
        private bool HasOperators()
        {
            return operators != null && operators.Count > 0;
        }

        #endregion
    }
}
