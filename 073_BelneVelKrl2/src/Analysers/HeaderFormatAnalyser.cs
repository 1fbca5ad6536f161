/*
 * Reports comment lines and empty lines in a file's header part. For dat files, the header is
 * every part before the first declaration list; for source files, it is every part before the
 * first function. Consecutive IFilePartComment parts form one run, and any other part ends the
 * run. Each run yields one InvalidHeaderFormat result, anchored at the run's first part. The
 * message depends on whether any part in the run carries comment text.
 */
namespace BelneVel.Krl2.Analysers
{
	using System.Collections.Generic;
	using System.Linq;

	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.ObjectModel;

	public class HeaderFormatAnalyser : BackgroundFileAnalyser
	{
		#region Fields
		internal const string InvalidHeaderFormat = "InvalidHeaderFormat";

		/// <summary>
		/// Severity map returned by DefaultResultTypes.
		/// </summary>
		private readonly Dictionary<string, AnalyserResultType> messageIds;

		#endregion

		#region Constructors

		public HeaderFormatAnalyser()
		{
			this.messageIds = new Dictionary<string, AnalyserResultType>
								{
									{ InvalidHeaderFormat, AnalyserResultType.Error }
								};
		}

		#endregion

		#region Properties

		public override IDictionary<string, AnalyserResultType> DefaultResultTypes
		{
			get
			{
				return this.messageIds;
			}
		}

		#endregion
		public override FileType GetAnalyserType()
		{
			// Runs for every file type.
			return FileType.All;
		}
		#region Methods
		public override object Clone()
		{
			return new HeaderFormatAnalyser();
		}

		protected override void AnalyseDatFile(IDatFile datFile)
		{
			// TakeWhile stops at the first IDeclarationList, so later comments are never examined.
			this.AnalyseFileParts(datFile.TakeWhile(x => !(x is IDeclarationList)).ToArray());
		}

		private void AnalyseFileParts(IKrlFilePart[] fileParts)
		{

			foreach (IFilePartComment[] commentGroup in this.GroupInvalidComments(fileParts))
			{
				IFilePartComment comment = commentGroup[0];
				bool isComment;
				AnalyserResult result = new AnalyserResult(this, InvalidHeaderFormat)
												{
													Line = comment.Line,
													Column = comment.Column,
													EndLine = GetEndLine(commentGroup, out isComment),
													Path = comment.GetPath(),
													Message = isComment ? AnalyserResources.InvalidCommentInFileHeader : AnalyserResources.InvalidEmptyLineInFileHeader,
													Node = comment
												};
				// The first part and the comment flag are stored for consumers of the result.
				result.Userdata["FilePartComment"] = comment;
				result.Userdata["ContainsComment"] = isComment;
				this.AddResult(result);
			}
		}

		private IEnumerable<IFilePartComment[]> GroupInvalidComments(ICollection<IKrlFilePart> krlFileParts)
		{
			// The list is reused between runs. ToArray copies it before Clear, so arrays already
			// yielded keep their contents.
			List<IFilePartComment> comments = new List<IFilePartComment>(krlFileParts.Count);

			foreach (IKrlFilePart filePart in krlFileParts)
			{
				IFilePartComment comment = filePart as IFilePartComment;
				if (comment == null)
				{
					if (comments.Count > 0)
					{
						yield return comments.ToArray();
					}
					comments.Clear();
				}
				else
				{
					comments.Add(comment);
				}
			}

			// Emits the trailing run when the header ends with comment parts.
			if (comments.Count > 0)
			{
				yield return comments.ToArray();
			}
		}

		private static int? GetEndLine(IFilePartComment[] commentGroup, out bool isComment)
		{
			// isComment is true when at least one part has non-empty Comment text; an all-empty
			// run gets the empty-line message.
			isComment = !commentGroup.All(x => string.IsNullOrEmpty(x.Comment));
			if (commentGroup.Length != 1)
			{
				return commentGroup[commentGroup.Length - 1].Line;
			}
			return null;
		}

		protected override void AnalyseSourceFile(ISourceFile sourceFile)
		{
			// TakeWhile stops at the first IKrlFunction.
			this.AnalyseFileParts(sourceFile.TakeWhile(x => !(x is IKrlFunction)).ToArray());
		}
		#endregion
	}
}
