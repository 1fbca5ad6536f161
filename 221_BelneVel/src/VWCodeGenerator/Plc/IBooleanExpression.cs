/*
 * Declares callbacks for boolean expressions of the BRAVIDOR.KRC.VW.Design model: a Process method
 * per logical operator and a Read method per boolean operand kind.
 */
using BRAVIDOR.KRC.VW.Design;

namespace BelneVel.VWCodeGenerator.Plc
{
	public interface IBooleanExpression
	{
		void ProcessAndOperation(AndOperation thisOperator);

		void ProcessBooleanExpression(Expression expression);

		/// <summary>
		/// Parentheses come as separate left and right callbacks taking a plain Operator, not a
		/// typed node.
		/// </summary>
		void ProcessLeftParenthesis(Operator thisOperator);

		void ProcessNotOperation(NotOperation thisOperator);

		void ProcessOrOperation(OrOperation thisOperator);

		void ProcessRightParenthesis(Operator thisOperator);

		void ReadBooleanLiteral(Operand thisOperand);

		void ReadDigitalInput(Operand thisOperand);

		void ReadDigitalOutput(Operand thisOperand);

		void ReadFlag(Operand thisOperand);

		void ReadMerker(Operand thisOperand);

		void ReadSensorFlag(Operand thisOperand);

		void ReadTimerFlag(Operand thisOperand);
	}
}
