using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines the less-than-or-equal relation.
	/// </summary>
	public class LessThanOrEqualRelation : BinaryOperator
		{
		/// <value>Gets the operator's precedence.</value>
		public override int OperatorPrecedence
			{
			// Precedence 6, matching the other relations.
			get { return 6; }
			}

		/// <summary>
		/// Creates a new <c>LessThanOrEqualRelation</c> operator.
		/// </summary>
		public LessThanOrEqualRelation()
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
			// Registers into the less-or-equal list only.
			BinaryOperator.SetReadOperatorCallback (callback, callbackSet, MyReadCallbacks);
			}


		/// <summary>
		/// This method evaluates the value of the expression.
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// Evaluation is delegated to the callback for the set.
			return ReadValue (callbackSet, MyReadCallbacks);
			}



		/// <summary>
		/// Shared by every LessThanOrEqualRelation instance.
		/// </summary>
		private static ArrayList MyReadCallbacks = new ArrayList(2);
		}
		
	}
