using System.Collections;
using System.Collections.Specialized;
using System.Globalization;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a static assignment to a binary velocity proportional output.
	/// </summary>
	public class BinaryVelocityAssignment : TreeNode
		{
		/************************************************
		 * Constructor
		 ************************************************/

		/// <summary>
		/// Initializes a new instance of the <c>BinaryVelocityAssignment</c> class.
		/// </summary>
		/// <param name="theTargetIndex">The target binary velocity proportion.  The value is the integer after the $BVPROP.</param>
		/// <param name="theCondition">The condition of the VWL statement.</param>
		/// <param name="theVProp">The VPROP expression.</param>
		/// <param name="theOffset">The OFFSET expression.</param>
		/// <param name="theSourceString">The source string of the statement.</param>
		/// <param name="theLineNumber">The line number of the source string.</param>
		public BinaryVelocityAssignment (short theTargetIndex, 
			Expression theCondition, Expression theVProp, Expression theOffset,
			string theSourceString, int theLineNumber) : base (theSourceString, theLineNumber)
			{
			// The error text reads "Digital Output number" although the target is a BinaryVprop.
			// The allowed range is 1..64, and the numbers are formatted with the invariant
			// culture.
			if (theTargetIndex < MinIndex || theTargetIndex > MaxIndex)
				{
				StringCollection errParams = new StringCollection();
				errParams.Add("Digital Output number");
				errParams.Add(theTargetIndex.ToString(CultureInfo.InvariantCulture));
				errParams.Add(MinIndex.ToString(CultureInfo.InvariantCulture));
				errParams.Add(MaxIndex.ToString(CultureInfo.InvariantCulture));
				throw new VWProgramException (VWProgramError.XXOutOfRange, errParams);
				}

			// This is stricter than the analog rules: only an exact BooleanOperandExpression is
			// accepted, so a compound BooleanExpression fails with ConditionNotBooleanOperand.
			if (theCondition.GetType() != typeof (BooleanOperandExpression))
				{
				throw new VWProgramException (VWProgramError.ConditionNotBooleanOperand);
				}

			// VPROP is checked before the offset, so only the first failing name is reported.
			if (theVProp.GetType() != typeof (IntegerExpression))
				{
				StringCollection errParams = new StringCollection();
				errParams.Add("VPROP");
				throw new VWProgramException (VWProgramError.XXNotArithmetic, errParams);
				}

			if (theOffset.GetType() != typeof (IntegerExpression))
				{
				StringCollection errParams = new StringCollection();
				errParams.Add("Offset");
				throw new VWProgramException (VWProgramError.XXNotArithmetic, errParams);
				}


			// The cast is lossless because the index has already been checked against 1..64.
			Target = new BinaryVprop ((ushort)theTargetIndex);
			Condition = theCondition;
			VProp = theVProp;
			Offset = theOffset;
			}


		/// <summary>
		/// Gets the target binary velocity proportional output.
		/// </summary>
		public readonly BinaryVprop Target;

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
		/// The largest value that can be used for an digital index.
		/// </summary>
		public const short MaxIndex = 64;

		/// <summary>
		/// The smallest value that can be used for an digital index.
		/// </summary>
		public const short MinIndex = 1;
		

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
			// Registers into a readonly static list; the list reference is fixed, but its contents
			// can still change.
			TreeNode.SetProcessStatementCallback (callback, callbackSet, MyCallbacks);
			}

		/// <summary>
		/// Processes the statement through the callback of the given set.
		/// </summary>
		public override void ProcessStatement (int callbackSet)
			{
			// Dispatches to the callback of this set in the list shared by all instances of this
			// class.
			ProcessStatement (callbackSet, MyCallbacks);
			}

		// Arraylist to Hold Processing Callbacks.
		private static readonly ArrayList MyCallbacks = new ArrayList (2);
		}
		
	}
