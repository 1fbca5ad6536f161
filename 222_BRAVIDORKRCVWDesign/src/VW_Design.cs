/*
 * Defines parse-tree nodes for a program: a TreeNode base with child lists, concrete statement
 * nodes, and operator tokens for expressions. Processing is callback-driven. Each node and
 * operator class keeps its own static list of delegates indexed by a callback-set number, so a
 * registration applies to every instance of that exact class. ParseTree.ProcessTree walks the
 * top-level statements depth-first and, for each node, runs a global pre hook, the node's class
 * callback, its children, then a global post hook. Several constructors check an index range and
 * throw VWProgramException with four strings: kind, value, minimum and maximum.
 */
namespace BRAVIDOR.KRC.VW.Design {
    using System;
    using System.Collections;
    using System.Collections.Specialized;

	#region TreeNodes

	#region EpressionTokens

	#region Operators

	/// <summary>
	/// Operators carry a right operand and report a precedence taken from the constants below.
	/// Operators of equal rank share a value: multiply and divide are 2, add and subtract 3, and
	/// all comparisons 6. Parentheses get the largest number, 7.
	/// </summary>
	public abstract class Operator : ExpressionToken {
	public ExpressionToken RightOperand;
	protected const int NotOperatorPrecedence = 1;
	protected const int MultiplyOperatorPrecedence = 2;
	protected const int DivideOperatorPrecedence = 2;
	protected const int AddOperatorPrecedence = 3;
	protected const int SubtractOperatorPrecedence = 3;
	protected const int AndOperatorPrecedence = 4;
	protected const int OrOperatorPrecedence = 5;
	protected const int EqualOperatorPrecedence = 6;
	protected const int LessThanOperatorPrecedence = 6;
	protected const int GreaterThanOperatorPrecedence = 6;
	protected const int LessThanOrEqualOperatorPrecedence = 6;
	protected const int GreaterThanOrEqualOperatorPrecedence = 6;
	protected const int ParensOperatorPrecedence = 7;

		public abstract int OperatorPrecedence{get;}
		/// <summary>
		/// Redeclared abstract so that every concrete operator must supply its own evaluation for a
		/// callback set.
		/// </summary>
		public abstract override int ReadValue(int callbackSetID);
	}

	public abstract class BinaryOperator : Operator {

	public ExpressionToken LeftOperand;

	public abstract override int ReadValue(int callbackSetID);

	/// <summary>
	/// Evaluation helper for subclasses. It looks up the delegate stored for callbackSet in the
	/// subclass's list and invokes it with this operator. A set past the end of the list, or an
	/// empty slot, yields 0 rather than an error.
	/// </summary>
	protected int ReadValue(int callbackSet, ArrayList readCallbacks) {
	  if (callbackSet < readCallbacks.Count) {
	    if (readCallbacks[callbackSet] != null) {
	      return ((ProcessOperatorDelegate)readCallbacks[callbackSet]).Invoke(this);
	    } else {
	      return 0;
	    }
	  } else {
	    return 0;
	  }

	}

	/// <summary>
	/// Pads the list with nulls so that index callbackSet exists: with 0 entries and set 2, three
	/// nulls are added and slot 2 is then replaced. Registering again for the same set overwrites
	/// the earlier delegate.
	/// </summary>
	protected static void SetReadOperatorCallback(ProcessOperatorDelegate callback, 
	    int callbackSet, ArrayList readCallbacks) {
	  if (callbackSet >= readCallbacks.Count) {
	    for (int i = readCallbacks.Count; i <= callbackSet; i++) {
	      readCallbacks.Add(null);
	    }
	  }
	  readCallbacks[callbackSet] = callback;
	}

	}

				// Start of special operators
				// Parenthesized Expressions


	public class ParenthesizedExpression : Operator {
	public override int OperatorPrecedence {
		get {
			return ParensOperatorPrecedence;
		}
	}

	/// <summary>
	/// Shared by every parenthesized expression. The 2 is only the starting capacity; the list
	/// grows as callbacks are registered.
	/// </summary>
	static ArrayList MyReadCallbacks = 
	    new ArrayList(2);

	/// <summary>
	/// Same padding rule as BinaryOperator, but the list stores ProcessUnaryOperatorDelegate
	/// values, which ReadValue casts back to that type.
	/// </summary>
	public static void SetReadCallback(ProcessUnaryOperatorDelegate callback, int callbackSet) {
		if (callbackSet >= MyReadCallbacks.Count) {
			for (int i = MyReadCallbacks.Count; i <= callbackSet; i++) {
				MyReadCallbacks.Add(null);
			}
		}
		MyReadCallbacks[callbackSet] = callback;
	}

