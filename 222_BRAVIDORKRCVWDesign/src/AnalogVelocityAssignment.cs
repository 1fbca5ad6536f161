using System;
using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a velocity-dependent analog assignment to an analog output.
	/// </summary>
	public class AnalogVelocityAssignment : TreeNode
		{
		/************************************************
		 * Constructor
		 ************************************************/
		/// <summary>
		/// Initializes a new instance of <c>AnalogVelocityAssignment</c> class.
		/// </summary>
		/// <param name="theTargetIndex">The Target Analog Output Index.</param>
		/// <param name="theCondition">The Condition of the VWL statement.</param>
		/// <param name="theVProp">The velocity proportinal, VPROP.</param>
		/// <param name="theOffset">The velocity offset, VOFFSET.</param>
		/// <param name="theDelayOption">The timer delay option.</param>
		/// <param name="theDelayTime">The time delay.</param>
		/// <param name="theSourceString">The source string of the statement.</param>
		/// <param name="theLineNumber">The line number of the source string.</param>
		public AnalogVelocityAssignment (short theTargetIndex, Expression theCondition, Expression theVProp, Expression theOffset, bool theDelayOption, short theDelayTime,string theSourceString, int theLineNumber) : base (theSourceString, theLineNumber)
			{
			// The target index is checked first, so its error wins over later errors in the same
			// statement. For an index of 0 the parameters read "Analog Output number", "0", "1",
			// "16".
			if (theTargetIndex < MinIndex || theTargetIndex > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Analog Output number");
				scErr.Add(theTargetIndex.ToString());
				scErr.Add(MinIndex.ToString());
				scErr.Add(MaxIndex.ToString());
				throw new VWProgramException (VWProgramError.XXOutOfRange, scErr);
				}

			// Exact type comparison: subclasses of the boolean expression types are rejected, and
			// a null condition throws NullReferenceException.
			if (! ((theCondition.GetType() == typeof (BooleanExpression)) || ((theCondition.GetType() == typeof (BooleanOperandExpression)))) )
				{
				throw new VWProgramException (VWProgramError.ExpressionNotBoolean);
				}

			// VPROP is checked before the offset, so when both are wrong only "VPROP" is reported.
			if (theVProp.GetType() != typeof (IntegerExpression))
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("VPROP");
				throw new VWProgramException (VWProgramError.XXNotArithmetic, scErr);
				}

			if (theOffset.GetType() != typeof (IntegerExpression))
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Offset");
				throw new VWProgramException (VWProgramError.XXNotArithmetic, scErr);
				}


			// DelayOption is stored before the delay is validated, but the object is unusable if
			// the delay check throws, since the constructor does not finish.
			DelayOption = theDelayOption;

			// The delay range of -576..576 is enforced only when the option is on. With the option
			// off, any delay value passes and is discarded.
			if (theDelayOption)
				{
				if (theDelayTime < MinDelay || theDelayTime > MaxDelay)
					{
					StringCollection scErr = new StringCollection();
					scErr.Add("Delay Time");
					scErr.Add(theDelayTime.ToString());
					scErr.Add(MinDelay.ToString());
					scErr.Add(MaxDelay.ToString());
					throw new VWProgramException (VWProgramError.XXOutOfRange, scErr);
					}
				DelayTime = theDelayTime;
				}
			else
				{
				// Zero is stored rather than the given value, so DelayTime never holds an
				// unchecked number.
				DelayTime = 0;
				}

			// The cast is lossless because the index has already been checked against 1..16.
			Target = new AnalogOutput ((ushort)theTargetIndex);
			Condition = theCondition;
			VProp = theVProp;
			Offset = theOffset;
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
		/// Gets the velocity proportional value, VPROP.
		/// </summary>
		public readonly Expression VProp;

		/// <summary>
		/// Gets the offset for the assignment.
		/// </summary>
		public readonly Expression Offset;

		/// <summary>
		/// Gets the value of the timer delay option.
		/// </summary>
		public readonly bool DelayOption;

		/// <summary>
		/// Gets the value of the time delay.
		/// </summary>
		public readonly short DelayTime;

		#endregion
		/// <summary>
		/// The smallest value that can be used for an analog index.
		/// </summary>
		public const short MinIndex = 1;

		/// <summary>
		/// The largest value that can be used for an analog index.
		/// </summary>
		public const short MaxIndex = 16;

		/// <summary>
		/// The smallest time delay value.
		/// </summary>
		public const short MinDelay = -576;

		/// <summary>
		/// The largest time delay value.
		/// </summary>
		public const short MaxDelay = 576;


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
			// The registration goes into this class's own static list, indexed by set number.
			TreeNode.SetProcessStatementCallback (callback, callbackSet, MyCallbacks);
			}

		/// <summary>
		/// Processes the statement through the callback of the given set.
		/// </summary>
		public override void ProcessStatement (int callbackSet)
			{
			// Dispatches to the callback registered for this set in the list shared by all
			// instances of this class.
			ProcessStatement (callbackSet, MyCallbacks);
			}

		// Arraylist to Hold Processing Callbacks.
		private static ArrayList MyCallbacks = new ArrayList (2);
		}
		
	}
