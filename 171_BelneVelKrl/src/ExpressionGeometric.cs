/*
 * A geometric expression is a simple value, optionally followed by ' : ' and another geometric
 * expression, which forms a right-nested chain such as 'P1 : P2 : P3'.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ExpressionGeometric : KrlElement
    {
        public ExpressionGeometric(){}

        public ExpressionGeometric(ExpressionGeometricSimple value)
        {
            Value = value;
        }

        public ExpressionGeometric(string pointName) {
            Set(pointName);
        }

        public ExpressionGeometric Expression { get; set; }
        public ExpressionGeometricSimple Value { get; set; }

        /// <summary>
        /// Replaces Value with an identifier for the named point and leaves Expression unchanged.
        /// </summary>
        public void Set(string pointName)
        {
            Value = new ExpressionGeometricSimpleId(pointName);
        }

        /// <summary>
        /// Value must be set, because the parameterless constructor leaves it null.
        /// </summary>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var stb = new System.Text.StringBuilder();
            stb.Append(Value.ToKrl(version, indentationCounter));
            if (Expression != null)
            {
                stb.Append(" : ");
                stb.Append(Expression.ToKrl(version, indentationCounter));
            }
            return stb.ToString();
        }
    }
}
