/*
 * Defines the validated syntax-tree nodes for VW robot program statements (gripper open/close,
 * path processing start and stop, integer and triggered assignments, Interbus switching, labels)
 * and the operands and arithmetic operators their expressions are built from. Each constructor
 * checks its arguments, such as index ranges and exact expression types, and throws a
 * VWProgramException with a code and string arguments as soon as one check fails, so only checked
 * values ever reach the readonly fields. Each concrete class keeps its own static ArrayList of
 * callbacks, filled through a hiding static setter that forwards to the base-class helper. The
 * instance ProcessStatement, ReadValue or WriteValue method then hands that same list to the base
 * overload, so callbacks registered for one node type stay separate from every other type's.
 * ParserFunctions turns a regex match of a user command call into a KRLFunctionCall node by
 * parsing its ten parameters.
 */
using System;
using System.Collections;
using System.Collections.Specialized;


namespace BRAVIDOR.KRC.VW.Design
{		
/*----------------------------------------------------------------------------*\
class Gripper  
\*----------------------------------------------------------------------------*/
public abstract class Gripper : TreeNode
{
	/// <summary>
	/// Gripper index, assigned only after the constructor's range check, so it always lies in
	/// MinIndex..MaxIndex.
	/// </summary>
	public readonly byte					Number;
	public readonly Expression				ExecuteExpression;
	
	/// <summary>
	/// Inclusive bounds for the gripper index; a byte can hold 0..255, so 0 and 129..255 are the
	/// values the constructor rejects.
	/// </summary>
	public const int						MinIndex = 1;
	public const int						MaxIndex = 128;


	/// <summary>
	/// The base constructor runs first and receives the source text and line number; the index
	/// check follows. For example, index 0 fails 0 &lt; 1 and throws InvalidXXIndex with the
	/// arguments "Gripper", "0", "1", "128", and no gripper is created.
	/// </summary>
	public Gripper(byte theGripperIndex, Expression theExecuteExpression,
			string theSourceString, int theLineNumber)
	: base(theSourceString, theLineNumber)
	{
		// set the gripper index;
		if(theGripperIndex < MinIndex || theGripperIndex > MaxIndex)
		{
			// The error arguments are always added in the order item name, offending value,
			// minimum, maximum; the other range checks in this file build their lists in the same
			// order.
			StringCollection args = new StringCollection();
			args.Add("Gripper");
			args.Add(theGripperIndex.ToString());
			args.Add(MinIndex.ToString());
			args.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex, args);
		}
		Number = theGripperIndex;
		
		// Unlike the path-processing conditions, this expression is stored without any type check.
		ExecuteExpression = theExecuteExpression;
	}


	/// <summary>
	/// Abstract, so each concrete gripper must supply its own override, and that override passes
	/// its own callback list to the base overload.
	/// </summary>
	public abstract override void ProcessStatement(int callbackSet);
}

/*----------------------------------------------------------------------------*\
class OpenGripper  
\*----------------------------------------------------------------------------*/
public class OpenGripper : Gripper
{
	// Declare and initialize static variables.
	private static ArrayList				MyCallbacks = new ArrayList(2);
	/// <summary>
	/// Hides the base static setter with new, so OpenGripper.SetProcessStatementCallback puts the
	/// callback into OpenGripper's list only and leaves CloseGripper's list alone.
	/// </summary>
	public new static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
	{
		TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}


	public OpenGripper(byte theGripperIndex, Expression theExecuteExpression,
			string theSourceString, int theLineNumber)
	: base(theGripperIndex, theExecuteExpression, theSourceString, theLineNumber)
	{
	}


	/// <summary>
	/// Forwards to the base overload with this class's list, so only callbacks registered through
	/// OpenGripper.SetProcessStatementCallback are given to it.
	/// </summary>
	public override void ProcessStatement(int callbackSet)
	{
		base.ProcessStatement(callbackSet, MyCallbacks);
	}
}

/*----------------------------------------------------------------------------*\
class CloseGripper  
\*----------------------------------------------------------------------------*/
public class CloseGripper : Gripper
{
	// Declare and initialize static variables.
	private static ArrayList				MyCallbacks = new ArrayList(2);
	/// <summary>
	/// Registers into CloseGripper's own list, which is separate from OpenGripper's even though
	/// both derive from Gripper.
	/// </summary>
	public new static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
	{
		TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}


