using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines the inequality relation.
	/// </summary>
	public class NotEqualRelation : BinaryOperator
		{
		/// <value>Gets the operator's precedence.</value>
		public override int OperatorPrecedence
			{
			// Returns 1, the same as NOT and unlike EQ's 6, so the parser ranks inequality
			// differently from equality.
			get { return 1; }
			}

		/// <summary>
		/// Creates a new <c>NotEqualRelation</c> operator.
		/// </summary>
		public NotEqualRelation()
			{
			}


		/// <summary>
		/// Concrete <c>TreeNode</c> classes that use callback methods in a <c>VMCore</c>
		/// processing scheme must override this method as follows:
		/// <code>
		/// private static ArrayList MyReadCallbacks = new ArrayList(2);
		/// public static void SetReadCallback (ProcessOperatorDelegate callback, int callbackSet)
		///		{
		///		BinaryOperator.SetReadOperatorCallback (callback, callbackSet, MyReadCallbacks);
		///		}
		/// </code>
		/// This method sets a callback for use with the <c>ReadValue</c> function.
		/// </summary>
		/// <param name="callback">The callback to be executed.</param>
		/// <param name="callbackSet">The Virtual Methodologies Callback Set Number.</param>
		public static void SetReadCallback (ProcessOperatorDelegate callback, int callbackSet)
			{
			// Registers into the inequality list only.
			BinaryOperator.SetReadOperatorCallback (callback, callbackSet, MyReadCallbacks);
			}


		/// <summary>
		/// This method evaluates the value of the expression.
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// The callback for the set computes the result.
			return ReadValue (callbackSet, MyReadCallbacks);
			}



		/// <summary>
		/// Shared by every NotEqualRelation instance.
		/// </summary>
		private static ArrayList MyReadCallbacks = new ArrayList(2);
		}
		
	}