	/// <summary>
	/// Returns 0 when no delegate is registered for the set.
	/// </summary>
	public override int ReadValue(int callbackSet) {
		if (callbackSet < MyReadCallbacks.Count) {
			if (MyReadCallbacks[callbackSet] != null) {
				return ((ProcessUnaryOperatorDelegate)MyReadCallbacks[callbackSet]).Invoke(this);
			} else {
				return 0;
			}
		} else {
			return 0;
		}

	}

	}

	#endregion

	#endregion

	/// <summary>
	/// Holds the top-level statement nodes of one parsed file, plus values fixed at construction;
	/// nested statements hang off each node's Children.
	/// </summary>
	public class ParseTree {

		public readonly string FileName;
		public readonly int VW_NEXT_FREE;
		public readonly int VW_NFREE_SPS;
		public readonly int VW_MAX_SPS;

	/// <summary>
	/// The second constructor stores the caller's list by reference, so later changes the caller
	/// makes to it stay visible here.
	/// </summary>
	public readonly ArrayList PreDEFDATLines;

	/// <summary>
	/// Top-level nodes in the order AddNode appended them; ProcessTree walks them in that order.
	/// </summary>
	private ArrayList Statements = new ArrayList();

	/// <summary>
	/// Static, so the pre and post hooks apply to every ParseTree in the process, with one delegate
	/// per callback set.
	/// </summary>
	private static ArrayList PreProcessStatementCallbacks = new ArrayList(1);
	private static ArrayList PostProcessStatementCallbacks = new ArrayList(1);

	/// <summary>
	/// Starts with an empty line list and all three counters at zero.
	/// </summary>
	public ParseTree(string fileName) {
		FileName = fileName;
		PreDEFDATLines = new ArrayList(1);	
		VW_NEXT_FREE = 0;
		VW_NFREE_SPS = 0;
		VW_MAX_SPS = 0;
	}

	public ParseTree(string theFileName, ArrayList thePreDEFDATLines,
			 int theNextFreeValue, int theNFreeSPSValue, int theMaxSPSValue) {
		FileName = theFileName;
		PreDEFDATLines = thePreDEFDATLines;
		VW_NEXT_FREE = theNextFreeValue;
		VW_NFREE_SPS = theNFreeSPSValue;
		VW_MAX_SPS = theMaxSPSValue;
	}
		
	/// <summary>
	/// Pads the list with nulls up to callbackSet and stores the delegate there, replacing any
	/// earlier one for that set.
	/// </summary>
	public static void SetPreProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet) {
	if (callbackSet >= PreProcessStatementCallbacks.Count) {
	for (int i = PreProcessStatementCallbacks.Count; i <= callbackSet; i++) {
	  PreProcessStatementCallbacks.Add(null);
	}
	}
	PreProcessStatementCallbacks[callbackSet] = callback;
	}

