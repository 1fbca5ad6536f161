/*
 * Extends the boolean callbacks with one method per PLC statement, arithmetic or relational
 * operator, and operand access. Statement callbacks receive a TreeNode, and operator callbacks
 * receive their typed BRAVIDOR.KRC.VW.Design node. Operand callbacks receive an Operand and are
 * split into Read methods for values being read and Write methods for targets being assigned. A
 * few methods take extra arguments or none, as noted where they appear.
 */
using BRAVIDOR.KRC.VW.Design;

namespace BelneVel.VWCodeGenerator.Plc
{
	/// <summary>
	/// Implementers must also supply all thirteen IBooleanExpression callbacks, since this
	/// interface inherits them.
	/// </summary>
	public interface IPlcCommands : IBooleanExpression
	{
		void ProcessActivateWeave(TreeNode thisStatement);

		void ProcessDeactivateWeave(TreeNode thisStatement);

		void ProcessAdditionOperation(AdditionOperation thisOperator);

		void ProcessAnalogConstantAssignment(TreeNode thisStatement);

		void ProcessAnalogVelocityAssignment(TreeNode thisStatement);

		void ProcessBinaryVelocityAssignment(TreeNode thisStatement);

		void ProcessAnalogWeaveAssignment(TreeNode thisStatement);

		void ProcessBooleanAssignment(TreeNode thisStatement);

		void ProcessBooleanTriggeredAssignment(TreeNode thisStatement);

		void ProcessCloseGripper(TreeNode thisStatement);

		void ProcessConditionalTimeBasedWait(TreeNode thisStatement);

		void ProcessConditionalWaitBIS(TreeNode thisStatement);

		void ProcessConditionalWaitONL(TreeNode thisStatement);

		/// <summary>
		/// Unlike the other statement callbacks, this one also gets the constant as a string next
		/// to its node.
		/// </summary>
		void ProcessConstant(TreeNode thisStatement, string constant);

		void ProcessDivisionOperation(DivisionOperation thisOperator);

		void ProcessEqualRelation(EqualRelation thisOperator);

		/// <summary>
		/// Takes no arguments, unlike ProcessEqualRelation, so any operands it works on must come
		/// from state held by the implementer.
		/// </summary>
		void ProcessEqual();

		void ProcessError(TreeNode thisStatement);

		void ProcessGreaterThanOrEqualRelation(GreaterThanOrEqualRelation thisOperator);

		void ProcessGreaterThanRelation(GreaterThanRelation thisOperator);

		void ProcessIntegerAssignment(TreeNode thisStatement);

		void ProcessIntegerTriggeredAssignment(TreeNode thisStatement);

		/// <summary>
		/// Gets the integer value already as an int, next to its statement node.
		/// </summary>
		void ProcessIntegerValue(TreeNode thisStatement, int currentValue);

		void ProcessInterbusOff(TreeNode thisStatement);

		void ProcessInterlock(TreeNode thisStatement);

		void ProcessJump(TreeNode thisStatement);

		void ProcessKRLFunctionCall(TreeNode thisStatement);

		void ProcessLessThanOrEqualRelation(LessThanOrEqualRelation thisOperator);

		void ProcessLessThanRelation(LessThanRelation thisOperator);

		void ProcessMacro(TreeNode thisStatement);

		void ProcessMacroLoop(TreeNode thisStatement);

		void ProcessMacroStep(TreeNode thisStatement);

		void ProcessMacroTrigger(TreeNode thisStatement);

		void ProcessMultiplicationOperation(MultiplicationOperation thisOperator);

		void ProcessNotEqualRelation(NotEqualRelation thisOperator);

		void ProcessOpenGripper(TreeNode thisStatement);

		/// <summary>
		/// Arithmetic parentheses come as one typed node, while boolean parentheses use the
		/// separate left and right callbacks of IBooleanExpression.
		/// </summary>
		void ProcessParenthesizedExpression(ParenthesizedExpression thisOperator);

		void ProcessPositionFlag(TreeNode thisStatement);

		void ProcessPulseOutput(TreeNode thisStatement);

		void ProcessStartPathProcessing(TreeNode thisStatement);

		void ProcessStartTimer(TreeNode thisStatement);

		void ProcessStopONL(TreeNode thisStatement);

		void ProcessStopPSPS(TreeNode thisStatement);

		void ProcessStopTimer(TreeNode thisStatement);

		void ProcessSubprogram(TreeNode thisStatement);

		void ProcessSubprogramLoop(TreeNode thisStatement);

		void ProcessSubtractionOperation(SubtractionOperation thisOperator);

		void ProcessTimeBasedWait(TreeNode thisStatement);

		void ProcessWeldProgramCall(TreeNode thisStatement);

		void ReadAnalogInput(Operand thisOperand);

		void ReadAnalogOutput(Operand thisOperand);

		void ReadAxis(Operand thisOperand);

		void ReadBinaryInput(Operand thisOperand);

		void ReadBinaryOutput(Operand thisOperand);

		void ReadCounter(Operand thisOperand);

		void ReadExAxis(Operand thisOperand);

		void ReadIntegerConstant(Operand thisOperand);

		void ReadIntegerLiteral(Operand thisOperand);

		void ReadTimer(Operand thisOperand);

		/// <summary>
		/// Only seven operand kinds have Write methods; inputs, axes, external axes, literals,
		/// integer constants, sensor flags and timer flags have only Read methods.
		/// </summary>
		void WriteAnalogOutput(Operand thisOperand);

		void WriteBinaryOutput(Operand thisOperand);

		void WriteCounter(Operand thisOperand);

		void WriteDigitalOutput(Operand thisOperand);

		void WriteFlag(Operand thisOperand);

		void WriteMerker(Operand thisOperand);

		void WriteTimer(Operand thisOperand);
	}
}
