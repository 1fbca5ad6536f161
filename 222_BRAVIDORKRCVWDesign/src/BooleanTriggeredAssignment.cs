using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a boolean assignment triggered by position.
	/// </summary>
	public class BooleanTriggeredAssignment : TreeNode
		{
		/************************************************
		 * Constructor
		 ************************************************/
		
		/// <summary>
		/// Initializes a new instance of <c>BooleanTriggeredAssignment</c> class.
		/// </summary>
		/// <param name="theTarget">The target WritableOperand Expression.</param>
		/// <param name="theCondition">The condition Expression.</param>
		/// <param name="theNewValue">The new value to be assigned.</param>
		/// <param name="theDistance">The trigger distance.  zero if not using distance.</param>
		/// <param name="theTimeDelay">The trigger time delay from programmed distance.  zero if not using time delay.</param>
		/// <param name="theSourceString">The source string of the statement.</param>
		/// <param name="theLineNumber">The line number of the source string.</param>
		public BooleanTriggeredAssignment (WritableOperand theTarget, Expression theCondition, Expression theNewValue,
			int theDistance, int theTimeDelay, 
			string theSourceString, int theLineNumber) : base (theSourceString, theLineNumber)
			{
			// Throw an exception if the target isn't one of the writable data types.
			if (!(theTarget.GetType() == typeof (DigitalOutput) ||
				theTarget.GetType() == typeof (Flag)))
				{
				// Exact type tests mean that only DigitalOutput and Flag are accepted; Merker and
				// any subclass are rejected, even though they are writable operands.
				throw new VWProgramException (VWProgramError.TargetNotDOorFlag);
				}

			// Make sure the Condition is allowed:
			if (!(theCondition.GetType() == typeof (BooleanOperandExpression) ||
				theCondition.GetType() == typeof (BooleanExpression)))
				{
				// Both boolean expression kinds are accepted here, unlike
				// BinaryVelocityAssignment, yet the error raised is still
				// ConditionNotBooleanOperand.
				throw new VWProgramException (VWProgramError.ConditionNotBooleanOperand);
				}

			// make sure the assignment expression is boolean.
			if (!(theNewValue.GetType() == typeof (BooleanExpression) ||
				(theNewValue.GetType() == typeof (BooleanOperandExpression))))
				{
				// The new value must itself be boolean; an integer expression fails with
				// XXNotBoolean naming "New Value".
				StringCollection errParams = new StringCollection();
				errParams.Add("New Value");
				throw new VWProgramException (VWProgramError.XXNotBoolean, errParams);
				}

			// Confirm that the distance entered is within the allowed bounds.
			if (theDistance < MinDistance || theDistance > MaxDistance)
				{
				// The limits are ±2,000,000,000, slightly inside the int range, so for example
				// 2,100,000,000 is rejected. Zero means no distance is used.
				StringCollection errParams = new StringCollection();
				errParams.Add("Distance value");
				errParams.Add(theDistance.ToString());
				errParams.Add(MinDistance.ToString());
				errParams.Add(MaxDistance.ToString());
				throw new VWProgramException (VWProgramError.XXOutOfRange, errParams);
				}

			// Confirm that the Time Delay is within the allowed bounds.
			if (theTimeDelay < MinTimeDelay || theTimeDelay > MaxTimeDelay)
				{
				// Same ±2,000,000,000 bound as the distance. Zero means no time delay is used.
				StringCollection errParams = new StringCollection();
				errParams.Add("Time Delay");
				errParams.Add(theTimeDelay.ToString());
				errParams.Add(MinTimeDelay.ToString());
				errParams.Add(MaxTimeDelay.ToString());
				throw new VWProgramException (VWProgramError.XXOutOfRange, errParams);
				}


			// Fields are assigned only after every check has passed, so a node is never built with
			// part of its state.
			Target = theTarget;
			Condition = theCondition;
			NewValue = theNewValue;
			Distance = theDistance;
			TimeDelay = theTimeDelay;

			}
		#region Accessors

		/// <summary>
		/// Gets the target of the assignment.
		/// </summary>
		public readonly WritableOperand Target;

		/// <summary>
		/// Gets the conditional test to evaluate.
		/// </summary>
		public readonly Expression Condition;

		/// <summary>
		/// Gets the new value that will be assigned to the target.
		/// </summary>
		public readonly Expression NewValue;

		/// <summary>
		/// Gets the distance value used in the assignment.
		/// </summary>
		public readonly int Distance;

		/// <summary>
		///  Gets the time delay for the assignment.
		/// </summary>
		public readonly int TimeDelay;

		#endregion
			
		/// <summary>
		/// Validation Limits
		/// </summary>
		public const int MinDistance = -2000000000;
			/// <summary>
			/// Validation Limits
			/// </summary>
		public const int MaxDistance = 2000000000;
			/// <summary>
			/// Validation Limits
			/// </summary>
		public const int MinTimeDelay = -2000000000;
			/// <summary>
			/// Validation Limits
			/// </summary>
		public const int MaxTimeDelay = 2000000000;
		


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
			// This class keeps its own callback list, separate from the one in BooleanAssignment.
			TreeNode.SetProcessStatementCallback (callback, callbackSet, MyCallbacks);
			}

		/// <summary>
		/// Processes the statement through the callback of the given set.
		/// </summary>
		public override void ProcessStatement (int callbackSet)
			{
			// Dispatches to the callback registered for this set.
			ProcessStatement (callbackSet, MyCallbacks);
			}

		// Arraylist to Hold Processing Callbacks.
		private static ArrayList MyCallbacks = new ArrayList (2);
		}
		
	}