	public static void SetPostProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet) {
	if (callbackSet >= PostProcessStatementCallbacks.Count) {
	for (int i = PostProcessStatementCallbacks.Count; i <= callbackSet; i++) {
	  PostProcessStatementCallbacks.Add(null);
	}
	}
	PostProcessStatementCallbacks[callbackSet] = callback;
	}

	

	/// <summary>
	/// Nodes whose class has no delegate for the set are still walked, so the hooks and their
	/// descendants still run.
	/// </summary>
	public void ProcessTree(int callbackSet) {
	ProcessStatementSet(Statements, callbackSet);
	}

	/// <summary>
	/// Depth-first order: for each node, the pre hook, then the node's own class callback, then all
	/// its children recursively, then the post hook. foreach over an ArrayList throws
	/// InvalidOperationException if the list changes during the loop, so callbacks must not add or
	/// remove nodes in the list being walked.
	/// </summary>
	private void ProcessStatementSet(ArrayList statementSet, int callbackSet) {
	foreach (TreeNode node in statementSet) {
	  if ((callbackSet < PreProcessStatementCallbacks.Count) &&
		  (PreProcessStatementCallbacks[callbackSet] != null)) {
			((ProcessStatementDelegate)PreProcessStatementCallbacks[callbackSet]).Invoke(node);
	  }
	  node.ProcessStatement(callbackSet);
	  ProcessStatementSet(node.Children, callbackSet);
	  if ((callbackSet < PostProcessStatementCallbacks.Count) &&
		  (PostProcessStatementCallbacks[callbackSet] != null)) {
			((ProcessStatementDelegate)PostProcessStatementCallbacks[callbackSet]).Invoke(node);
	  }
	}
	}

	public void AddNode(TreeNode node) {
		Statements.Add(node);
	}

	/// <summary>
	/// Replaces the last top-level node with a Lookahead that has the same source text and line
	/// number. An empty tree is left untouched.
	/// </summary>
	public void ConvertLastNodeToLookahead() {
	if (Statements.Count > 0) {
	  TreeNode oldNode = (TreeNode) Statements[Statements.Count-1];
	  Lookahead newNode = new Lookahead(oldNode.SourceString, oldNode.LineNumber);
	  // Clone is shallow: the new list holds the same child node objects, but adding or removing
	  // children later in one list does not affect the other. Any other data of the replaced node
	  // is dropped.
	  newNode.Children = (ArrayList)oldNode.Children.Clone();
	  Statements.RemoveAt(Statements.Count-1);
	  Statements.Add(newNode);
	}
	}

	}

	#region Special Statements
	#region Macro Calls



	#region Special Statements
  /// <summary>
  /// Macro call with a number from 0 to 999; the condition expression is stored as given.
  /// </summary>
  public class MacroCall : TreeNode {

      public readonly short Number;
	public readonly Expression ExecuteCondition;

	public const int MinIndex = 0;
	public const int MaxIndex = 999;

	public MacroCall(short theMacroIndex, Expression theExecuteCondition,
	    string theSourceString, int theLineNumber): base(theSourceString, theLineNumber) {
	    // An out-of-range number aborts construction. For example, 1000 produces the values
	    // "Macro", "1000", "0", "999".
	    if ((theMacroIndex < 0) || (theMacroIndex > MaxIndex)) {
          StringCollection values = new StringCollection();
          values.Add("Macro");
          values.Add(theMacroIndex.ToString());
          values.Add(MinIndex.ToString());
          values.Add(MaxIndex.ToString());
          throw new VWProgramException(VWProgramError.InvalidXXIndex, values);
        }
        Number = theMacroIndex;
        ExecuteCondition = theExecuteCondition;
	}

	/// <summary>
	/// A callback registered here fires only for MacroCall nodes, because every other node class
	/// keeps a separate static list.
	/// </summary>
	static ArrayList MyCallbacks = 
	    new ArrayList(2);

	public static void SetProcessStatementCallback(ProcessStatementDelegate callback,
	int callbackSet) {
	    SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public override void ProcessStatement(int callbackSet) {
	    ProcessStatement(callbackSet, MyCallbacks);
	}

	}

	#endregion

	#region Special Statements
	  /// <summary>
	  /// Same number range as MacroCall, plus three parameter expressions. Its callbacks are kept
	  /// apart from MacroCall's.
	  /// </summary>
	  public class Macro3ParCall : TreeNode {

      public readonly short Number;
	public readonly Expression Par1;
	public readonly Expression Par2;
	public readonly Expression Par3;
	public readonly Expression ExecuteCondition;

	public const int MinIndex = 0;
	public const int MaxIndex = 999;

	public Macro3ParCall(short theMacroIndex, Expression theExecuteCondition,
		Expression thePar1, Expression thePar2, Expression thePar3, 
	    string theSourceString, int theLineNumber): base(theSourceString, theLineNumber) {
	    if ((theMacroIndex < 0) || (theMacroIndex > MaxIndex)) {
          StringCollection values = new StringCollection();
          values.Add("Macro");
          values.Add(theMacroIndex.ToString());
          values.Add(MinIndex.ToString());
          values.Add(MaxIndex.ToString());
          throw new VWProgramException(VWProgramError.InvalidXXIndex, values);
        }
        Number = theMacroIndex;
		Par1 = thePar1;
		Par2 = thePar2;
		Par3 = thePar3;
        ExecuteCondition = theExecuteCondition;
	}

	static ArrayList MyCallbacks = 
	    new ArrayList(2);

	public static void SetProcessStatementCallback(ProcessStatementDelegate callback,
	int callbackSet) {
	    SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public override void ProcessStatement(int callbackSet) {
	    ProcessStatement(callbackSet, MyCallbacks);
	}

	}

	#endregion

	#endregion

	public class SubprogramCall : TreeNode {

      public readonly short Number;
	public readonly Expression ExecuteCondition;

	public const int MinIndex = 1;
	public const int MaxIndex = 999;

	public SubprogramCall(short theSubprogramIndex, Expression theExecuteCondition,
	    string theSourceString, int theLineNumber): base(theSourceString, theLineNumber) {
	    // Unlike macro numbers, subprogram numbers start at 1, so 0 is rejected.
	    if ((theSubprogramIndex < MinIndex) || (theSubprogramIndex > MaxIndex)) {
          StringCollection values = new StringCollection();
          values.Add("Subprogram");
          values.Add(theSubprogramIndex.ToString());
          values.Add(MinIndex.ToString());
          values.Add(MaxIndex.ToString());
          throw new VWProgramException(VWProgramError.InvalidXXIndex, values);
        }
        Number = theSubprogramIndex;
        ExecuteCondition = theExecuteCondition;
	}

	static ArrayList MyCallbacks = 
	    new ArrayList(2);

	public static void SetProcessStatementCallback(ProcessStatementDelegate callback,
	int callbackSet) {
	    SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public override void ProcessStatement(int callbackSet) {
	    ProcessStatement(callbackSet, MyCallbacks);
	}

	}

	

	/// <summary>
	/// Holds the stop value and stop condition shared by both loop kinds. Each concrete subclass
	/// owns its own callback list.
	/// </summary>
	public abstract class Loop : TreeNode {

      public readonly Operand StopValue;
	public readonly Expression StopCondition;

	public Loop(Operand theStopValue, Expression theStopCondition, string theSourceString, 
	    int theLineNumber): base(theSourceString, theLineNumber) {
        StopValue = theStopValue;
        StopCondition = theStopCondition;
	}

	public override abstract void ProcessStatement(int callbackSet);
	}

	#region Loops


	public class SubprogramLoop : Loop {

      public readonly short Number;

	public SubprogramLoop(short theSubprogramIndex, Operand theStopValue, 
	  Expression theStopCondition, string theSourceString, 
	  int theLineNumber):
	  base(theStopValue, theStopCondition, theSourceString, theLineNumber) {
	    // Same 1 to 999 range as SubprogramCall, written out here as literals.
	    if ((theSubprogramIndex < 1) || (theSubprogramIndex > 999)) {
          StringCollection values = new StringCollection();
          values.Add("Subprogram");
          values.Add(theSubprogramIndex.ToString());
          values.Add("1");
          values.Add("999");
          throw new VWProgramException(VWProgramError.InvalidXXIndex, values);
        }
        Number = theSubprogramIndex;
	}

	static ArrayList MyCallbacks = 
	    new ArrayList(2);

	public static void SetProcessStatementCallback(ProcessStatementDelegate callback,
	int callbackSet) {
	    SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public override void ProcessStatement(int callbackSet) {
	    ProcessStatement(callbackSet, MyCallbacks);
	}

	}

	public class MacroLoop : Loop {

      public readonly short Number;

	public MacroLoop(short theMacroIndex, Operand theStopValue, 
	  Expression theStopCondition, string theSourceString, 
	  int theLineNumber): base(theStopValue, theStopCondition, theSourceString, theLineNumber) {
	    // Range 0 to 999, as for MacroCall.
	    if ((theMacroIndex < 0) || (theMacroIndex > 999)) {
          StringCollection values = new StringCollection();
          values.Add("Macro");
          values.Add(theMacroIndex.ToString());
          values.Add("0");
          values.Add("999");
          throw new VWProgramException(VWProgramError.InvalidXXIndex, values);
        }
        Number = theMacroIndex;
	}

	static ArrayList MyCallbacks = 
	    new ArrayList(2);

	public static void SetProcessStatementCallback(ProcessStatementDelegate callback,
	int callbackSet) {
	    SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public override void ProcessStatement(int callbackSet) {
	    ProcessStatement(callbackSet, MyCallbacks);
	}

	}


	#endregion

  /// <summary>
  /// The gun number must parse to a value from 1 to 6. The long constructor chains to the short one
  /// for that check and then fills the remaining properties.
  /// </summary>
  public class WeldProgramCall : TreeNode {

	public const int MinGunNumber = 1;
	public const int MaxGunNumber = 6;

	public readonly int GunNumber;
	public readonly BinaryOutput Output;

	public Expression Condition
	{
		get; private set;
		
	}

	public SgCommandType CommandType
	{
		get; private set;
		
	}

	public Operand FahrType
	{
		get; private set;
		
	}

	public Operand Punktnummer
	{
		get; private set;
		
	}

	public string Zangennummer
	{
		get; private set;
		
	}

	public string TeachIn
	{
		get; private set;
		
	}

	public Operand Blechdicke
	{
		get; private set;
		
	}

	public Operand Offset
	{
		get; private set;
		
	}

	public Operand BlechdickenToleranz
	{
		get; private set;
		
	}

	public string Equalizing
	{
		get; private set;
		
	}

	public Expression Luftausgleich
	{
		get; private set;
		
	}

	public Operand Prozesszeit
	{
		get; private set;
		
	}

	public Operand Kraftschwellwert
	{
		get; private set;
		
	}

	public Operand Kraftreduzierung
	{
		get; private set;
		
	}

	public Operand Trigger
	{
		get; private set;
		
	}

	public string InitType
	{
		get; private set;
		
	}

	public Expression Doppelhub
	{
		get; private set;
		
	}

	public Operand Punktnummer2
	{
		get; private set;
		
	}

	public Operand Programmnummer
	{
		get; private set;
		
	}

	public Operand Zangenausgleich
	{
		get; private set;
		
	}

	public Expression Strom
	{
		get; private set;
		
	}

	public Operand Kraft
	{
		get; private set;
		
	}

	/// <summary>
	/// Each alias takes the value of the member it is set to, and implicit numbering continues from
	/// the last value assigned: Unknown is 0, Service 10, Init 11, Enable 12, Disable 13,
	/// ForceClosing 14, SpotAuto 15, SG_Auto_parallel 16. Because aliases share values, ToString of
	/// such a value may return either name.
	/// </summary>
	public enum SgCommandType {
		Unknown, Schweissen, Messen, Andocken, Abdocken, Fraesen, Setzhub, Wartung,
		Asynchron, Synchron, Service,
		// The servo gun generator's names for these commands (another version of the VW model):
		Spot = Schweissen, SPOT = Schweissen, Couple = Andocken, Decouple = Abdocken,
		Dress = Fraesen, TIP_DRESS = Fraesen, SETZHUB = Setzhub, Maintenance = Wartung,
		MAINTENANCE = Wartung, ASYNCHRON = Asynchron, SYNCHRON = Synchron, SERVICE = Service,
		// Servo gun commands this parser does not produce yet:
		Init, INIT = Init, Enable, ENABLE = Enable, Disable, DISABLE = Disable, ForceClosing,
		SpotAuto, SG_Auto_parallel
	}
	public WeldProgramCall(string theGunNumber, string theSourceString, int theLineNumber): base(
	    theSourceString, theLineNumber) {
		// int.Parse accepts surrounding blanks but throws on null or non-numeric text, before the
		// range check runs. For example, "7" parses and then fails the 1..6 check.
		int gunNumber = int.Parse(theGunNumber);
	    if ((gunNumber < MinGunNumber) || (gunNumber > MaxGunNumber)) {
          StringCollection values = new StringCollection();
          values.Add("Zangennummer");
          values.Add(gunNumber.ToString());
          values.Add(MinGunNumber.ToString());
          values.Add(MaxGunNumber.ToString());
          throw new VWProgramException(VWProgramError.InvalidXXIndex, values);
        }
        GunNumber = gunNumber;
	}

		/// <summary>
		/// The chained constructor validates zangennummer as the gun number before these
		/// assignments run, so null or non-numeric text throws there. The stored Zangennummer is
		/// the trimmed text.
		/// </summary>
		public WeldProgramCall(string theSourceString, int theLineNumber, SgCommandType commandType,
			Expression condition, Operand fahrType, Operand punktnummer, string zangennummer, string teachIn, 
			Operand offset, Operand blechdicke, Operand blechdickenToleranz, string equalizing, 
			Expression luftausgleich, Operand prozesszeit, 
			Operand kraftschwellwert, Operand kraftreduzierung, Operand trigger, 
			string initType, Expression doppelhub, Operand punktnummer2, Operand programmnummer, Operand zangenausgleich, 
			Expression strom, Operand kraft)
			: this(zangennummer, theSourceString, theLineNumber)
		{
			CommandType = commandType;
			Condition = condition;
			FahrType = fahrType;
			Punktnummer = punktnummer;
			Zangennummer = zangennummer.Trim();
			Offset = offset;
			TeachIn = teachIn;
			Blechdicke = blechdicke;
			BlechdickenToleranz = blechdickenToleranz;
			Equalizing = equalizing;
			Luftausgleich = luftausgleich;
			Prozesszeit = prozesszeit;
			Kraftschwellwert = kraftschwellwert;
			Kraftreduzierung = kraftreduzierung;
			Trigger = trigger;
			InitType = initType;
			Doppelhub = doppelhub;
			Punktnummer2 = punktnummer2;
			Programmnummer = programmnummer;
			Zangenausgleich = zangenausgleich;
			Strom = strom;
			Kraft = kraft;
			
		}

		/// <summary>
		/// Returns the digit run captured by the first match, for example 2 for "2:", and 0 when
		/// the pattern finds nothing.
		/// </summary>
		private static int GetGunNo(string gunNumber)
		{
			System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(
				@"(?<GunNo>\d+)s*:(\w*\s*)*");
			System.Text.RegularExpressions.Match m = r.Match(gunNumber);
			int gunNo = 0;
			if (m.Groups["GunNo"].Success)
			{
				gunNo = int.Parse(m.Groups["GunNo"].Value);
			}
			return gunNo;
		}
		private void Init()
	    { }

		static ArrayList MyCallbacks = 
	    new ArrayList(2);

		public static void SetProcessStatementCallback(ProcessStatementDelegate callback,
			int callbackSet) {
			SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
		}

		public override void ProcessStatement(int callbackSet) {
			ProcessStatement(callbackSet, MyCallbacks);
		}

	}



	/// <summary>
	/// Stores ten parameters without checking them. P10 is an Expression, while P1 to P9 are
	/// Operands.
	/// </summary>
	public class KRLFunctionCall : TreeNode {

      public readonly Operand P1;
	public readonly Operand P2;
	public readonly Operand P3;
	public readonly Operand P4;
	public readonly Operand P5;
	public readonly Operand P6;
	public readonly Operand P7;
	public readonly Operand P8;
	public readonly Operand P9;
	public readonly Expression P10;
	public readonly string CallNumber;
	public readonly string Names;

	public KRLFunctionCall(string theNames, string funcCall, Operand theP1, Operand theP2, Operand theP3, Operand theP4, 
		Operand theP5, Operand theP6, Operand theP7, Operand theP8 ,Operand theP9, 
		Expression theP10, string theSourceString, int theLineNumber): 
	  base(theSourceString, theLineNumber) {
		Names = theNames;
		// CallNumber receives the funcCall argument, and Names receives theNames.
		CallNumber = funcCall;
		P1= theP1;
		P2=theP2;
		P3=theP3;
		P4=theP4;
		P5=theP5;
		P6=theP6;
		P7=theP7;
		P8=theP8;
		P9=theP9;
		P10=theP10;
	}

	static ArrayList MyCallbacks = 
	    new ArrayList(2);

	public static void SetProcessStatementCallback(ProcessStatementDelegate callback,
	int callbackSet) {
	    SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public override void ProcessStatement(int callbackSet) {
	    ProcessStatement(callbackSet, MyCallbacks);
	}

	}


	public class Pulse : TreeNode {
    /// <summary>
    /// Inclusive bounds checked by the constructor.
    /// </summary>
    public const Int16 MinPulseDuration = 0;
    public const Int16 MaxPulseDuration = 300;

      public readonly DigitalOutput PulseTarget;
	public readonly Expression PulseValue;
	public readonly Int16 PulseDuration;

	public Pulse(DigitalOutput theTarget, Expression theValue, 
	  Int16 theDuration, string theSourceString, int theLineNumber): 
	  base(theSourceString, theLineNumber) {
	        PulseTarget = theTarget;
	        PulseValue = theValue;
            PulseDuration = theDuration;
	        // The check runs after the fields are set, but an out-of-range value throws, so the
	        // caller never gets the instance.
	        if ((theDuration < MinPulseDuration) || (theDuration > MaxPulseDuration)) {
                StringCollection values = new StringCollection();
                values.Add("Pulse Duration");
                values.Add(theDuration.ToString());
                values.Add(MinPulseDuration.ToString());
                values.Add(MaxPulseDuration.ToString());
                throw new VWProgramException(VWProgramError.InvalidXXIndex, values);
            }
	}

	static ArrayList MyCallbacks = 
	    new ArrayList(2);

	public static void SetProcessStatementCallback(ProcessStatementDelegate callback,
	int callbackSet) {
	    SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public override void ProcessStatement(int callbackSet) {
	    ProcessStatement(callbackSet, MyCallbacks);
	}

	}



	/// <summary>
	/// Common base for the timer statements: the timer and its condition. Each concrete subclass
	/// owns its callback list.
	/// </summary>
	public abstract class TimerStatement : TreeNode {

      public readonly Timer MyTimer;
	public readonly Expression Condition;

	public TimerStatement(Timer theTimer, Expression theCondition,
	  string theSourceString, int theLineNumber): 
	  base(theSourceString, theLineNumber) {
	    MyTimer = theTimer;
        Condition = theCondition;
	}

	public override abstract void ProcessStatement(int callbackSet);
	}

	#region Timer Statements


	public class StartTimer : TimerStatement {

      /// <summary>
      /// The expression the timer starts from; only StartTimer carries one.
      /// </summary>
      public readonly Expression StartValue;

	public StartTimer(Timer theTimer, Expression theCondition, Expression theStartValue,
	  string theSourceString, int theLineNumber): base(theTimer, theCondition, 
	  theSourceString, theLineNumber) {
	    StartValue = theStartValue;
	}

	static ArrayList MyCallbacks = 
	    new ArrayList(2);

	public static void SetProcessStatementCallback(ProcessStatementDelegate callback,
	int callbackSet) {
	    SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public override void ProcessStatement(int callbackSet) {
	    ProcessStatement(callbackSet, MyCallbacks);
	}

	}


	public class StopTimer : TimerStatement {

      public StopTimer(Timer theTimer, Expression theCondition,
	  string theSourceString, int theLineNumber): base(theTimer, theCondition, 
	  theSourceString, theLineNumber) {}

	/// <summary>
	/// Kept separate from StartTimer's list, so a callback for one timer statement never fires for
	/// the other.
	/// </summary>
	static ArrayList MyCallbacks = 
	    new ArrayList(2);

	public static void SetProcessStatementCallback(ProcessStatementDelegate callback,
	int callbackSet) {
	    SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
	}

	public override void ProcessStatement(int callbackSet) {
	    ProcessStatement(callbackSet, MyCallbacks);
	}

	}

	#endregion

	#endregion

	/// <summary>
	/// Base of every statement node. Source text and line number are fixed at construction, and the
	/// child list is walked by ParseTree right after the node's own callback.
	/// </summary>
	public abstract class TreeNode {
	public readonly int LineNumber;
	public readonly string SourceString;

	/// <summary>
	/// The setter swaps the whole list reference; ConvertLastNodeToLookahead relies on this to give
	/// the new node the copied children.
	/// </summary>
	public ArrayList Children {
	get { return MyChildren; }
	set { MyChildren = value; }
	}

	/// <summary>
	/// Each node gets its own empty list, so Children is null only if a caller assigns null.
	/// </summary>
	protected ArrayList MyChildren = new ArrayList();

	public TreeNode(string theSourceString, int theLineNumber) {
		SourceString = theSourceString;
		LineNumber = theLineNumber;
	}

	/// <summary>
	/// Backs each subclass's static registration: pads the given list with nulls up to callbackSet,
	/// then overwrites that slot.
	/// </summary>
	protected static void SetProcessStatementCallback(ProcessStatementDelegate callback,
	int callbackSet, ArrayList processCallbacks) {
	if (callbackSet >= processCallbacks.Count) {
	for (int i = processCallbacks.Count; i <= callbackSet; i++) {
	  processCallbacks.Add(null);
	}
	}
	processCallbacks[callbackSet] = callback;
	}

	/// <summary>
	/// Invokes the delegate for the set with this node, and does nothing when none is registered.
	/// </summary>
	protected void ProcessStatement(int callbackSet, ArrayList processCallbacks) {
	if ((callbackSet < processCallbacks.Count) &&
		(processCallbacks[callbackSet] != null)) {
	  ((ProcessStatementDelegate)processCallbacks[callbackSet]).Invoke(this);
	}
	}

	public abstract void ProcessStatement(int callbackSet);

	/// <summary>
	/// Children are processed in the order they are added.
	/// </summary>
	public void AddChild(TreeNode node) {
		MyChildren.Add(node);
	}

	}
    #endregion
}