	public CloseGripper(byte theGripperIndex, Expression theExecuteExpression,
			string theSourceString, int theLineNumber)
	: base(theGripperIndex, theExecuteExpression, theSourceString, theLineNumber)
	{
	}


	/// <summary>
	/// Hands CloseGripper's list to the base overload; the shared Gripper base holds no list of its
	/// own.
	/// </summary>
	public override void ProcessStatement(int callbackSet)
	{
		base.ProcessStatement(callbackSet, MyCallbacks);
	}
}


/*-----------------------------------------------------------------------------*\
class StartPathProcessing  
\*-----------------------------------------------------------------------------*/
public class StartPathProcessing : TreeNode
{
	// Declare and initialize static variables.
	public new static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
	{
		// MyCallbacks is declared below this method, but static field initializers run before any
		// static member is used, so the list exists by the time this call reads it.
		TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}
	private static ArrayList				MyCallbacks = new ArrayList(2);

	/// <summary>
	/// Inclusive range 1..15 for the file number; StopPathProcessing validates against these same
	/// constants.
	/// </summary>
	public const short						MinFileNumber = 1;
	public const short						MaxFileNumber = 15;
	public readonly byte					FileNumber;
	public readonly Expression				ExecuteFileCondition;
	public readonly Expression				WriteFileCondition;

