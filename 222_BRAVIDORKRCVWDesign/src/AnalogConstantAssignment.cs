using System;
using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a static analog assignment to an analog output.
	/// </summary>
	public class AnalogConstantAssignment : TreeNode
		{
		/************************************************
		 * Constructor
		 ************************************************/
		/// <summary>
		/// Initializes a new instance of <c>AnalogConstantAssignment</c> class.
		/// </summary>
		/// <param name="theTargetIndex">The Target Analog Output Index.</param>
		/// <param name="theCondition">The Condition of the VWL statement.</param>
		/// <param name="theNewValue">The right-hand side of the assignment.</param>
		/// <param name="theSourceString">The source string of the statement.</param>
		/// <param name="theLineNumber">The line number of the source string.</param>
		public AnalogConstantAssignment (short theTargetIndex, Expression theCondition, Expression theNewValue,string theSourceString, int theLineNumber) : base (theSourceString, theLineNumber)
			{
			// The index is range-checked before any other argument, so an out-of-range output
			// number is reported even when the condition or value is also wrong. The error
			// parameters are, in order, the item name, the given value, the minimum and the
			// maximum, so 17 gives "Analog Output number", "17", "1", "16".
			if (theTargetIndex < MinIndex || theTargetIndex > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Analog Output number");
				scErr.Add(theTargetIndex.ToString());
				scErr.Add(MinIndex.ToString());
				scErr.Add(MaxIndex.ToString());
				throw new VWProgramException (VWProgramError.XXOutOfRange, scErr);
				}

			// The test compares exact runtime types, so a subclass of either boolean expression
			// type is rejected. A null condition throws NullReferenceException here rather than a
			// program error.
			if (! ((theCondition.GetType() == typeof (BooleanExpression)) || ((theCondition.GetType() == typeof (BooleanOperandExpression)))) )
				{
				throw new VWProgramException (VWProgramError.ExpressionNotBoolean);
				}

			// Only an exact IntegerExpression passes; any other arithmetic expression type, or a
			// derived type, fails with XXNotArithmetic naming "New Value".
			if (theNewValue.GetType() != typeof (IntegerExpression))
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("New Value");
				throw new VWProgramException (VWProgramError.XXNotArithmetic, scErr);
				}

			// The cast cannot lose data, because the range check has already limited the index to
			// 1..16.
			Target = new AnalogOutput ((ushort)theTargetIndex);
			Condition = theCondition;
			NewValue = theNewValue;
			}
		#region Accessors

		/// <summary>
		/// Gets the target analog output.
		/// </summary>
		public readonly AnalogOutput Target;

		/// <summary>
		/// Gets the Condition of the vwl statement.
		/// </summary>
		public readonly Expression Condition;

		/// <summary>
		/// Gets the new value that will be assigned to the target.
		/// </summary>
		public readonly Expression NewValue;


		#endregion
		/// <summary>
		/// The smallest value that can be used for an analog index.
		/// </summary>
		public const short MinIndex = 1;

		/// <summary>
		/// The largest value that can be used for an analog index.
		/// </summary>
		public const short MaxIndex = 16;


		/************************************************
		 * Static Evaluation Callback Methods
		 ************************************************/
		/// <summary>
		/// Sets the Process Statement Callback for a Virtual Methodologies Callback Set.
		/// </summary>
		/// <param name="callback">The callback to Process Statements.</param>
		/// <param name="callbackSet">The Virtual Methodologies Processing Set for the callback.</param>
		public static void SetProcessStatementCallback (ProcessStatementDelegate callback, int callbackSet)
			{
			// Each node class keeps its own static list, so a callback registered here serves only
			// AnalogConstantAssignment nodes in that set.
			TreeNode.SetProcessStatementCallback (callback, callbackSet, MyCallbacks);
			}

		/// <summary>
		/// Processes the statement through the callback of the given set.
		/// </summary>
		public override void ProcessStatement (int callbackSet)
			{
			// The set number selects the registered callback, and the list is shared by every
			// instance of this class.
			ProcessStatement (callbackSet, MyCallbacks);
			}

		// Arraylist to Hold Processing Callbacks.
		private static ArrayList MyCallbacks = new ArrayList (2);
		}
		
	}
