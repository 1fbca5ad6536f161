using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a basic logical assignment to a writable operand.
	/// </summary>
	public class BooleanAssignment : TreeNode
		{
		/************************************************
		 * Constructor
		 ************************************************/
		/// <summary>
		/// Initializes a new instance of <c>BooleanAssignment</c> class.
		/// </summary>
		/// <param name="theTarget">The target of the assignment.</param>
		/// <param name="theNewValue">The new value to be assigned.</param>
		/// <param name="theSourceString">The source string of the statement.</param>
		/// <param name="theLineNumber">The line number of the source string.</param>
		public BooleanAssignment (WritableOperand theTarget, Expression theNewValue, string theSourceString, int theLineNumber) : base (theSourceString, theLineNumber)
			{
			// Neither argument is checked, so null values or any writable operand type are
			// accepted and stored as given.
			Target = theTarget;
			NewValue = theNewValue;
			}
		#region Accessors

		/// <summary>
		/// Gets the target of the assignment.
		/// </summary>
		public readonly WritableOperand Target;

		/// <summary>
		/// Gets the new value that will be assigned to the target.
		/// </summary>
		public readonly Expression NewValue;

		#endregion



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
			// The callback list belongs to BooleanAssignment alone.
			TreeNode.SetProcessStatementCallback (callback, callbackSet, MyCallbacks);
			}

		/// <summary>
		/// Processes the statement through the callback of the given set.
		/// </summary>
		public override void ProcessStatement (int callbackSet)
			{
			// Evaluation is left entirely to the registered callback for this set.
			ProcessStatement (callbackSet, MyCallbacks);
			}

		// Arraylist to Hold Processing Callbacks.
		private static ArrayList MyCallbacks = new ArrayList (2);
		}
		
	}
