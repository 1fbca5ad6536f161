/*
 * Collects a flat list of string tokens for a boolean expression as the interface callbacks are
 * invoked. Each Process or Read method appends exactly one token, so Nodes holds the tokens in
 * call order. Operators become "&", "+" and "!", parentheses stay as they are, literals become
 * "EIN" or "AUS", and inputs, outputs and flags become a letter prefix followed by their Index.
 */
using System.Collections.Generic;
using BRAVIDOR.KRC.VW.Design;

// ReSharper disable once CheckNamespace

namespace BelneVel.VWCodeGenerator.Plc
{
// ReSharper restore once CheckNamespace

    /// <summary>
    /// variables used by boolean expression
    /// </summary>
    public partial class BooleanExp : IBooleanExpression
    {
        /// <summary>
        /// Assigned only in the constructor. A second traversal on the same instance appends after
        /// the tokens already collected.
        /// </summary>
        public List<string> Nodes { get; private set; }

        public BooleanExp()
        {
            this.Nodes = new List<string>();
        }

        public virtual void ProcessAndOperation(AndOperation thisOperator)
        {
            this.Nodes.Add("&");
        }

        public virtual void ProcessBooleanExpression(Expression expression)
        {
            this.Nodes.Add(expression.SourceString);
        }

        public virtual void ProcessLeftParenthesis(Operator thisOperator)
        {
            this.Nodes.Add("(");
        }

        public virtual void ProcessNotOperation(NotOperation thisOperator)
        {
            this.Nodes.Add("!");
        }

        public virtual void ProcessOrOperation(OrOperation thisOperator)
        {
            this.Nodes.Add("+");
        }

        public virtual void ProcessRightParenthesis(Operator thisOperator)
        {
            this.Nodes.Add(")");
        }

        public virtual void ReadBooleanLiteral(Operand thisOperand)
        {
            // Only a Value of exactly 1 yields "EIN", and any other value yields "AUS". The cast
            // throws InvalidCastException if the operand is not a BooleanLiteral.
            this.Nodes.Add(string.Format("{0}", (((BooleanLiteral)thisOperand).Value == 1) ? "EIN" : "AUS"));
        }

        public virtual void ReadDigitalInput(Operand thisOperand)
        {
            // For example, a DigitalInput with Index 5 becomes "E5". Outputs and flags follow the
            // same pattern with "A" and "F".
            this.Nodes.Add(string.Format("E{0}", ((DigitalInput)thisOperand).Index));
        }

        public virtual void ReadDigitalOutput(Operand thisOperand)
        {
            this.Nodes.Add(string.Format("A{0}", ((DigitalOutput)thisOperand).Index));
        }

        public virtual void ReadFlag(Operand thisOperand)
        {
            this.Nodes.Add(string.Format("F{0}", ((Flag)thisOperand).Index));
        }
    }
}
