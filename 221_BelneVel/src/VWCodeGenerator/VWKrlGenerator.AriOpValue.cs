using System.Globalization;
using BelneVel.ElraVio;
using BRAVIDOR.KRC.VW.Design;

namespace BelneVel.VWCodeGenerator
{
    public partial class VWKrlGenerator
    {
        /// <summary>
        /// The KRL value of an arithmetic operand as the parameter display falls back to it: a
        /// number as itself, a variable as its KRL expression (e.g. "$COUNT_I[5]").
        /// </summary>
        private string GetAriOpValue(Operand ariOperand)
        {
            IntegerLiteral literal = ariOperand as IntegerLiteral;
            if (literal != null)
            {
                return literal.Value.ToString(CultureInfo.InvariantCulture);
            }
            return FoldConstants.GetKrlExpression((ElementOperand)ariOperand);
        }
    }
}