	/// <summary>
	/// Checks run in order: file number, then execute condition, then write condition, and the
	/// first failure throws. A null condition throws NullReferenceException from GetType() before
	/// any VWProgramException is built.
	/// </summary>
	public StartPathProcessing(byte theFileNumber,
			Expression theExecuteFileCondition,
			Expression theWriteFileCondition,
			string theSourceString, int theLineNumber)
	: base(theSourceString, theLineNumber)
	{
		// set the file number
		if(theFileNumber < MinFileNumber || theFileNumber > MaxFileNumber)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("IBGN File");
			theErrorParms.Add(theFileNumber.ToString());
			theErrorParms.Add(MinFileNumber.ToString());
			theErrorParms.Add(MaxFileNumber.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex, theErrorParms);
		}
		// GetType() compared with typeof matches the exact runtime type only, so an instance of a
		// class derived from BooleanOperandExpression is rejected too, as is a BooleanExpression.
		if(theExecuteFileCondition.GetType() != typeof(BooleanOperandExpression))
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Execute File condition");
			throw new VWProgramException(VWProgramError.XXNotBooleanOperand, theErrorParms);
		}
		if(theWriteFileCondition.GetType() != typeof(BooleanOperandExpression))
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Write File condition");
			throw new VWProgramException(VWProgramError.XXNotBooleanOperand, theErrorParms);
		}
		// The fields are assigned only after all three checks have passed.
		FileNumber = theFileNumber;
		ExecuteFileCondition = theExecuteFileCondition;
		WriteFileCondition = theWriteFileCondition;
	}
	public override void ProcessStatement(int callbackSet)
	{
		base.ProcessStatement(callbackSet, MyCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class StopPathProcessing  
\*-----------------------------------------------------------------------------*/
public class StopPathProcessing : TreeNode
{
	// Declare and initialize static variables.
	private static ArrayList				MyCallbacks = new ArrayList(2);
	public new static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
	{
		TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public readonly byte					FileNumber;
	/// <summary>
	/// Checks against StartPathProcessing's limits, so changing MinFileNumber or MaxFileNumber
	/// there changes which numbers both statements accept. No condition expressions are taken here.
	/// </summary>
	public StopPathProcessing(byte theFileNumber,
			string theSourceString, int theLineNumber)
	: base(theSourceString, theLineNumber)
	{
		// set the file number
		if(theFileNumber < StartPathProcessing.MinFileNumber || theFileNumber > StartPathProcessing.MaxFileNumber)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("IBGN File");
			theErrorParms.Add(theFileNumber.ToString());
			theErrorParms.Add(StartPathProcessing.MinFileNumber.ToString());
			theErrorParms.Add(StartPathProcessing.MaxFileNumber.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex, theErrorParms);
		}
		FileNumber = theFileNumber;
	}
	public override void ProcessStatement(int callbackSet)
	{
		base.ProcessStatement(callbackSet, MyCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class IntegerAssignment
\*-----------------------------------------------------------------------------*/
public class IntegerAssignment : TreeNode
{
	// Declare and initialize static variables.
	private static ArrayList				MyCallbacks = new ArrayList(2);
	public new static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
	{
		TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public readonly WritableOperand			Target;
	public readonly Expression				NewValue;
	public readonly Expression				Condition;

	/// <summary>
	/// Only the condition is checked; the target and new value are stored as given.
	/// </summary>
	public IntegerAssignment(WritableOperand theTarget, Expression theCondition, Expression theNewValue,
			string theSourceString, int theLineNumber)
	: base(theSourceString, theLineNumber)
	{
		// The error argument list holds the source string and is built before the test, but is
		// thrown only when the condition fails the type check.
		StringCollection theErrorParms = new StringCollection(); theErrorParms.Add(theSourceString);
		// Accepts exactly BooleanExpression or BooleanOperandExpression, whereas
		// StartPathProcessing accepts only BooleanOperandExpression.
		if(theCondition.GetType()!=typeof(BooleanExpression)
		 && theCondition.GetType() != typeof(BooleanOperandExpression))
			throw new VWProgramException(VWProgramError.ExpressionNotBoolean, theErrorParms);

		// Target and NewValue are not checked, so any WritableOperand and any Expression type can
		// be stored here.
		Target = theTarget;
		Condition = theCondition;
		NewValue = theNewValue;
	}
	public override void ProcessStatement(int callbackSet)
	{
		base.ProcessStatement(callbackSet, MyCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class IntegerTriggeredAssignment
\*-----------------------------------------------------------------------------*/
public class IntegerTriggeredAssignment : TreeNode
{
	// Declare and initialize static variables.
	private static ArrayList				MyCallbacks = new ArrayList(2);
	public new static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
	{
		TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}
	public readonly WritableOperand			Target;
	public readonly Expression				Condition;
	public readonly Expression				NewValue;
	public readonly int						Distance;
	public const int						MinDistance = -2000000000;
	public const int						MaxDistance = +2000000000;
	public readonly int						TimeDelay;
	public const int						MinTimeDelay = -2000000000;
	public const int						MaxTimeDelay = +2000000000;

	/// <summary>
	/// Checks run in order: target type, condition type, new value type, distance, time delay. The
	/// first three failures throw without a range argument list, and BadTriggerTarget and
	/// ConditionNotBooleanOperand are thrown without any arguments at all.
	/// </summary>
	public IntegerTriggeredAssignment(WritableOperand theTarget, Expression theCondition, Expression theNewValue,
			int theDistance, int theTimeDelay,
			string theSourceString, int theLineNumber)
	: base(theSourceString, theLineNumber)
	{
		// The target must be exactly one of five types; IntegerCounter and Timer are also
		// WritableOperands, but they are refused here with BadTriggerTarget.
		if(theTarget.GetType() != typeof(AnalogOutput)
				&& theTarget.GetType() != typeof(BinaryOutput)
				&& theTarget.GetType() != typeof(AnalogVprop)
				&& theTarget.GetType() != typeof(BinaryVprop)
				&& theTarget.GetType() != typeof(AnalogOffset))
			throw new VWProgramException(VWProgramError.BadTriggerTarget);
		if(theCondition.GetType() != typeof(BooleanOperandExpression)
				&& theCondition.GetType() != typeof(BooleanExpression))
			throw new VWProgramException(VWProgramError.ConditionNotBooleanOperand);
		// NewValue must be exactly an IntegerExpression, a rule IntegerAssignment does not
		// enforce.
		if(theNewValue.GetType() != typeof(IntegerExpression))
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("New Value");
			throw new VWProgramException(VWProgramError.XXNotArithmetic, theErrorParms);
		}
		// The bounds are ±2,000,000,000, which is narrower than the int range of about
		// ±2,147,483,647. For example, a distance of 2,100,000,000 fits in an int but fails here,
		// and the error arguments are "Distance value", "2100000000", "-2000000000", "2000000000".
		if(theDistance < MinDistance || theDistance > MaxDistance)
		{
			StringCollection theErrorParms=new StringCollection();
			theErrorParms.Add("Distance value"); theErrorParms.Add(theDistance.ToString());
			theErrorParms.Add(MinDistance.ToString()); theErrorParms.Add(MaxDistance.ToString());
			throw new VWProgramException(VWProgramError.XXOutOfRange,theErrorParms);
		}
		if(theTimeDelay < MinTimeDelay || theTimeDelay > MaxTimeDelay)
		{
			StringCollection theErrorParms=new StringCollection();
			theErrorParms.Add("Time Delay"); theErrorParms.Add(theTimeDelay.ToString());
			theErrorParms.Add(MinTimeDelay.ToString()); theErrorParms.Add(MaxTimeDelay.ToString());
			throw new VWProgramException(VWProgramError.XXOutOfRange,theErrorParms);
		}

		Target = theTarget;
		Condition = theCondition;
		NewValue = theNewValue;
		Distance = theDistance;
		TimeDelay = theTimeDelay;
	}
	public override void ProcessStatement(int callbackSet)
	{
		base.ProcessStatement(callbackSet, MyCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class IntegerLiteral 
\*-----------------------------------------------------------------------------*/
public class IntegerLiteral : Operand
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	/// <summary>
	/// Registers a read callback into IntegerLiteral's own list; literals have no write list.
	/// </summary>
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}
	public readonly int						Value;
	public const int						MinInt = -2000000000;
	public const int						MaxInt = +2000000000;

	/// <summary>
	/// Uses the same ±2,000,000,000 bounds as the trigger distance and delay, and reports a
	/// violation with the InvalidXXIndex code. For example, -2,000,000,001 throws with the argument
	/// "integer" first.
	/// </summary>
	public IntegerLiteral(int literalValue)
	: base()
	{
		if(literalValue<MinInt || literalValue>MaxInt)
		{
			StringCollection theErrorParms=new StringCollection();
			theErrorParms.Add("integer"); theErrorParms.Add(literalValue.ToString());
			theErrorParms.Add(MinInt.ToString()); theErrorParms.Add(MaxInt.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
		Value = literalValue;
	}
	/// <summary>
	/// The value is produced by the base overload working on this class's read list.
	/// </summary>
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class IntegerCounter
\*-----------------------------------------------------------------------------*/
public class IntegerCounter : WritableOperand
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	/// <summary>
	/// Read and write callbacks for counters are kept in two separate lists, each registered
	/// through its own setter.
	/// </summary>
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}
	private static ArrayList				MyWriteCallbacks = new ArrayList(2);
	public new static void SetWriteOperandCallback(WriteOperandDelegate callback, int callbackSet)
	{
		WritableOperand.SetWriteOperandCallback(callback, callbackSet, MyWriteCallbacks);
	}

	public const int						MaxIndex = 128;

	/// <summary>
	/// The base constructor receives counterNumber before the check below runs. Because the
	/// parameter is a ushort, the &lt; 1 test catches only 0, so valid counters are 1..128.
	/// </summary>
	public IntegerCounter(ushort counterNumber)
	: base(counterNumber)
	{
		if(counterNumber<1 || counterNumber>MaxIndex)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Counter"); theErrorParms.Add(counterNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
	/// <summary>
	/// Writes go through the base overload with the write list, separate from the list that
	/// ReadValue uses.
	/// </summary>
	public override void WriteValue(int callbackSet, int newValue)
	{
		base.WriteValue(callbackSet, newValue, MyWriteCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class BinaryOutput
\*-----------------------------------------------------------------------------*/
public class BinaryOutput : WritableOperand
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}
	private static ArrayList				MyWriteCallbacks = new ArrayList(2);
	public new static void SetWriteOperandCallback(WriteOperandDelegate callback, int callbackSet)
	{
		WritableOperand.SetWriteOperandCallback(callback, callbackSet, MyWriteCallbacks);
	}

	public const int						MaxIndex = 64;

	/// <summary>
	/// Valid outputs are 1..64; the base constructor has already received the number before it is
	/// checked here.
	/// </summary>
	public BinaryOutput(ushort outputNumber)
	: base(outputNumber)
	{
		if(outputNumber<1 || outputNumber>MaxIndex)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Binary Output"); theErrorParms.Add(outputNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	/// <summary>
	/// Reads for binary outputs use their own read list, separate from their write list.
	/// </summary>
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
	public override void WriteValue(int callbackSet, int newValue)
	{
		base.WriteValue(callbackSet, newValue, MyWriteCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class BinaryInput
\*-----------------------------------------------------------------------------*/
public class BinaryInput : ElementOperand
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}
	
	public const int						MaxIndex = 64;

	/// <summary>
	/// Derives from ElementOperand rather than WritableOperand, so binary inputs have only a read
	/// list and no WriteValue override. Valid inputs are 1..64.
	/// </summary>
	public BinaryInput(ushort inputNumber)
	: base(inputNumber)
	{
		if(inputNumber < 1 || inputNumber > MaxIndex)
		{
			StringCollection theErrorParms=new StringCollection();
			theErrorParms.Add("Binary Input"); theErrorParms.Add(inputNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class Timer
\*-----------------------------------------------------------------------------*/
public class Timer : WritableOperand
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}
	private static ArrayList				MyWriteCallbacks = new ArrayList(2);
	public new static void SetWriteOperandCallback(WriteOperandDelegate callback, int callbackSet)
	{
		WritableOperand.SetWriteOperandCallback(callback, callbackSet, MyWriteCallbacks);
	}

	public const int						MaxIndex = 60;

	/// <summary>
	/// Timers accept only 1..60, a smaller range than counters (1..128). As a WritableOperand a
	/// timer can be assigned, but IntegerTriggeredAssignment does not accept it as a target.
	/// </summary>
	public Timer(ushort timerNumber)
	: base(timerNumber)
	{
		if(timerNumber<1 || timerNumber>MaxIndex)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Timer"); theErrorParms.Add(timerNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
	public override void WriteValue(int callbackSet, int newValue)
	{
		base.WriteValue(callbackSet, newValue, MyWriteCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class AnalogOutput
\*-----------------------------------------------------------------------------*/
public class AnalogOutput : WritableOperand
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}
	private static ArrayList				MyWriteCallbacks = new ArrayList(2);
	public new static void SetWriteOperandCallback(WriteOperandDelegate callback, int callbackSet)
	{
		WritableOperand.SetWriteOperandCallback(callback, callbackSet, MyWriteCallbacks);
	}

	public const int						MaxIndex = 16;

	/// <summary>
	/// Analog outputs accept 1..16 and are one of the five trigger-assignment target types.
	/// </summary>
	public AnalogOutput(ushort outputNumber)
	: base(outputNumber)
	{
		if(outputNumber<1 || outputNumber>MaxIndex)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Analog Output"); theErrorParms.Add(outputNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
	public override void WriteValue(int callbackSet, int newValue)
	{
		base.WriteValue(callbackSet, newValue, MyWriteCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class AnalogInput
\*-----------------------------------------------------------------------------*/
public class AnalogInput : ElementOperand
{	
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}

	public const int						MaxIndex = 16;

	/// <summary>
	/// Read-only like BinaryInput, with the same 1..16 range as AnalogOutput.
	/// </summary>
	public AnalogInput(ushort inputNumber)
	: base(inputNumber)
	{
		if(inputNumber < 1 || inputNumber > MaxIndex)
		{
			StringCollection theErrorParms=new StringCollection();
			theErrorParms.Add("Analog Input"); theErrorParms.Add(inputNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class AnalogVprop
\*-----------------------------------------------------------------------------*/
public class AnalogVprop : WritableOperand
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}
	private static ArrayList				MyWriteCallbacks = new ArrayList(2);
	public new static void SetWriteOperandCallback(WriteOperandDelegate callback, int callbackSet)
	{
		WritableOperand.SetWriteOperandCallback(callback, callbackSet, MyWriteCallbacks);
	}

	public const int						MaxIndex = 16;

	/// <summary>
	/// Accepts 1..16 and reports a failure under the item name "Analog Output"; it is an accepted
	/// trigger target.
	/// </summary>
	public AnalogVprop(ushort outputNumber)
	: base(outputNumber)
	{
		if(outputNumber<1 || outputNumber>MaxIndex)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Analog Output"); theErrorParms.Add(outputNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
	public override void WriteValue(int callbackSet, int newValue)
	{
		base.WriteValue(callbackSet, newValue, MyWriteCallbacks);
	}
}

/// <summary>
/// Writable binary operand accepting 1..64 with separate read and write lists; it is an accepted
/// trigger target.
/// </summary>
public class BinaryVprop : WritableOperand
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}
	private static ArrayList				MyWriteCallbacks = new ArrayList(2);
	public new static void SetWriteOperandCallback(WriteOperandDelegate callback, int callbackSet)
	{
		WritableOperand.SetWriteOperandCallback(callback, callbackSet, MyWriteCallbacks);
	}

	public const int						MaxIndex = 64;

	public BinaryVprop(ushort outputNumber)
	: base(outputNumber)
	{
		if(outputNumber<1 || outputNumber>MaxIndex)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Binary Output"); theErrorParms.Add(outputNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
	public override void WriteValue(int callbackSet, int newValue)
	{
		base.WriteValue(callbackSet, newValue, MyWriteCallbacks);
	}
}
/// <summary>
/// Writable analog operand accepting 1..16 with its own read and write lists, and the fifth
/// accepted trigger target.
/// </summary>
public class AnalogOffset : WritableOperand
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}
	private static ArrayList				MyWriteCallbacks = new ArrayList(2);
	public new static void SetWriteOperandCallback(WriteOperandDelegate callback, int callbackSet)
	{
		WritableOperand.SetWriteOperandCallback(callback, callbackSet, MyWriteCallbacks);
	}

	public const int						MaxIndex = 16;

	public AnalogOffset(ushort outputNumber)
	: base(outputNumber)
	{
		if(outputNumber<1 || outputNumber>MaxIndex)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Analog Output"); theErrorParms.Add(outputNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
	public override void WriteValue(int callbackSet, int newValue)
	{
		base.WriteValue(callbackSet, newValue, MyWriteCallbacks);
	}
}


/*-----------------------------------------------------------------------------*\
class IntegerConstant 
\*-----------------------------------------------------------------------------*/
public class IntegerConstant : ElementOperand
{	
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}

	public const int						MaxIndex = 256;

	/// <summary>
	/// Read-only operand addressed by number, with the widest range in this file: 1..256.
	/// </summary>
	public IntegerConstant(ushort inputNumber)
	: base(inputNumber)
	{
		if(inputNumber < 1 || inputNumber > MaxIndex)
		{
			StringCollection theErrorParms=new StringCollection();
			theErrorParms.Add("IntegerConstant"); theErrorParms.Add(inputNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class MakroParameter 
\*-----------------------------------------------------------------------------*/
public class MakroParameter : ElementOperand
{	
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadOperandCallback(ReadOperandDelegate callback, int callbackSet)
	{
		Operand.SetReadOperandCallback(callback, callbackSet, MyReadCallbacks);
	}

	public const int						MaxIndex = 3;

	/// <summary>
	/// Read-only operand accepting only 1..3; 0 or 4 throws InvalidXXIndex with the item name
	/// "MakroParameter".
	/// </summary>
	public MakroParameter(ushort inputNumber)
	: base(inputNumber)
	{
		if(inputNumber < 1 || inputNumber > MaxIndex)
		{
			StringCollection theErrorParms=new StringCollection();
			theErrorParms.Add("MakroParameter"); theErrorParms.Add(inputNumber.ToString());
			theErrorParms.Add("1"); theErrorParms.Add(MaxIndex.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex,theErrorParms);
		}
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}
}

/*-----------------------------------------------------------------------------*\
class AdditionOperation  
\*-----------------------------------------------------------------------------*/
public class AdditionOperation : BinaryOperator
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	/// <summary>
	/// Registers through the BinaryOperator helper into AdditionOperation's own list, so each
	/// operator class keeps its own read callbacks.
	/// </summary>
	public new static void SetReadCallback(ProcessOperatorDelegate callback, int callbackSet)
	{
		BinaryOperator.SetReadOperatorCallback(callback, callbackSet, MyReadCallbacks);
	}
	/// <summary>
	/// The operator's value comes from the base overload working on this class's list.
	/// </summary>
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}

	/// <summary>
	/// Addition and subtraction both return 3, so they share one precedence level.
	/// </summary>
	public override int OperatorPrecedence { get { return 3; } }

	public AdditionOperation()
	: base()
	{
	}
}

/*-----------------------------------------------------------------------------*\
class SubtractionOperation  
\*-----------------------------------------------------------------------------*/
public class SubtractionOperation : BinaryOperator
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadCallback(ProcessOperatorDelegate callback, int callbackSet)
	{
		BinaryOperator.SetReadOperatorCallback(callback, callbackSet, MyReadCallbacks);
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}

	public override int OperatorPrecedence { get { return 3; } }

	public SubtractionOperation()
	: base()
	{
	}
}

/*-----------------------------------------------------------------------------*\
class MultiplicationOperation  
\*-----------------------------------------------------------------------------*/
public class MultiplicationOperation : BinaryOperator
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadCallback(ProcessOperatorDelegate callback, int callbackSet)
	{
		BinaryOperator.SetReadOperatorCallback(callback, callbackSet, MyReadCallbacks);
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}

	/// <summary>
	/// Multiplication and division both return 2, a different level from the 3 of addition and
	/// subtraction.
	/// </summary>
	public override int OperatorPrecedence { get { return 2; } }

	public MultiplicationOperation()
	: base()
	{
	}
}

/*-----------------------------------------------------------------------------*\
class DivisionOperation  
\*-----------------------------------------------------------------------------*/
public class DivisionOperation : BinaryOperator
{
	// Declare and initialize static variables.
	private static ArrayList				MyReadCallbacks = new ArrayList(2);
	public new static void SetReadCallback(ProcessOperatorDelegate callback, int callbackSet)
	{
		BinaryOperator.SetReadOperatorCallback(callback, callbackSet, MyReadCallbacks);
	}
	public override int ReadValue(int callbackSet)
	{
		return base.ReadValue(callbackSet, MyReadCallbacks);
	}

	/// <summary>
	/// Returns the same value as multiplication, placing both at one level.
	/// </summary>
	public override int OperatorPrecedence { get { return 2; } }

	public DivisionOperation()
	: base()
	{
	}
}

/*-----------------------------------------------------------------------------*\
class Interbus  
\*-----------------------------------------------------------------------------*/
public class Interbus : TreeNode
{
	// Declare and initialize static variables.
	private static ArrayList				MyCallbacks = new ArrayList(2);
	public new static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
	{
		TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public readonly Int16					Segment, Node;
	public readonly Expression				OnOffSwitch;

	public const Int16						MinSegment = 0;
	public const Int16						MaxSegment = 255;
	public const Int16						MinNode = 0;
	public const Int16						MaxNode = 512;

	/// <summary>
	/// Checks run in order: segment, node, then the on/off switch; the fields are assigned only
	/// after all three pass.
	/// </summary>
	public Interbus(Int16 theSegment, Int16 theNode, Expression theOnOffSwitch,
			string theSourceString, int theLineNumber)
	: base(theSourceString, theLineNumber)
	{
		// Int16 allows negative values, so the MinSegment = 0 test rejects, for example, -1 as
		// well as anything above 255.
		if(theSegment < MinSegment || theSegment > MaxSegment)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Segment");
			theErrorParms.Add(theSegment.ToString());
			theErrorParms.Add(MinSegment.ToString());
			theErrorParms.Add(MaxSegment.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex, theErrorParms);
		}
		// Valid nodes are 0..512 inclusive, so a node numbered 512 is accepted and 513 throws.
		if(theNode < MinNode || theNode > MaxNode)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Node");
			theErrorParms.Add(theNode.ToString());
			theErrorParms.Add(MinNode.ToString());
			theErrorParms.Add(MaxNode.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex, theErrorParms);
		}
		// Like IntegerAssignment's condition, the switch must be exactly BooleanExpression or
		// BooleanOperandExpression.
		if(theOnOffSwitch.GetType() != typeof(BooleanExpression)
			&& theOnOffSwitch.GetType() != typeof(BooleanOperandExpression))
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("On/Off switch");
			throw new VWProgramException(VWProgramError.ExpressionNotBoolean, theErrorParms);
		}
		Segment = theSegment;
		Node = theNode;
		OnOffSwitch = theOnOffSwitch;
	}
	public override void ProcessStatement(int callbackSet)
	{
		base.ProcessStatement(callbackSet, MyCallbacks);
	}
}

//***************************************************
// Version 8 Parser Static Classes 
//***************************************************
public class ParserFunctions {
    
    /// <summary>
    /// VW Version 8
    ///     Handle native UserCMD$(args) call tree node object
    /// </summary>
	public static TreeNode ParseVwUserCall(System.Text.RegularExpressions.Match matches, int lineNumber)
	{
		// Pulls the parameter strings and function number out of the regex match; the parsing
		// further down reads them only from this object.
		UserCallParams userParams = new UserCallParams(matches);
		
		DebugAssert((userParams.Parameter1.Length != 0));
		DebugAssert((userParams.Parameter2.Length != 0));
		DebugAssert((userParams.Parameter3.Length != 0));
		DebugAssert((userParams.Parameter4.Length != 0));
		DebugAssert((userParams.Parameter5.Length != 0));
		DebugAssert((userParams.Parameter6.Length != 0));
		DebugAssert((userParams.Parameter7.Length != 0));

        // The upgrade runs before any parameter is read below, so the parsers always see the
        // upgraded strings when NeedsUpgrade was set.
        if (userParams.NeedsUpgrade)
        {   // parameters have not been upgraded yet, upgrade them now
            userParams.UpdateParams();
        }		

        // C# evaluates arguments left to right, so Parameter1 through Parameter9 are parsed as
        // arithmetic operands in order, and Parameter10 is parsed as a boolean operand expression
        // last. An exception from one parse stops the later ones. The regex must define the named
        // groups "KRLFuncCall" and "Statement"; the function name is trimmed, and the statement
        // text is passed on as captured.
        return new KRLFunctionCall(matches.Groups["KRLFuncCall"].Value.Trim()
			, userParams.FunctionNumber
            , BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseArithmeticOperand(userParams.Parameter1)
            , BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseArithmeticOperand(userParams.Parameter2)
            , BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseArithmeticOperand(userParams.Parameter3)
            , BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseArithmeticOperand(userParams.Parameter4)
            , BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseArithmeticOperand(userParams.Parameter5)
            , BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseArithmeticOperand(userParams.Parameter6)
            , BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseArithmeticOperand(userParams.Parameter7)
            , BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseArithmeticOperand(userParams.Parameter8)
            , BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseArithmeticOperand(userParams.Parameter9)
            , BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseBooleanOperandExpression(userParams.Parameter10)
			, matches.Groups["Statement"].ToString()
			, lineNumber);
	}
	
    static private void DebugAssert(bool assertCondition)
	{
	}
}

/*-----------------------------------------------------------------------------*\
class Label  
\*-----------------------------------------------------------------------------*/
public class Label : TreeNode
{
	// Declare and initialize static variables.
	private static ArrayList				MyCallbacks = new ArrayList(2);
	public new static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
	{
		TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public readonly int						LabelNumber;
	public const int						MinLabelNumber = 1;
	public const int						MaxLabelNumber = 32000;

	/// <summary>
	/// Valid labels are 1..32000; for example, 0 or 32001 throws InvalidXXIndex with the item name
	/// "Label". The base constructor has already stored the source text and line number before this
	/// check runs.
	/// </summary>
	public Label(int theLabelNumber, string theSourceString, int theLineNumber)
	: base(theSourceString, theLineNumber)
	{
		if(theLabelNumber < MinLabelNumber
				|| theLabelNumber > MaxLabelNumber)
		{
			StringCollection theErrorParms = new StringCollection();
			theErrorParms.Add("Label");
			theErrorParms.Add(theLabelNumber.ToString());
			theErrorParms.Add(MinLabelNumber.ToString());
			theErrorParms.Add(MaxLabelNumber.ToString());
			throw new VWProgramException(VWProgramError.InvalidXXIndex, theErrorParms);
		}
		LabelNumber = theLabelNumber;
	}
	/// <summary>
	/// Label processing uses Label's own callback list, as every other statement type here uses its
	/// own.
	/// </summary>
	public override void ProcessStatement(int callbackSet)
	{
		base.ProcessStatement(callbackSet, MyCallbacks);
	}
}
}
