namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration
{
	using System;
	using System.Collections.Generic;
	using BelneVel.Krl;
	using System.Text.RegularExpressions;

	using AbstractionLayer.BlobCreation;

	/// <summary>
	/// Class which sets Parameters (CoopRobot und SyncLabel)
	/// </summary>
	public static class ParametersSetter
	{
		/// <summary>
		/// cooprobot String
		/// </summary>
		public const string paramsCooprobots = "CoopRobots";

		/// <summary>
		/// synclabel String
		/// </summary>
		public const string paramsSynclabel = "SyncLabel";

		/// <summary>
		/// removes Parameters from a Blob
		/// </summary>
		/// <param name="blob">The Blob to be edited</param>
		public static void RemoveParameters(BlobBase blob)
		{
			// Once the RoboTeam parameter header is seen, every statement after it is removed up
			// to and including the closing fold.
			bool found = false;
			// The loop walks a copy of ParametersFold, so removing items from Statements does not
			// break it.
			foreach (Statement stat in new List<Statement>(blob.ParametersFold))
			{
				var options = RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline;
				if ((stat.Comment != null) && (stat.Comment.StartsWith("Params")))
				{
					// Each Params comment loses its SyncLabel= and CoopRobots= entries, whether
					// they end with a semicolon or at the end of the text.
					stat.Comment = Regex.Replace(stat.Comment, @"(SyncLabel=\s*\w*\s*;|SyncLabel=\s*\w*\s*(?:$))", String.Empty, options);
					stat.Comment = Regex.Replace(stat.Comment, @"(CoopRobots=\s*\w*\s*;|CoopRobots=\s*\w*\s*(?:$))", String.Empty, options);
				}
				else
				{
					if ((stat.Comment != null) && (stat.Comment.Contains("Parameters RoboTeam ;%{h}")))
					{
						// Remove all Code until ";ENDFOLD"
						found = true;
					}

					if (found)
					{
						blob.Statements.Remove(stat);
						if (stat is FoldEnd)
						{
							break;
						}
						// SplEntryFoldEnd stops at once with return; in this method that has the
						// same effect as the break above.
						if (stat is SplEntryFoldEnd)
						{
							return;
						}
					}
				}
			}
		}
	}
}
