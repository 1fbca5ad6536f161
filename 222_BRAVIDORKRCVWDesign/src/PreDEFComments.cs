using System;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	#region PreDEFComments
	/// <summary>
	/// Built with an empty source string and line 0, so it carries no source position.
	/// </summary>
	public class PreDEFComments : TreeNode
		{
		/// <summary>
		/// Initializes a new instance of <c>PreDEFComments</c> class.
		/// </summary>
		public PreDEFComments(ArrayList thePreDEFLines) : base (String.Empty, 0)
			{
			// The list reference is stored as given, not copied, so later changes by the caller
			// are visible here.
			PreDEFLines = thePreDEFLines;
			}
		/// <summary>
		/// The readonly modifier fixes only the reference; the list's contents can still change.
		/// </summary>
		public readonly ArrayList PreDEFLines;

		/// <summary>
		/// Sets the Process Statement Callback for a Virtual Methodologies Callback Set.
		/// </summary>
		/// <param name="callback">The callback to Process Statements.</param>
		/// <param name="callbackSet">The Virtual Methodologies Processing Set for the callback.</param>
		public static void SetProcessStatementCallback (ProcessStatementDelegate callback, int callbackSet)
			{
			// Registration affects only PreDEFComments nodes.
			TreeNode.SetProcessStatementCallback (callback, callbackSet, myCallbacks);
			}

		/// <summary>
		/// Processes the statement through the callback of the given set.
		/// </summary>
		public override void ProcessStatement (int callbackSet)
			{
			// Dispatches to the callback registered for this set.
			ProcessStatement (callbackSet, myCallbacks);
			}

		// Arraylist to Hold Processing Callbacks.
		private static ArrayList myCallbacks = new ArrayList (2);
		}
	#endregion
	}
