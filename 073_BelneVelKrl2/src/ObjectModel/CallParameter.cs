/*
 * Holds one argument of a call: the argument expression and the parameter definition it binds to.
 * Only the expression is written as KRL.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class CallParameter : KrlElement
    {
        public IKrlExpression Expression { get; set; }

        public IKrlParameterDefinition ParameterDefinition { get; set; }

        public override string ToKrl(System.Version version, IndentationManager indentationManager)
        {
            return Expression.ToKrl(version, indentationManager);
        }
    }
}
