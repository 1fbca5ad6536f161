using System;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a comment statement.  Processing it calls the registered callback
	/// with the comment text.
	/// </summary>
	public class Comment : TreeNode
		{
		/// <summary>
		/// Initializes a new instance of <c>Comment</c> class.
		/// </summary>
		/// <param name="theCommentText">The text of the comment</param>
		/// <param name="theSourceString">The Source string for the statement</param>
		/// <param name="theLineNumber">The Line number in the source program</param>
		/// <param name="wasParent">True is the comment came from a parent (as defined in M7_COMMAND_API)</param>
		/// <param name="splineLevel">If non zero, this comment is a spline comment.</param>
		public Comment (String theCommentText, string theSourceString, int theLineNumber, bool wasParent,
			int splineLevel = 0) : base (theSourceString, theLineNumber)
			{
			// None of the values are checked, so a null comment text is stored as given.
			WasParent = wasParent;
			SplineLevel = splineLevel;
			CommentText = theCommentText;
			}

		/// <summary>
		/// Set only here in the constructor.
		/// </summary>
		public bool WasParent { get; private set; }
		/// <summary>
		/// Publicly writable after construction, unlike the other members.
		/// </summary>
		public int SplineLevel { get; set; }

		/// <summary>
		/// The text of the comment.
		/// </summary>
		public readonly string CommentText;

		/// <summary>
		/// Sets the Process Statement Callback for a Virtual Methodologies Callback Set.
		/// </summary>
		/// <param name="callback">The callback to Process Statements.</param>
		/// <param name="callbackSet">The Virtual Methodologies Processing Set for the callback.</param>
		public static void SetProcessStatementCallback (ProcessStatementDelegate callback, int callbackSet)
			{
			// The callback list belongs to Comment alone.
			TreeNode.SetProcessStatementCallback (callback, callbackSet, myCallbacks);
			}

		/// <summary>
		/// Processes the statement through the callback of the given set.
		/// </summary>
		public override void ProcessStatement (int callbackSet)
			{
			// The callback for the set receives the node, including its comment text.
			ProcessStatement (callbackSet, myCallbacks);
			}

		// Arraylist to Hold Processing Callbacks.
		private static ArrayList myCallbacks = new ArrayList (2);
		}
	}
